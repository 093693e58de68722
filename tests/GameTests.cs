/*
 * Plays scene 0 the way a player would and checks what the screen then shows. Each test opens the
 * scene afresh through GameScene or Play, gives mouse clicks, keys or axis values, runs engine
 * frames, and then reads the HUD text, node materials, segment scales, counts of scene objects and
 * the end-screen animator flag. Start is where the first root node stands, and A, two units
 * straight below it, is the usual spot for its first child.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using Assets.Code.Resource;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// One test for each thing the game does, played through scene 0.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// The HUD text right after the scene opens; Escape and R must both bring it back.
        /// </summary>
        private const string StartHud = "water 1  growth 1  energy 50  upkeep ln(0)  depth 0";
        private static readonly Vector3 Start = Vector3.zero;
        private static readonly Vector3 A = new(0, -2, 0);

        [Fact]
        public void StartingTheGameShowsTheStartingValues()
        {
            GameScene.Open();

            Assert.Equal(StartHud, Play.Hud());
            Assert.Single(Object.FindObjectsOfType<RootNode>());
            Assert.NotEmpty(Object.FindObjectsOfType<RootResource>());
        }

        [Fact]
        public void EnergyTicksByIncomeLessTheLogOfTheDrain()
        {
            // Play.Open keeps a single Water resource and moves it to A, so the root grown next
            // lands on it.
            Play.Open("Water", A);
            Play.Grow(Start, A);
            var before = Play.Energy();
            // Energy does not change every frame, so frames run until it does, capped at 20 so a
            // stalled tick fails the test instead of hanging it.
            for (var i = 0; i < 20 && Play.Energy() == before; i++)
                Play.Frames(1);

            // Water 4 / ln(1 + e) gives 3; a drain of 4 takes (int) ln 4 = 1.
            Assert.Equal(before + 2, Play.Energy());
        }

        [Fact]
        public void SelectingANodeDrawsItSelectedAndThePreviousOneAsBefore()
        {
            Play.Open();
            Play.Click(Start);
            Assert.Equal("Selected", Play.Material(Play.Node(Start)));

            Play.Grow(Start, A);
            Play.Click(A);
            Assert.Equal("Selected", Play.Material(Play.Node(A)));
            Assert.Equal("Unselected", Play.Material(Play.Node(Start)));

            Play.Click(Start);
            // Clicking Start again leaves A drawn as Placeable, not as Unselected.
            Assert.Equal("Placeable", Play.Material(Play.Node(A)));
        }

        [Fact]
        public void GrowingARootAddsTheChildItsUpkeepSegmentAndDepth()
        {
            Play.Open();
            Play.StartRoot(Start, A);
            // Before Space confirms it, the root's prototype is a second RootNode and is drawn
            // Placeable.
            Assert.Equal("Placeable", Play.Material(Object.FindObjectsOfType<RootNode>()[1]));
            Play.Key(KeyCode.Space);

            Assert.StartsWith("water 1  growth 1", Play.Hud());
            Assert.EndsWith("upkeep ln(4)  depth 2", Play.Hud());
            Assert.Same(Play.Node(A), Play.Node(Start).GetChildren().Single());
            // The segment's z scale of 2 equals the distance of 2 from Start to A.
            Assert.Equal(new Vector3(1, 1, 2), Play.Segment(Start));
            Assert.Equal("Unselected", Play.Material(Play.Node(Start)));

            // A second child of Start doubles the upkeep to ln(8) and leaves the depth at 2.
            Play.Grow(Start, new Vector3(1.5f, -1, 0));
            Assert.EndsWith("upkeep ln(8)  depth 2", Play.Hud());
        }

        [Fact]
        public void EscapeRemovesThePrototype()
        {
            Play.Open();
            Play.StartRoot(Start, A);
            Play.Key(KeyCode.Escape);

            Assert.Single(Object.FindObjectsOfType<RootNode>());
            Assert.Empty(Play.Node(Start).GetChildren());
            Assert.Equal(StartHud, Play.Hud());
        }

        [Fact]
        public void EachNewNodeThickensEverySegmentAboveItOnce()
        {
            Play.Open();
            Play.Grow(Start, A);
            Play.Grow(A, new Vector3(0, -4, 0));
            Assert.Equal(2, Play.Segment(Start).x);

            Play.Grow(new Vector3(0, -4, 0), new Vector3(0, -6, 0));
            // Each node thickens every segment above it once, so the three chained segments end at
            // widths 3, 2 and 1, from the top down.
            Assert.Equal(new[] { 3f, 2f, 1f }, new[] { Start, A, new Vector3(0, -4, 0) }.Select(p => Play.Segment(p).x));
        }

        [Fact]
        public void ResourcesFallInsideTheSpawnBoxApartFromEachOther()
        {
            GameScene.Open();
            var box = Object.FindObjectOfType<ResourcesPlacement>().GetComponent<BoxCollider>();
            var low = box.transform.position - box.size / 2;
            var high = box.transform.position + box.size / 2;
            var resources = Object.FindObjectsOfType<RootResource>();

            // Both counts must fall in their ranges, each allowing at least one resource of that
            // type.
            Assert.InRange(resources.Count(r => r.GetResourceTypeName() == "Water"), 1, 11);
            Assert.InRange(resources.Count(r => r.GetResourceTypeName() == "Growth"), 1, 9);
            var positions = resources.Select(r => r.transform.position).ToList();
            Assert.All(positions, p => Assert.True(p.x >= low.x && p.x <= high.x && p.y >= low.y && p.y <= high.y && p.z == 0));
            // A new resource first removes those within 1 of it, and each is 0.5 wide.
            Assert.All(positions, p => Assert.Single(positions, q => Vector3.Distance(p, q) <= 1.5f));
        }

        [Fact]
        public void RunningOutOfEnergyShowsTheEndScreenOnce()
        {
            Play.Open();
            var ends = new List<float>();
            Object.FindObjectOfType<ScoreCounter>().AddGameEndListener(ends.Add);
            var endScreen = Object.FindObjectOfType<Animator>();
            Play.Grow(Start, A);

            // Runs at most 1000 frames and checks on each one that the end screen has not started
            // before energy reaches zero.
            for (var i = 0; i < 1000 && Play.Energy() > 0; i++)
            {
                Assert.False(endScreen.GetBool("Anim"));
                Play.Frames(1);
            }

            Assert.True(endScreen.GetBool("Anim"));
            // Twenty more frames show that the listener is not called again: it holds the single
            // value 2.
            Play.Frames(20);
            Assert.Equal(new[] { 2f }, ends);
        }

        [Fact]
        public void RStartsTheSceneAfresh()
        {
            Play.Open();
            Play.Grow(Start, A);
            Play.Key(KeyCode.R);
            // One frame after R is enough for the scene to be opened anew.
            Play.Frames(1);

            Assert.Equal(StartHud, Play.Hud());
            Assert.Single(Object.FindObjectsOfType<RootNode>());
            Assert.Empty(Object.FindObjectsOfType<ScaleAdjuster>());
            Assert.NotEmpty(Object.FindObjectsOfType<RootResource>());
        }

        [Fact]
        public void TheAxesPanTheCameraWithinItsBounds()
        {
            Play.Open();
            var camera = Object.FindObjectOfType<CameraMovement>();
            Input.SetAxis("Horizontal", 1);
            Play.Frames(10);
            Input.SetAxis("Horizontal", 0);
            // Ten frames of Horizontal 1 leave the camera at x -1, to three decimals, so a
            // positive axis moves it toward negative x.
            Assert.Equal(-1, camera.transform.position.x, 3);

            Input.SetAxis("Vertical", 1);
            // A hundred frames are enough to reach the top bound, which must then stop the camera
            // within 0.1 of maxY.
            Play.Frames(100);
            Input.SetAxis("Vertical", 0);
            Assert.InRange(camera.transform.position.y, camera.maxY - 0.1f, camera.maxY);
        }
    }
}

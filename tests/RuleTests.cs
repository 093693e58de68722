using System.Linq;
using Assets.Code;
using Assets.Code.Resource;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that the game rests on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// With a child at (0, -1.5), each point breaks one rule of CanAddChild alone.
        /// </summary>
        [Theory]
        [InlineData(-1.5f, -2.8f)] // out of range
        [InlineData(0.6f, -1.5f)] // overlapping the child
        [InlineData(0.2f, -2.9f)] // the child stands in the path
        [InlineData(2.5f, -1f)] // bent more than maxChildAngle
        public void ARootIsNotPlacedWhereCanAddChildRefusesIt(float x, float y)
        {
            Play.Open();
            Play.Grow(Vector3.zero, new Vector3(0, -1.5f, 0));
            Play.StartRoot(Vector3.zero, new Vector3(x, y, 0));
            Assert.Equal("NotPlaceable", Play.Material(Play.Node(new Vector3(x, y, 0))));

            Play.Key(KeyCode.Space);
            Assert.Single(Play.Node(Vector3.zero).GetChildren());
        }

        /// <summary>
        /// A resource type with no assignment falls back to the upkeep, which the root then pays
        /// twice.
        /// </summary>
        [Theory]
        [InlineData("Water", "water 4", "upkeep ln(4)")]
        [InlineData("Stone", "water 1", "upkeep ln(8)")]
        public void ARootOnAResourceGetsItsBehaviourAndTheUpkeep(string type, string water, string upkeep)
        {
            var resource = Play.Open("Water", new Vector3(0, -2, 0));
            var resourceType = ScriptableObject.CreateInstance<RootResourceType>();
            resourceType.name = type;
            resource.AssignResourceType(resourceType);
            Play.Grow(Vector3.zero, new Vector3(0, -2, 0));

            Assert.Contains(water, Play.Hud());
            Assert.Contains(upkeep, Play.Hud());
        }

        [Fact]
        public void TheEnergyFailureFiresOnlyTheFirstTimeEnergyReachesZero()
        {
            var tree = new TreeManagement(5, 0, 0, 1);
            var failures = 0;
            tree.AddEnergyFailureListener(() => failures++);
            tree.ModifyEnergyDrain(3);

            tree.Update();
            Assert.Equal(1, failures);

            tree.ModifyWaterSupply(5);
            tree.Update();
            tree.ModifyWaterSupply(-5);
            while (tree.GetEnergyTotal() > -2)
                tree.Update();
            Assert.Equal(1, failures);
        }
    }
}

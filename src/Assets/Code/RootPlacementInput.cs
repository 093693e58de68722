/*
 * Turns mouse and keyboard input into a root placement session. A left click outside prototype
 * mode picks a parent node. Space starts a session, a second Space tries to place, and Escape
 * cancels. Update records the intent and drives RootPlacement each frame in prototype mode, while
 * FixedUpdate turns a pending start into prototype mode. Its events feed renderer updates for
 * selection, placeability and confirmation.
 */
using System;
using UnityEngine;

namespace Assets.Code
{
    internal class RootPlacementInput : MonoBehaviour
    {
        /// <summary>
        /// Set on start so that FixedUpdate skips one step before prototype mode begins.
        /// </summary>
        private bool waitUntilNextFU;

        private bool inPrototypeMode;

        private Intent intent;

        private IRootNode parent;
        private Renderer parentRenderer;

        private enum Intent
        {
            None,
            Start,
            Place,
            Exit
        }

        private RootPlacement addition;

        [SerializeField]
        private Camera cam;

        [SerializeField]
        private LayerMask selectionMask;

        private event Action<Renderer, IRootNode> OnParentSelected;

        private event Action<Renderer, IRootNode> OnConfirmation;

        private event Action<Renderer, bool> OnPrototypeUpdate;

        private const float MAX_RAYCAST_LENGTH = 1000f;

        private void Awake()
        {
            addition = GetComponent<RootPlacementBootstrap>().GetRootPlacement();
            addition.AddRootPlacementListener(ConfirmPlacement);
        }

        private void Update()
        {
            if (!inPrototypeMode && Input.GetMouseButtonDown(0))
            {
                if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, MAX_RAYCAST_LENGTH, selectionMask))
                    return;

                parent = hit.transform.GetComponent<IRootNode>();
                parentRenderer = hit.collider.GetComponent<Renderer>();
                OnParentSelected?.Invoke(parentRenderer, parent);
            }

            // A click on a collider without an IRootNode clears the parent, which blocks further
            // input until a node is selected.
            if (parent == null)
                return;

            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (!inPrototypeMode)
                {
                    addition.OnRootPlacementSwitchOn(parent);

                    waitUntilNextFU = true;

                    intent = Intent.Start;
                }
                else
                {
                    intent = Intent.Place;
                }
            }
            else if (inPrototypeMode && Input.GetKeyDown(KeyCode.Escape))
            {
                intent = Intent.Exit;
            }

            // Before prototype mode this returns early, so Start survives until FixedUpdate
            // consumes it.
            if (!inPrototypeMode)
                return;

            OnPrototypeUpdate?.Invoke(addition.GetPrototypeRenderer(), addition.CanPlace());

            // Start and None both move the prototype. True from Place or Exit ends the session,
            // while a refused place keeps it open.
            if (addition.UpdateNode(IntentToIntent(intent)))
            {
                inPrototypeMode = false;
                addition.OnRootPlacementSwitchOff();
            }

            // Resetting here makes each key press act for one frame only.
            intent = Intent.None;
        }

        private void FixedUpdate()
        {
            if (intent == Intent.None)
                return;

            // The first fixed step after a start only clears the flag; the next one enters
            // prototype mode.
            if (waitUntilNextFU)
            {
                waitUntilNextFU = false;

                return;
            }

            if (intent == Intent.Start)
                inPrototypeMode = true;
        }

        private RootPlacement.Intent IntentToIntent(Intent intent)
            =>
            intent switch
            {
                Intent.None or Intent.Start => RootPlacement.Intent.Move,
                Intent.Place => RootPlacement.Intent.Place,
                Intent.Exit => RootPlacement.Intent.Exit,
                _ => RootPlacement.Intent.Move,
            };

        private void ConfirmPlacement(RootNode rn, IRootNode parent)
        {
            // Drops the placed node's Rigidbody, runs its behaviour once, and reports the stored
            // parent renderer rather than the parent argument.
            Destroy(rn.GetComponent<Rigidbody>());

            rn.GetBehaviour().PerformFunction();

            OnConfirmation?.Invoke(parentRenderer, rn);
        }

        public void AddParentSelectedListener(Action<Renderer, IRootNode> action)
            => OnParentSelected += action;

        public void AddConfirmationListener(Action<Renderer, IRootNode> action)
            => OnConfirmation += action;

        public void AddPrototypeUpdateListener(Action<Renderer, bool> action)
            => OnPrototypeUpdate += action;
    }
}

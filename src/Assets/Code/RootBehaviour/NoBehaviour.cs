/*
 * Provides an IRootBehaviour whose function and inverse function both do nothing, handed out
 * through one shared, lazily created instance.
 */
using UnityEngine;
using System;

namespace Assets.Code.RootBehaviour
{
    public class NoBehaviour : IRootBehaviour
    {
        #region Singleton stuff
        private static readonly Lazy<NoBehaviour> lazy = new Lazy<NoBehaviour>(() => new NoBehaviour());

        public static NoBehaviour Instance
        {
            get
            {
                return lazy.Value;
            }
        }
        #endregion

        /// <summary>
        /// Both method bodies are empty, so calling either one has no effect.
        /// </summary>
        public void PerformFunction()
        {
        }

        public void PerformInverseFunction()
        {
        }
    }
}

/*
 * Supplies an IRootResource that always reports the name "No resource" and a value of zero, handed
 * out through one shared, lazily created instance.
 */
using UnityEngine;
using System;

namespace Assets.Code.Resource
{
    public class NoRootResource : IRootResource
    {
        #region Singleton stuff
        /// <summary>
        /// Lazy builds the instance on the first read of Instance; its default mode is thread-safe.
        /// </summary>
        private static readonly Lazy<NoRootResource> lazy = new Lazy<NoRootResource>(() => new NoRootResource());

        public static NoRootResource Instance
        {
            get
            {
                return lazy.Value;
            }
        }
        #endregion

        public string GetResourceTypeName()
        {
            return "No resource";
        }

        public long GetResourceValue()
        {
            return 0L;
        }
    }
}

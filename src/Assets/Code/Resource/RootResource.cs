/*
 * Scene component holding a serialized resource type and value; it reports the type's Unity asset
 * name, which the behaviour factory uses to pick a constructor.
 */
using UnityEngine;

namespace Assets.Code.Resource
{
    public class RootResource : MonoBehaviour, IRootResource
    {
        [SerializeField] private RootResourceType resourceType;

        [SerializeField] private long value;

        public void AssignResourceType(RootResourceType resourceType)
        {
            this.resourceType = resourceType;
        }
        
        public string GetResourceTypeName()
        {
            return resourceType.name;
        }
        
        public long GetResourceValue()
        {
            return value;
        }
    }
}

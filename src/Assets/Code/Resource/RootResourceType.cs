/*
 * Editor-created asset standing for one resource type, identified by its asset name.
 */
using UnityEngine;

namespace Assets.Code.Resource
{
    [CreateAssetMenu(fileName = "Resource", menuName = "New root resource")]
    public class RootResourceType : ScriptableObject
    {
        public string ResourceTypeName;
    }
}

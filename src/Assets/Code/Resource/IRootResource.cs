/*
 * Exposes a resource's type name and numeric value to callers.
 */
namespace Assets.Code.Resource
{
    public interface IRootResource
    {
        string GetResourceTypeName();
        long GetResourceValue();
    }
}

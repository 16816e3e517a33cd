// Stand-in for FFImageLoading.Cache.CacheType (FFImageLoading package): where a CachedImage is cached.
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}

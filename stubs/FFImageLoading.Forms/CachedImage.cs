// Stand-in for FFImageLoading.Forms.CachedImage (FFImageLoading.Forms package): a Forms Image carrying the cache
// and placeholder options the pages set.
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public int CacheDuration { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public CacheType CacheType { get; set; }

        public ImageSource LoadingPlaceholder { get; set; }
    }
}

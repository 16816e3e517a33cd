// Stand-in for FFImageLoading.Forms' Android renderer entry point (FFImageLoading.Forms package): CachedImageRenderer.Init.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer = null) => IsInitialized = true;
    }
}

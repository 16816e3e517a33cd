/*
 * Opens a URL string synchronously and returns nothing to await.
 */
namespace ElsaRel.Services
{
    public interface IBrowser
    {
        void Show(string url);
    }
}

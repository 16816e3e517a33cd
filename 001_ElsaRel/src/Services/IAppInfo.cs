/*
 * Exposes the running application's version string as a read-only property.
 */
namespace ElsaRel.Services
{
    public interface IAppInfo
    {
        string Version { get; }
    }
}

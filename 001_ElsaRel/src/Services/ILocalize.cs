/*
 * Applies a locale setting; it takes no arguments and returns nothing.
 */
namespace ElsaRel.Services
{
    public interface ILocalize
    {
        void SetLocale();
    }
}

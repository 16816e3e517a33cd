/*
 * Sets the resource culture from the locale name a subclass supplies, and uses en-US when that
 * name is not a known culture.
 */
using System.Globalization;
using ElsaRel.Resources;

namespace ElsaRel.Services
{
    public abstract class Localize : ILocalize
    {
        protected abstract string GetLocale();

        public void SetLocale()
        {
            try
            {
                Lang.Culture = new CultureInfo(GetLocale());
            }
            catch (CultureNotFoundException)
            {
                Lang.Culture = new CultureInfo("en-US");
            }
        }
    }
}

/*
 * Supplies the device locale as a tag, turning Java's form such as en_US into en-US.
 */
using System;
using Java.Util;
using ElsaRel.Services;

namespace ElsaRel.Droid.Services
{
    public class Localize : ElsaRel.Services.Localize
    {
        protected override string GetLocale() => Locale.Default.ToString().Replace("_", "-");        
    }
}

/*
 * Extends the shared reporting by also writing each reported exception, with its stack trace, to
 * the Android error log.
 */
using System;
using Android.Util;

namespace ElsaRel.Droid.Services
{
    public class Reporting : ElsaRel.Services.Reporting
    {
        public override void Report(Exception exception)
        {
            base.Report(exception);
            Log.Error("report", exception.ToString());
        }
    }
}

/*
 * Sends exceptions to App Center Crashes as tracked errors. Report is virtual and can be
 * overridden.
 */
using System;
using Microsoft.AppCenter.Crashes;

namespace ElsaRel.Services
{
    public class Reporting : IReporting
    {
        /// <summary>
        /// Report an exception.
        /// </summary>
        public virtual void Report(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}

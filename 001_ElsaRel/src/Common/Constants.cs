/*
 * Fixed values shared across the app: the two channels a notification can use, and the list of
 * two-letter US state codes.
 */
using System.Collections.Generic;

namespace ElsaRel.Common
{
    public static class Constants
    {
        public enum NotificationType
        {
            Push,
            Email
        }

        /// <summary>
        /// 51 codes, the 50 states plus DC, ordered by the states' full names.
        /// </summary>
        public static readonly List<string> States = new List<string>
        {
            "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS",
            "KY", "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC",
            "ND", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY"
        };
    }
}

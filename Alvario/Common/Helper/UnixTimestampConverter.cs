/*
 * Converts between DateTime values and whole Unix seconds.
 */
using System;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// Unix time: whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static class UnixTimestampConverter
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime ToDateTimeFromEpoch(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }

        public static long ToEpochTime(DateTime time)
        {
            // Local or unspecified times are taken as local and made UTC first; the cast
            // truncates, so 90.7 s after the epoch gives 90.
            return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }
}

/*
 * Returns the milliseconds since the Unix epoch, with the epoch converted to local time, rounding
 * a half millisecond away from zero.
 */
using System;

namespace QCloud.CosApi.Common
{
    public static class Extension
    {
        public static long ToUnixTime(this DateTime nowTime)
        {
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long tsap = (long)Math.Round((nowTime - dt).TotalMilliseconds, MidpointRounding.AwayFromZero);
            return tsap;
        }
    }
}

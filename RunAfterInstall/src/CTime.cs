namespace RunAfterInstall
{
    using System;

    public class CTime
    {
        /// <summary>
        /// Turns Unix seconds into local wall time using only the zone's standard offset, so
        /// daylight saving is not applied. With a +9 h base offset, 0 gives 1970-01-01 09:00.
        /// </summary>
        public static DateTime ConvertFromUnixTimestamp(double timestamp)
        {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            TimeZoneInfo tzi = TimeZoneInfo.Local;

            return origin.AddSeconds(timestamp + tzi.BaseUtcOffset.TotalSeconds);
        }

        /// <summary>
        /// For a timestamp that carries offset seconds of its recorder's zone (local Unix seconds
        /// with local minus system as offset): the offset is taken out and the time is shown in
        /// this machine's zone, as the one-argument form does.
        /// </summary>
        public static DateTime ConvertFromUnixTimestamp(double timestamp, double offset)
        {
            return ConvertFromUnixTimestamp(timestamp - offset);
        }

        /// <summary>
        /// This is the inverse of the one-argument ConvertFromUnixTimestamp, and the Kind of date
        /// is ignored. Fractional seconds are floored, so 1.7 s becomes 1.
        /// </summary>
        public static double ConvertToUnixTimestamp(DateTime date)
        {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            TimeZoneInfo tzi = TimeZoneInfo.Local;

            TimeSpan diff = date - origin;

            return Math.Floor(diff.TotalSeconds - tzi.BaseUtcOffset.TotalSeconds);
        }

        public CTime()
        {
        }
    }
}

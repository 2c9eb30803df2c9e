namespace RunAfterInstall
{
    using System;

    public class CTime
    {
        public static DateTime ConvertFromUnixTimestamp(double timestamp)
        {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            TimeZoneInfo tzi = TimeZoneInfo.Local;

            return origin.AddSeconds(timestamp + tzi.BaseUtcOffset.TotalSeconds);
        }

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

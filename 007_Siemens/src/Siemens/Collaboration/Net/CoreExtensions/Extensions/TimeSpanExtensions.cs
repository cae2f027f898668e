/*
 * Converts durations into timeouts, whole-number totals and divided spans, and waits for them by
 * blocking the thread or awaiting a delay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Timeout = Siemens.Collaboration.Net.Extensions.Timeout;

namespace Siemens.Collaboration.Net.CoreExtensions.Extensions
{
    public static class TimeSpanExtensions
    {
        public static Timeout ToTimeout(this TimeSpan span)
        {
            return new Timeout(span);
        }

        public static async Task SleepAsync(this TimeSpan duration)
        {
            // Task.Delay rejects negative spans except minus one millisecond, which means wait
            // forever; clamping turns every negative span into an immediate completion.
            await Task.Delay(duration.Ticks < 0 ? TimeSpan.Zero : duration);
        }

        public static TimeSpan Divide(this TimeSpan timeSpan, double value)
        {
            // Divides the total milliseconds, so ten seconds divided by 4 gives 2500 milliseconds.
            return (timeSpan.TotalMilliseconds / value).Milliseconds();
        }

        public static void Sleep(this TimeSpan timeSpan)
        {
            Thread.Sleep(timeSpan);
        }

        public static int TotalMilliseconds(this TimeSpan timeSpan)
        {
            // Convert.ToInt32 rounds to the nearest whole number, with ties going to the even
            // value (2.5 becomes 2), and throws when the value exceeds the int range; the seconds
            // and hours variants below behave the same way.
            return Convert.ToInt32(timeSpan.TotalMilliseconds);
        }

        public static int TotalSeconds(this TimeSpan timeSpan)
        {
            return Convert.ToInt32(timeSpan.TotalSeconds);
        }

        public static int TotalHours(this TimeSpan timeSpan)
        {
            return Convert.ToInt32(timeSpan.TotalHours);
        }
    }
}

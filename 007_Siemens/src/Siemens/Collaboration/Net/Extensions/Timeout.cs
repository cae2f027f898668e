using System;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A span of time to wait at most (<c>TimeSpan.ToTimeout()</c>).
    /// </summary>
    public class Timeout
    {
        public TimeSpan Span { get; }

        public Timeout(TimeSpan span)
        {
            this.Span = span;
        }
    }
}

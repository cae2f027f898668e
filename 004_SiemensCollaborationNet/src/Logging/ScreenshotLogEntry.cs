/*
 * Log entry that carries a screenshot capturer and the region to capture, as offsets plus an
 * optional width and height. The capturer is not serialized, so a deserialized entry has a null
 * TakeScreenshot while the region values survive.
 */
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Logging;
using System;

namespace Siemens.Collaboration.Net.Logging
{
    [Serializable]
    public class ScreenshotLogEntry : LogEntry
    {
        /// <summary>
        /// NonSerialized applies only to fields, which is why the capturer sits in an explicit
        /// backing field instead of an auto-property.
        /// </summary>
        [NonSerialized]
        ICaptureScreenshot _takeScreenshot;
        public ICaptureScreenshot TakeScreenshot { get => _takeScreenshot; private set => _takeScreenshot = value; }
        public int OffsetX { get; }
        public int OffsetY { get; }
        public int? Width { get; }
        public int? Height { get; }

        public ScreenshotLogEntry(
            ILogger logger,
            LogType logType,
            LogPriority logPriority,
            string messagePattern,
            ICaptureScreenshot takeScreenshot,
            int offsetX = 0, int offsetY = 0, int? width = null, int? height = null,
            params object[] arguments)
            :
            base(logger.Settings, logType, logPriority, messagePattern, arguments)
        {
            TakeScreenshot = takeScreenshot;
            OffsetX = offsetX;
            OffsetY = offsetY;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// This overload leaves the capturer null, the offsets 0, and the width and height null.
        /// </summary>
        public ScreenshotLogEntry(
            ILogger logger,
            LogType logType,
            LogPriority logPriority,
            string messagePattern,
            params object[] arguments)
            :
            base(logger.Settings, logType, logPriority, messagePattern, arguments)
        {
        }
    }
}

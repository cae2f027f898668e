/*
 * Declares a screenshot capture with an optional region and preferred format, returning a nullable
 * pair of the actual format and the image bytes.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
    public interface ICaptureScreenshot
    {
        (ScreenshotFormat format, byte[] imageData)? TryCapture(int? offsetX=null, int? offsetY=null, int? width=null, int? height=null, ScreenshotFormat? preferredFormat=null);
    }

    public enum ScreenshotFormat
    {
        Png,
        Jpg
    }
}

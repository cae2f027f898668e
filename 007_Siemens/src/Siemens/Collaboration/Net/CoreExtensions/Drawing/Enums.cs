namespace Siemens.Collaboration.Net.CoreExtensions.Drawing
{
    /// <summary>
    /// Defines the different modes to resolve the aspect when adting width or height only
    /// </summary>
    public enum AspectRatioMode
    {
        /// <summary>
        /// Don't use any aspect ratio
        /// </summary>
        None = 0,

        /// <summary>
        /// The aspect ratio is resolved using the old width or height
        /// </summary>
        Source,

        /// <summary>
        /// The aspect ratio is resolved using the new width or height
        /// </summary>
        Target
    }

    /// <summary>
    /// Defines the directions up, down, left, right.
    /// </summary>
    /// <remarks>
    /// Right = clockwise rotation,
    /// Left = anticlockwise rotation.
    /// </remarks>
    [System.Flags]
    public enum Directions
    {
        /// <summary>
        /// No direction.
        /// </summary>
        None = 0,

        /// <summary>
        /// Upper direction.
        /// </summary>
        Up = 1,

        /// <summary>
        /// Down direction.
        /// </summary>
        Down = 2,

        /// <summary>
        /// Right direction (also CW direction).
        /// </summary>
        Right = 4,

        /// <summary>
        /// Left direction (also CCW direction).
        /// </summary>
        Left = 8,
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines a <see cref="Meldanix.WorkView.DocumentSource"/>'s supported
    /// types.
    /// </summary>
    public enum DocumentSourceType
    {
        /// <summary>
        /// Zero is Onbase, so an unset source maps to the first type.
        /// </summary>
        Onbase = 0,

        Perceptive = 1,

        OneContent = 2,

        Saperion = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        PerceptiveContent = 4,
        Wv = 5,
    }
}

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// Values shared by the element providers.
    /// </summary>
    internal static class GlobalConstants
    {
        /// <summary>
        /// The context type that asks a provider for its elements with no context. Providers lower
        /// the context type they are given before matching, so it is lowercase.
        /// </summary>
        public const string ContextNone = "none";
    }
}

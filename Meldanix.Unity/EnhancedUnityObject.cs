namespace Meldanix.Unity
{
    /// <summary>
    /// Settings shared by the Unity objects that are serialized as data contracts.
    /// </summary>
    internal static class EnhancedUnityObject
    {
        /// <summary>
        /// The XML namespace of the Unity objects' data contracts.
        /// </summary>
        internal const string Namespace = "http://schemas.meldanix.com/Unity";
    }
}

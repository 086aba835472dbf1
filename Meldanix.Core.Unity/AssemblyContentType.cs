namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Describes a content type.
    /// </summary>
    public enum AssemblyContentType
    {
        /// <summary>
        /// An executable assembly.
        /// </summary>
        Dll = 1,

        /// <summary>
        /// Debug information for an assembly.
        /// </summary>
        Pdb = 2,

        /// <summary>
        /// Documentation for an assembly.
        /// </summary>
        XmlDoc = 3
    }
}

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Designates the type of file being referenced in the HTML page.
    /// </summary>
    internal enum HTMLExternalResourceType
    {
        /// <summary>
        /// Lists the two kinds of external file that a page can reference.
        /// </summary>
        JavaScript,
        StyleSheet
    }
}

namespace Meldanix.Core
{
    /// <summary>
    /// The older product's tool rights, as the client privileges that stand for them now.
    /// </summary>
    public static class OB4xCompat
    {
        /// <summary>
        /// The rendition tools, whose privilege PDFDocumentEditor overrides while it overwrites a rendition.
        /// </summary>
        public static class RenditionTools
        {
            public const Meldanix.ClientPrivilege ClientPrivilege = Meldanix.ClientPrivilege.RenditionTools;
        }
    }
}

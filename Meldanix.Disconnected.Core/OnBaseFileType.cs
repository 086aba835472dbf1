namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// The file types (rendition IDs) of local e-form pages: the electronic form, and the virtual
    /// one, whose page holds the post data without the template's hidden fields.
    /// </summary>
    internal static class OnBaseFileType
    {
        public const long eDataEFormUnicode = (long)global::Meldanix.FileTypes.ElectronicForm;
        public const long eDataEFormUnicodeNoHidden = (long)global::Meldanix.FileTypes.VirtualElectronicForm;
    }
}

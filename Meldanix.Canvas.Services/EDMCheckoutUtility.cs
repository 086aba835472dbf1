namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Which check-out a page's file type allows.
    /// </summary>
    public static class EDMCheckoutUtility
    {
        /// <summary>
        /// Native Office files (Word, Excel, PowerPoint, RTF, Project, Visio) are edited in their own application under a persistent
        /// check-out; every other file type (images, PDF, text reports) is edited in the viewer
        /// and cannot be checked out.
        /// </summary>
        public static EDMCheckoutType GetSupportedCheckoutType(long fileTypeId, long displayTypeId)
        {
            switch ((Meldanix.FileTypes)fileTypeId)
            {
                case Meldanix.FileTypes.MsWord:
                case Meldanix.FileTypes.MsExcel:
                case Meldanix.FileTypes.MsPowerPoint:
                case Meldanix.FileTypes.Rtf:
                case Meldanix.FileTypes.MSProject:
                case Meldanix.FileTypes.MSVisio:
                case Meldanix.FileTypes.OfficeOpenXMLDocument:
                case Meldanix.FileTypes.DocX:
                    return EDMCheckoutType.DocumentTypePersisted;
                default:
                    return EDMCheckoutType.None;
            }
        }
    }
}

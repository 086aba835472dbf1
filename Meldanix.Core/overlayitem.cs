/*
 * Wraps a doctypeoverlay row that describes the view, print and fax overlays for one document type
 * revision, each with its own overlay ID, flag set, font and margins. GetOverlayItems caches the
 * full list per data source, and GetOverlayItem scans that list for the entry matching a document
 * type, revision and, where institutions apply, institution. GetOverlayID and GetOverlayFontID
 * pick the view, print or fax value by OverlayType and return 0 for None or any other value.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class OverlayItem : DataObjectContainer<doctypeoverlay>, IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.IOverlayItem
    {
        [Flags]
        public enum Flags : long
        {
            None = 0,
            TextNotAvailable = 0x00000001,
            TextDefaultOff = 0x00000002,
            TextDefaultOn = 0x00000004,
            TextRequired = 0x00000008,
            ImageNotAvailable = 0x00000040,
            ImageDefaultOff = 0x00000080,
            ImageDefaultOn = 0x00000100,
            ImageRequired = 0x00000200,
            /// <summary>
            /// Given in decimal, these four values fill bits 0x10, 0x20, 0x400 and 0x800, which lie
            /// between the hex-valued text and image flags.
            /// </summary>
            PrintOnImages = 16,
            PrintOnText = 32,
            ViewOnImages = 1024,
            ViewOnText = 2048,
            /// <summary>
            /// The members from here down to HiddenImage are aliases, each with the same bit as an
            /// earlier member, so a value containing that bit matches both names.
            /// </summary>
            DefaultImageOverlayDisplay = ImageDefaultOn,
            DefaultTextOverlayDisplay = TextDefaultOn,
            NoImageOverlayOption = ImageNotAvailable,
            NoOptionMaintainImageOverlayDisplay = ImageRequired,
            NoOptionMaintainTextOverlayDisplay = TextRequired,
            NoTextOverlayOption = TextNotAvailable,
            /// <summary>The overlay cannot be shown, so the client cannot turn it on.</summary>
            HiddenText = TextNotAvailable,
            HiddenImage = ImageNotAvailable,
            /// <summary>The page is shown with its pre-processed (suppressed) overlay; values chosen here.</summary>
            UsePreProcessedTextOverlay = 0x00001000,
            UsePreProcessedImageOverlay = 0x00002000,
            // When the overlay is shown: over a print stream's build or always, and for digital
            // pages with the user number or current date. No source gives their bits, so they take
            // free ones from the top.
            AddOverBuild = 1L << 62,
            AlwaysUse = 1L << 61,
            UsedUserNumber = 1L << 60,
            UsedCurrentDate = 1L << 59,
        }
        public enum Type : long
        {
            Standard = 0x00000000,
        }

        #region data access methods

        public static OverlayItemList GetOverlayItems(String datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _loader, CacheKey.OverlayItemList);
        }

        /// <summary>
        /// Loads the whole overlay list through the registered overlay data access service;
        /// GetOverlayItems caches the result under CacheKey.OverlayItemList.
        /// </summary>
        private static DatasourceLoader<OverlayItemList> _loader = new DatasourceLoader<OverlayItemList>(load);

        private static OverlayItemList load(string datasource)
        {
            return Meldanix.Core.Data.OverlayDataAccessRegistry.Instance.GetService().Create(datasource).GetOverlayItems();
        }

        internal static OverlayItem GetOverlayItem(String datasource, Int64 docTypeID, Int64 docTypeRevisionID, Int64 institutionID, bool revisableByInstitition)
        {
            // A revision of 0 is treated as 1, here and for each stored item below, so 0 and 1
            // match each other; for example, a request for revision 0 matches an item stored with
            // revision 1.
            if (docTypeRevisionID == 0)
                docTypeRevisionID = 1;

            OverlayItemList items = GetOverlayItems(datasource);
            // Institutions count only when the system's institution level is above 1.
            bool hasInstitutions = ((int)SystemProperties.GetSystemProperties(datasource).InstitutionLevel > 1);
            foreach (OverlayItem oi in items)
            {
                if (oi.DocumentTypeID == docTypeID)
                {
                    long itemRevisionID = oi.DocumentTypeRevisionID;
                    if (itemRevisionID == 0)
                        itemRevisionID = 1;

                    // Entries whose view, print and fax overlay IDs are all 0 are skipped, even if
                    // they match otherwise.
                    if (!(oi.OverlayIDView == 0 && oi.OverlayIDPrint == 0 && oi.OverlayIDFax == 0))
                    {
                        if (docTypeRevisionID == itemRevisionID)
                        {
                            // When revisableByInstitition is false, the institution is not checked
                            // and the first entry matching type and revision wins; otherwise the
                            // institution must match and institutions must be in use, so with a
                            // level of 1 or less nothing matches and the method returns null.
                            if ((institutionID == oi.InstitutionID && hasInstitutions) || !revisableByInstitition)
                                return oi;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Returns the overlay ID for the requested output, for example OverlayIDPrint for
        /// OverlayType.Print; None and unlisted values give 0.
        /// </summary>
        public long GetOverlayID(OverlayType overlayType)
        {
            switch (overlayType)
            {
                case OverlayType.View:
                    return this.OverlayIDView;
                case OverlayType.Print:
                    return this.OverlayIDPrint;
                case OverlayType.FaxCompatible:
                    return this.OverlayIDFax;
                case OverlayType.None:
                    break;  // falls below
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Same selection as GetOverlayID but for font IDs, again returning 0 for None or unlisted
        /// values.
        /// </summary>
        public long GetOverlayFontID(OverlayType overlayType)
        {
            switch (overlayType)
            {
                case OverlayType.View:
                    return this.FontIDView;
                case OverlayType.Print:
                    return this.FontIDPrint;
                case OverlayType.FaxCompatible:
                    return this.FontIDFax;
                case OverlayType.None:
                    break;
                default:
                    break;
            }

            return 0;
        }

        public long DocumentTypeRevisionID { get { return this.dataObject.itrevnum; } }
        public long DocumentTypeID { get { return this.dataObject.itemtypenum; } }
        public long InstitutionID { get { return this.dataObject.institution; } }

        public long OverlayIDView { get { return this.dataObject.viewitemnum; } }
        public Flags ViewFlags { get { return (Flags)this.dataObject.viewflags; } }
        public long FontIDView { get { return this.dataObject.viewfontnum; } }
        public long TopMarginView { get { return this.dataObject.viewtopmargin; } }
        public long LeftMarginView { get { return this.dataObject.viewleftmargin; } }
        public long RightMarginView { get { return this.dataObject.viewrightmargin; } }
        public long BottomMarginView { get { return this.dataObject.viewbottommargin; } }

        public long OverlayIDPrint { get { return this.dataObject.printitemnum; } }
        public Flags PrintFlags { get { return (Flags)this.dataObject.printflags; } }
        public long FontIDPrint { get { return this.dataObject.prtfontnum; } }
        public long TopMarginPrint { get { return this.dataObject.prttopmargin; } }
        public long LeftMarginPrint { get { return this.dataObject.prtleftmargin; } }
        public long RightMarginPrint { get { return this.dataObject.prtrightmargin; } }
        public long BottomMarginPrint { get { return this.dataObject.prtbottommargin; } }

        public long OverlayIDFax { get { return this.dataObject.faxitemnum; } }
        public Flags FaxFlags { get { return (Flags)this.dataObject.faxflags; } }
        public long FontIDFax { get { return this.dataObject.faxfontnum; } }
        public long TopMarginFax { get { return this.dataObject.faxtopmargin; } }
        public long LeftMarginFax { get { return this.dataObject.faxleftmargin; } }
        public long RightMarginFax { get { return this.dataObject.faxrightmargin; } }
        public long BottomMarginFax { get { return this.dataObject.faxbottommargin; } }

        #region ICoreObject Members

        /// <summary>
        /// The indexed ID is the view overlay ID, so two items that share a view overlay also share
        /// this ID, and an item with no view overlay reports 0.
        /// </summary>
        long Meldanix.ICoreObjectIndexedById.ID { get { return this.OverlayIDView; } }

        #endregion

        public OverlayItem() { }
    }

    public class OverlayItemList : DataObjectList<OverlayItem>
    {
        public OverlayItemList() : base() { }
    }
}

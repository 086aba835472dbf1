/*
 * Holds a scrape event's document composition settings. The constructor sets every value except
 * TemplateName through private setters. TemplateName stays publicly writable, so it can be filled
 * in after construction.
 */
using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The document composition settings of a scrape event (DOCCOMP element).
    /// </summary>
    public class DocCompInfo
    {
        /// <summary>
        /// The boolean arguments are positional and several share a type, so swapping two of them
        /// at a call site still compiles.
        /// </summary>
        public DocCompInfo(long destDocTypeID, bool disableImportDialog, bool forceDocType, bool forcePreview,
            bool inheritKeywordsFromFields, long templateID, long templateSettingsOption, bool viewAfterArchiving)
        {
            DestDocTypeID = destDocTypeID;
            DisableImportDialog = disableImportDialog;
            ForceDocType = forceDocType;
            ForcePreview = forcePreview;
            InheritKeywordsFromFields = inheritKeywordsFromFields;
            TemplateID = templateID;
            TemplateSettingsOption = templateSettingsOption;
            ViewAfterArchiving = viewAfterArchiving;
        }

        public long DestDocTypeID { get; private set; }
        public bool DisableImportDialog { get; private set; }
        public bool ForceDocType { get; private set; }
        public bool ForcePreview { get; private set; }
        public bool InheritKeywordsFromFields { get; private set; }
        public long TemplateID { get; private set; }
        public long TemplateSettingsOption { get; private set; }
        public bool ViewAfterArchiving { get; private set; }
        /// <summary>
        /// Not a constructor argument; it stays null until set.
        /// </summary>
        public string TemplateName { get; set; }
    }
}

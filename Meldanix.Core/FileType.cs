/*
 * Wraps one file type record of a data source, read through dataObject. From its ID, display type,
 * flags and MIME type it derives what documents of that type can do: whether they need a physical
 * file, count as print streams, convert to PDF or image, or support full text. Static members get
 * the file types for a data source through CoreUtility.GetDatasourceCollection and build other
 * views from that list: the import-allowed subset, per-session copies sorted by localized name,
 * and a session's import list narrowed by the user's group permissions. FromID and the MIME maps
 * in ExtensionToFileTypeMimeTypeMap read through that same list.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Rendering.Convertors;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    [ElementClass(ElementSerialization.Hierarchical)]
    public class FileType : CoreDataObjectContainerDataSourceBased<FenteLor.filetype>, IFileType, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// Because it is marked obsolete as an error, compiled code cannot call this constructor,
        /// while reflection-based creation can still reach it.
        /// </summary>
        [Obsolete("Do not use", true)]
        public FileType() { }

        /// <summary>The file type of a Unity Form document's pages: the form's data.</summary>
        public const FileTypes UnityFormBinaryData = FileTypes.UnityFormImage;

        /// <summary>The clinical file types the medical records deficiency pop tells apart; Native is the file stored as it came.</summary>
        public const FileTypes ExtractedCCDA = FileTypes.ExtractedCCDA;
        public const FileTypes ExtractedHL7 = FileTypes.ExtractedHL7;
        public const FileTypes EMSPostEvent = FileTypes.EMSPostEvent;
        public const FileTypes Native = FileTypes.NativeExternalFile;

        /// <summary>The file type IDs of a new E-Form document and of a virtual E-Form, which the Canvas E-Form service compares a document type's file type with.</summary>
        public const long NEW_FORM_FILE_TYPE = (long)FileTypes.ElectronicForm;
        public const long VIRTUAL_ELECTRONIC_FORM_FILE_TYPE = (long)FileTypes.VirtualElectronicForm;

        [ElementField]
        public long ID
        {
            get { return dataObject.filetypenum; }
        }

        /// <summary>
        /// The numeric ID cast to the FileTypes enum. An ID with no named member still casts, then
        /// matches no case in the switches below and falls to their defaults.
        /// </summary>
        public FileTypes FileTypeID
        {
            get { return (FileTypes)this.ID; }
        }

        internal long Flags
        {
            get
            {
                return dataObject.filetypeflags;
            }
        }

        /// <summary>
        /// True when the FT_AVAILABLEFORUSERS bit is set in Flags, whatever the other bits hold.
        /// </summary>
        public bool UseExternalViewer
        {
            get
            {
                return FlagUtility.IsFlagSet(this.Flags, FileTypeFlags.FT_AVAILABLEFORUSERS);
            }
        }

        [ElementField]
        public string Name
        {
            get { return dataObject.filetypestr; }
        }

        public string NameLocalized
        {
            get
            {
                // Falls back to Name when this data source has no translation for this file type's
                // ID. ToString and the session lists' sort use this value.
                LocalizedConfigItem localizedItem = LocalizedConfigItem.GetLocalizedName(
                    this.DataSourceName,
                    Meldanix.ConfigurationItemType.FileType,
                    this.ID);

                return (localizedItem == null) ? this.Name : localizedItem.TranslatedValue;
            }
        }

        public bool UsesPhysicalFile
        {
            get
            {
                // Only UNCACHED and STREAMFILE report no physical file; every other display type,
                // including values outside the listed cases, reports true.
                switch (this.DisplayType)
                {
                    case DisplayType.UNCACHED:
                    case DisplayType.STREAMFILE:
                        return false;
                }

                return true;
            }
        }

        public bool IsPrintStreamFileType
        {
            get
            {
                // Exactly these 13 display types count as print streams, and CanConvertToPDF and
                // CanConvertToImage treat all of them as convertible.
                switch (this.DisplayType)
                {
                    case DisplayType.AFP:
                    case DisplayType.LINEPRINT:
                    case DisplayType.DCAIOCAAFP:
                    case DisplayType.UNRECOGNIZEDAFP:
                    case DisplayType.OTHAFPOVERLAY:
                    case DisplayType.MODCAAFPOVERLAY:
                    case DisplayType.GENMODCAAFPOVERLAY:
                    case DisplayType.BIRDANAFP:
                    case DisplayType.HPPCL:
                    case DisplayType.STREAMREPORT:
                    case DisplayType.JOBSTATUSREPORT:
                    case DisplayType.OTHER_AFP:
                    case DisplayType.EXTENDED_PRINTSTREAM:
                        return true;
                }

                return false;
            }
        }

        public bool CanEditPages
        {
            // The answer comes entirely from DocumentEditor.CanEditPages for this file type.
            get { return DocumentEditor.CanEditPages(this); }
        }

        /// <summary>
        /// Determines if the document that is indexed against this
        /// file type can be converted to a PDF using the DocumentConverter.
        /// Until we're always using the Pdfl imaging engine this should NOT
        /// be used to suppress "Save As PDF".
        /// </summary>
        public bool CanConvertToPDF
        {
            get
            {
                // The checks run in three steps. First come fixed cases answered without the
                // converter: a PDF file type shown by URL, XRDX and IMAGERDZ. Next,
                // ConverterFactory is asked whether it has a converter from this display type and
                // ID to PDF. Last come the print-stream, facsimile and report display types. For
                // example, a PDF file type displayed by URL returns true at the first step, and a
                // display type in none of the steps returns false.
                if ((this.FileTypeID == FileTypes.PDF && this.DisplayType == DisplayType.URL)
                    || this.DisplayType == DisplayType.XRDX
                    || this.DisplayType == DisplayType.IMAGERDZ)
                {
                    return true;
                }

                if (ConverterFactory.CanConvertTo(this.DisplayType, this.FileTypeID, FileTypes.PDF))
                {
                    return true;
                }

                if (this.IsPrintStreamFileType
                    || this.DisplayType == DisplayType.FACSIMILE
                    || this.DisplayType == DisplayType.REPORT_EXPERT
                    || this.DisplayType == DisplayType.CRYSTALREPORT
                    || this.DisplayType == DisplayType.RPTIGDCSG)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Determines if the document that is indexed against this
        /// file type can be converted to an Image using the DocumentConverter.
        /// </summary>
        public bool CanConvertToImage
        {
            get
            {
                // Uses the same three steps as CanConvertToPDF, with MODCAIMAGEWITHOVERLAY as the
                // converter target. The fixed and fallback lists are identical to those of
                // CanConvertToPDF.
                if ((this.FileTypeID == FileTypes.PDF && this.DisplayType == DisplayType.URL)
                    || this.DisplayType == DisplayType.XRDX
                    || this.DisplayType == DisplayType.IMAGERDZ)
                {
                    return true;
                }

                if (ConverterFactory.CanConvertTo(this.DisplayType, this.FileTypeID, FileTypes.MODCAIMAGEWITHOVERLAY))
                {
                    return true;
                }

                if (this.IsPrintStreamFileType
                    || this.DisplayType == DisplayType.FACSIMILE
                    || this.DisplayType == DisplayType.REPORT_EXPERT
                    || this.DisplayType == DisplayType.CRYSTALREPORT
                    || this.DisplayType == DisplayType.RPTIGDCSG)
                {
                    return true;
                }

                return false;
            }
        }

        public DisplayType DisplayType
        {
            // The raw displaytype value cast to the enum. It drives UsesPhysicalFile, the
            // print-stream test, the conversion checks and the matching in
            // VerifyRequestedFileTypeMatchesCurrentDisplayType.
            get { return (DisplayType)dataObject.displaytype; }
        }

        /// <summary>
        /// GetTextStream uses the 'txtEncodingTypeVar' since the decoding should
        /// use the same encoding type as the encoding. This property tells you
        /// whether or not a given filetype supports this.
        /// </summary>
        public bool UtilizesTextEncoding
        {
            get
            {
                return StreamUtils.TextEncodedTypes.Contains(this.DisplayType);
            }
        }

        public string CommandLine
        {
            get { return dataObject.commandline; }
        }

        public string MIMEType
        {
            get { return dataObject.mimetype; }
        }

        public string MIMETypeOrDefault
        {
            get
            {

                // The stored MIME type wins when it is non-empty; otherwise a value is chosen by
                // FileTypeID. For example, WORD with no stored MIME type gives application/msword,
                // and an ID not listed, such as JPEG, gives application/octet-stream.
                if (dataObject.mimetype.Length > 0)
                {
                    return dataObject.mimetype;
                }

                switch (FileTypeID)
                {
                    case (FileTypes.TEXT):
                        return "text/plain";
                    case (FileTypes.MODCAIMAGEWITHOVERLAY):
                    case (FileTypes.IMAGE_OVERLAY):
                        return "image/vnd.onbase";
                    case (FileTypes.PDF):
                        return "application/pdf";
                    case (FileTypes.WORD):
                        return "application/msword";
                    case (FileTypes.EXCEL):
                        return "application/vnd.ms-excel";
                    case (FileTypes.POWERPOINT):
                        return "application/vnd.ms-powerpoint";
                    case (FileTypes.RTF):
                        return "application/rtf";
                    case (FileTypes.AVI):
                        return "video/avi";
                    case (FileTypes.WAV):
                        return "audio/wav";
                    case (FileTypes.QUICKTIME):
                        return "video/quicktime";
                    case (FileTypes.AFP):
                        return "application/vnd.onbase-afp";
                    case (FileTypes.VRS):
                    case (FileTypes.XML):
                        return "text/xml";
                    case (FileTypes.PCL):
                    case (FileTypes.HPPCL):
                    case (FileTypes.PCL_XL):
                    case (FileTypes.PCL_OVERLAY):
                        return "application/vnd.onbase-hppcl";
                    case (FileTypes.HTML):
                    case (FileTypes.WEB_ARCHIVE):
                    case (FileTypes.MS_WORD_MHTML):
                    case (FileTypes.OUTLOOK_EMAIL_MHT):
                        return "text/html";
                    default:
                        return "application/octet-stream";
                }

            }
        }

        public string Extension
        {
            get { return dataObject.extension; }
        }

        /// <summary>
        /// Determines if the document that is indexed against this
        /// file type can utilize Full Text searching.
        /// </summary>
        public bool IsFullTextFileType
        {
            get
            {
                // Only these three IDs support full text; the display type plays no part.
                switch (this.FileTypeID)
                {
                    case (FileTypes.FTS_TEXT):
                    case (FileTypes.FTS_HTML):
                    case (FileTypes.WORD_PDF):
                        return true;
                }

                return false;
            }
        }

        public static FileType FromID(string datasource,
                                      long fileTypeId)
        {
            // Searches the list GetFileTypesForSystem returns for this data source, so it reads
            // the same records as the other lookups here. The result is whatever Find returns for
            // the ID.
            return FileType.GetFileTypesForSystem(datasource).Find(
                fileTypeId);
        }

        public static FileType FromID(string datasource,
                                      FileTypes fileType)
        {
            // Casts the enum to its numeric ID and uses the long overload.
            return FileType.FromID(datasource, (long)fileType);
        }

        /// <summary>
        /// Loads all file types for the system.
        /// </summary>
        /// <param name="datasource">Datasource to use.</param>
        /// <returns>Collection of file types in the system.</returns>
        public static FileTypeList GetFileTypesForSystem(
            string datasource)
        {
            // GetDatasourceCollection calls the loader with the data source name when it needs the
            // list, under CacheKey.FileTypeList.
            return (FileTypeList)CoreUtility.GetDatasourceCollection(
                datasource,
                delegate (string dsn) { return loadFileTypes(dsn); },
                CacheKey.FileTypeList);
        }

        private static FileTypeList loadFileTypes(string datasourceName)
        {
            // Reads through the registered file type data access service, created for this data
            // source name.
            return Data.FileTypeDataAccessRegistry
                .Instance.GetService().Create(datasourceName).GetFileTypes();
        }

        /// <summary>
        /// Loads file types that are allowed to be imported, as per the BuiltIn 
        /// FileUpload settings/ system types.
        /// </summary>
        /// <param name="datasource">Datasource to use</param>
        /// <returns>Collection of file types that can be imported.</returns>
        public static FileTypeList GetFileTypesForImport(
            string datasource)
        {
            // Held separately under CacheKey.FileTypesForImport and built from the
            // GetFileTypesForSystem list.
            return (FileTypeList)CoreUtility.GetDatasourceCollection(
                datasource,
                delegate (string dsn) { return loadFileTypesForImport(dsn); },
                CacheKey.FileTypesForImport);
        }

        private static FileTypeList loadFileTypesForImport(
            string datasourceName)
        {
            FileTypeList allowedFileTypes = new FileTypeList();
            FileTypeList fileTypesForSystem = FileType.GetFileTypesForSystem(
                datasourceName);

            // A null system list gives an empty import list instead of an error.
            if (fileTypesForSystem != null)
            {
                foreach (FileType fileType in fileTypesForSystem)
                {
                    // The continue inside the switch moves on to the next file type, so the 17
                    // listed IDs never reach Add. The break only leaves the switch and lets every
                    // other type through.
                    switch (fileType.FileTypeID)
                    {
                        case (FileTypes.LINEPRINT):
                        case (FileTypes.STREAMREPORT):
                        case (FileTypes.FTS_TEXT):
                        case (FileTypes.WEB_ARCHIVE):
                        case (FileTypes.MS_WORD_MHTML):
                        case (FileTypes.IMAGE_OVERLAY):
                        case (FileTypes.FTS_HTML):
                        case (FileTypes.JOBSTATUSREPORT):
                        case (FileTypes.WORD_PDF):
                        case (FileTypes.ARD_PANEL):
                        case (FileTypes.ARD_SHEET):
                        case (FileTypes.XML):
                        case (FileTypes.XRDX):
                        case (FileTypes.RDZ):
                        case (FileTypes.DCAIOCAAFP):
                        case (FileTypes.OTHER_AFP):
                        case (FileTypes.OTHAFPOVERLAY):
                            continue;
                        default:
                            break;
                    }

                    allowedFileTypes.Add(fileType);
                }
            }

            return allowedFileTypes;
        }

        /// <summary>
        /// Determines if a requested file type matches the display type
        /// of the current file type.
        /// </summary>
        public static bool VerifyRequestedFileTypeMatchesCurrentDisplayType(
            FileType CurrentFileType,
            FileType RequestedFileType)
        {
            // A null argument gives false, and identical FileTypeIDs give true before the display
            // type is considered.
            if ((RequestedFileType == null) || (CurrentFileType == null))
            {
                return false;
            }

            if (RequestedFileType.FileTypeID == CurrentFileType.FileTypeID)
            {
                return true;
            }

            // Otherwise the current file type's display type selects a compatibility group. Some
            // groups compare requested FileTypeIDs and others compare requested display types;
            // display types with no case match only on an identical ID.
            switch (CurrentFileType.DisplayType)
            {
                case DisplayType.FACSIMILE:

                    // Only MODCAIMAGEWITHOVERLAY and JPEG accept each other; for example, a
                    // current JPEG with a requested MODCAIMAGEWITHOVERLAY gives true.
                    if ((CurrentFileType.FileTypeID == FileTypes.MODCAIMAGEWITHOVERLAY ||
                        CurrentFileType.FileTypeID == FileTypes.JPEG) &&
                        (RequestedFileType.FileTypeID == FileTypes.MODCAIMAGEWITHOVERLAY ||
                        RequestedFileType.FileTypeID == FileTypes.JPEG))
                    {
                        return true;
                    }
                    else if (CurrentFileType.FileTypeID == FileTypes.REPORT_EXPERT &&
                        (RequestedFileType.FileTypeID == FileTypes.REPORT_EXPERT ||
                        RequestedFileType.FileTypeID == FileTypes.PDF ||
                        RequestedFileType.FileTypeID == FileTypes.REPORT_EXPERT_HTML))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case DisplayType.EXTERNAL:
                    return CurrentFileType.FileTypeID == RequestedFileType.FileTypeID;

                case DisplayType.URL:
                case DisplayType.XRDX:
                case DisplayType.CRYSTALREPORT:

                    // PDF and REPORT_EXPERT accept each other, as do AVI and MEDIA_STREAMING,
                    // whichever side holds which.
                    if (((RequestedFileType.FileTypeID == FileTypes.PDF) ||
                        (RequestedFileType.FileTypeID == FileTypes.REPORT_EXPERT)) &&
                        ((CurrentFileType.FileTypeID == FileTypes.PDF) ||
                        (CurrentFileType.FileTypeID == FileTypes.REPORT_EXPERT)))
                    {
                        return true;
                    }
                    else if (((RequestedFileType.FileTypeID == FileTypes.AVI) ||
                        (RequestedFileType.FileTypeID == FileTypes.MEDIA_STREAMING)) &&
                        ((CurrentFileType.FileTypeID == FileTypes.AVI) ||
                        (CurrentFileType.FileTypeID == FileTypes.MEDIA_STREAMING)))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case DisplayType.AFP:
                case DisplayType.DCAIOCAAFP:
                case DisplayType.MODCAAFPOVERLAY:
                case DisplayType.BIRDANAFP:
                case DisplayType.HPPCL:
                case DisplayType.STREAMREPORT:
                case DisplayType.JOBSTATUSREPORT:

                    // The request is compared by its display type, not its ID, so a current HPPCL
                    // file type accepts any requested type displayed as AFP. LINEPRINT and the
                    // other AFP variants are not in the requested list.
                    if (RequestedFileType.DisplayType == DisplayType.AFP ||
                        RequestedFileType.DisplayType == DisplayType.JOBSTATUSREPORT ||
                        RequestedFileType.DisplayType == DisplayType.STREAMREPORT ||
                        RequestedFileType.DisplayType == DisplayType.MODCAAFPOVERLAY ||
                        RequestedFileType.DisplayType == DisplayType.DCAIOCAAFP ||
                        RequestedFileType.DisplayType == DisplayType.BIRDANAFP ||
                        RequestedFileType.DisplayType == DisplayType.HPPCL)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case DisplayType.MULTI_PAGE_TIFF:
                case DisplayType.STREAMPAGE:
                case DisplayType.TEXT_ENCODED_XML:

                    // Each of these three page display types accepts any of the others.
                    if (RequestedFileType.DisplayType == DisplayType.MULTI_PAGE_TIFF ||
                        RequestedFileType.DisplayType == DisplayType.TEXT_ENCODED_XML ||
                        RequestedFileType.DisplayType == DisplayType.STREAMPAGE)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case DisplayType.HTML:
                case DisplayType.EXCEL_HTML:
                case DisplayType.EXTREF_HTML:

                    // Each of these three HTML display types accepts any of the others.
                    if (RequestedFileType.DisplayType == DisplayType.HTML ||
                        RequestedFileType.DisplayType == DisplayType.EXTREF_HTML ||
                        RequestedFileType.DisplayType == DisplayType.EXCEL_HTML)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case DisplayType.MEDIA_STREAMING:
                    // Accepts a requested AVI or MEDIA_STREAMING ID.
                    if ((RequestedFileType.FileTypeID == FileTypes.AVI) ||
                        (RequestedFileType.FileTypeID == FileTypes.MEDIA_STREAMING))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        public static FileTypeList GetFileTypesForSystem(Session session)
        {
            // Returns a list held per session through GetSessionCollection under the
            // CacheKey.FileTypeList name.
            return (FileTypeList)CoreUtility.GetSessionCollection(
                session,
                delegate (Session s) { return getSessionFileTypes(s); },
                CacheKey.FileTypeList);
        }

        private static FileTypeList getSessionFileTypes(Session session)
        {
            // A new list is filled and then sorted, so sorting by localized name leaves the
            // data-source list in its loaded order.
            FileTypeList fileTypes = new FileTypeList();
            fileTypes.AddRange(FileType.GetFileTypesForSystem(session.DataSourceName));
            fileTypes.SortByNameLocalized();

            return fileTypes;
        }

        public static FileTypeList GetFileTypesForImport(Session session)
        {
            return (FileTypeList)CoreUtility.GetSessionCollection(
                session,
                delegate (Session s) { return getSessionImportFileTypes(s); },
                CacheKey.FileTypesForImport);
        }

        private static FileTypeList getSessionImportFileTypes(
            Session session)
        {
            FileTypeList allowedFileTypes = new FileTypeList();
            allowedFileTypes.AddRange(FileType.GetFileTypesForImport(session.DataSourceName));

            FileTypeList userGroupAllowedFileTypes = new FileTypeList();
            // If the user's groups grant any file type IDs, the import list is cut down to those
            // IDs; if they grant none, the full import list stays. For example, import types {PDF,
            // WORD, TEXT} with a grant of only PDF's ID give {PDF}, while no grants give all
            // three.
            IEnumerable<Meldanix.Core.UserGroupFileType> userGroupAllowedFileTypeIds = Meldanix.Core.UserGroupFileTypeList.GetAllowedFileTypeIdsForUser(session.DataSourceName, session.User);
            if (userGroupAllowedFileTypeIds.Any())
            {
                foreach (FileType fileType in allowedFileTypes)
                {
                    if (userGroupAllowedFileTypeIds.Any(userFT => (long)fileType.FileTypeID == userFT.FileTypeID))
                    {
                        userGroupAllowedFileTypes.Add(fileType);
                    }
                }

                // As we are using user permissions have replaced the returned values
                allowedFileTypes = userGroupAllowedFileTypes;
            }

            // Sorting comes after filtering, so whichever list is returned is ordered by localized
            // name.
            allowedFileTypes.SortByNameLocalized();

            return allowedFileTypes;
        }

        /// <summary>
        /// Gets the mime type extension if the mime type is supported by this manager
        /// Otherwise this will return null
        /// </summary>
        public string GetMimeTypeExtension(string dataSourceName)
        {
            // Looks up the reverse map by this FileTypeID. An entry with a null or empty
            // FileExtension is reported as null, the same as a missing entry.
            Meldanix.Common.Core.FileTypeToExtensionMimeType fileTypeToExtensionMimedata 
                = Meldanix.Core.FileTypeToExtensionMimeTypeMap.GetFileTypeToExtensionMimeType(dataSourceName, this.FileTypeID);

            if (fileTypeToExtensionMimedata != null && !string.IsNullOrEmpty(fileTypeToExtensionMimedata.FileExtension))
            {
                return fileTypeToExtensionMimedata.FileExtension;
            }

            return null;
        }

        public override string ToString()
        {
            return this.NameLocalized;
        }
    }
}

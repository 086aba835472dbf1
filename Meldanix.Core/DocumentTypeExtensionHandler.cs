using System;
using System.Collections.Generic;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core
{
    /// <summary>
    /// A DocumentTypeExtensionHandler will be created for each DataSource. 
    /// It contains doctype_setting extension data for all of the Document Types in the system.
    /// This is stored in the cache by DataSource name so only one of these objects
    /// is shared amongst all of the users using the same DataSource.
    /// </summary>
    internal sealed class DocumentTypeExtensionHandler
    {
        #region Static Members

        internal static DocumentTypeExtensionHandler GetDocumentTypeExtensionHandler(string dataSourceName)
        {
            // Only one handler exists per data source name; the factory lambda is handed to
            // CoreUtility.GetDatasourceCollection and only runs when no handler is held under
            // CacheKey.DocumentTypeExtensionHandler for that name.
            return CoreUtility.GetDatasourceCollection<DocumentTypeExtensionHandler>(dataSourceName, dsn => new DocumentTypeExtensionHandler(dsn), CacheKey.DocumentTypeExtensionHandler);
        }

        #endregion

        #region Private Members

        private string _dataSourceName;

        private Dictionary<string, List<IDocumentTypeExtension>> _loadedExtensions;  //contains all of the loaded Document Type extension lists 
        // the doctype_setting tables are loaded on a per table basis as needed. This indicates which tables have been
        // loaded for this DataSource.
        private ExtensionType _loadedExtensionTypes;     // indication of which types of the three tables have been loaded for this DataSource. 

        /// <summary>
        /// -1 means "not yet read"; systemInstitutionLevel fills this on first use.
        /// </summary>
        private long _institutionLevel = -1;    // This is cached the first time it is loaded to keep from hitting the DB on every call.

        private DocumentTypeList _allDocumentTypes; //all document types - held in memory in this non-persistent object while in use.

        #endregion
        private DocumentTypeExtensionHandler(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            _loadedExtensions = new Dictionary<string, List<IDocumentTypeExtension>>();

            // The full document type list is read once per handler. It decides which rows get keys
            // and whether a document type is revisable by institution.
            _allDocumentTypes = DocumentType.GetDocumentTypes(dataSourceName);
        }

        /// <summary>
        /// Get the doctype extension list for a given item type and doctype revision number.
        /// </summary>
        /// <param name="DocumentTypeID">The document type id.</param>
        /// <param name="RevisionID">The revision number of the doctype.</param>
        /// <param name="institution">Which institution - only for overlays. Others ignore this.</param>
        /// <returns></returns>
        internal List<TExtensionType> GetExtensionInfo<TExtensionType>(Int64 DocumentTypeID, Int64 RevisionID, Int64 institution)
            where TExtensionType : class, IDocumentTypeExtension, new()
        {
            ExtensionType type = getExtensionType<TExtensionType>();

            // This returns null when the document type is unknown to _allDocumentTypes. The
            // lookup below then falls back to the default key.
            String key = this.generateKey(DocumentTypeID, RevisionID, institution, type);
            List<IDocumentTypeExtension> objectMatch = null;

            //First check if the requested document type extension information is loaded.
            if ((_loadedExtensionTypes & type) == 0)
            {
                //then load the desired doctype extension information as well as making sure it contains references to all possible revisions of the document.
                LoadList<TExtensionType>(type);
            }

            // A key made from the caller's exact type, revision and institution is tried first.
            // The default key below is only tried when that key was never filed during loading.
            lock (this)
            if (key != null && _loadedExtensions.ContainsKey(key))
            {
                objectMatch = _loadedExtensions[key];
            }
            else
            {
                // This is the system-wide fallback. The defaults are filed under document type
                // -100, revision 1, institution 0. For kinds that key on revision 0 (Keyset,
                // Extended, BlockAttribute, PropertyIndexing), the 1 becomes 0 here as well. If
                // -100 is not in _allDocumentTypes, generateKey returns null and no defaults are
                // found.
                key = this.generateKey(-100L, 1L, 0L, type);
                if (key != null && _loadedExtensions.ContainsKey(key))
                    objectMatch = _loadedExtensions[key];
            }

            // Why not use List<TExtensionType> here and in _loadedExtensions,
            // through the entirity of this file? Because CoreUtility's
            // GetExtensionInfo<TExtension> is relying on the class being
            // DocumentTypeExtensionHandler and having to return List<T> from
            // multiple calls, there isn't much of a simple way to work around
            // this distinction. Rather than going through every similar call
            // and correctly implementing the casts to the correct IDoctypeExt
            // interfaces (imagine if we actually did care about part of the
            // format of the GetExtensionInfo calls), we will instead just
            // massage the data here for one of the places these are iterated.
            List<TExtensionType> resultList = new List<TExtensionType>();
            // An empty result list, never null, is returned when neither the exact key nor the
            // default key has rows.
            if (objectMatch != null && objectMatch.Count > 0)
            {
                // This may a bit overprotective, but on the off-chance
                // that a doctype_setting extension was changing during
                // the time we were choosing, the list may change on us.
                // The right extension will just so happen to be overwritten
                // several times however, so we don't need a ton of knowledge
                // to be inherently correct going forward.
                lock (this)
                    foreach (IDocumentTypeExtension extension in objectMatch)
                    {
                        // Every list is filled from one ExtensionType, and the key carries that
                        // type. The entries therefore match TExtensionType, so this cast is not
                        // expected to yield null.
                        TExtensionType targetType = extension as TExtensionType;
                        if (!resultList.Contains(targetType) && !resultList.Contains(targetType))
                            resultList.Add(targetType);
                    }
            }

            // The caller gets a new list each time. Changing it does not touch the cached lists.
            return resultList;
        }

        #region Load Methods

        /// <summary>
        /// Loads all extensions of the given type for this DataSource and files them away by key.
        /// Generics are a pain.
        /// </summary>
        /// <param name="type">The extension type that should be loaded.</param>
        private void LoadList<TExtensionType>(ExtensionType type)
            where TExtensionType : class, IDocumentTypeExtension, new()
        {
            DocumentTypeDataAccess access = new DocumentTypeDataAccess(_dataSourceName);
            // All rows of this kind for the whole data source are read in one call. They are then
            // split into per-key lists.
            DataObjectListBase<TExtensionType> extList = access.LoadExtension<TExtensionType>(type);

            foreach (TExtensionType extension in extList)
            {
                string objectKey = generateKey(extension, type);
                // A null key means the row's document type is not in _allDocumentTypes. Such rows
                // are dropped and are never reachable by lookup.
                if (objectKey != null)
                {
                    List<IDocumentTypeExtension> list;
                    // The lookup and both adds are done under one lock, so two threads cannot
                    // both Add the same key, which would throw ArgumentException.
                    lock (this)
                    {
                        if (!_loadedExtensions.TryGetValue(objectKey, out list))
                        {
                            list = new List<IDocumentTypeExtension>();
                            _loadedExtensions.Add(objectKey, list);
                        }
                        if (!list.Contains(extension))
                            list.Add(extension);
                    }
                }
            }

            // This is set only after every row has been filed. If the load throws partway, the
            // kind stays unmarked and is loaded again on the next request.
            _loadedExtensionTypes = _loadedExtensionTypes | type;
        }

        /// <summary>
        /// Gets the extension type that the given extension class represents.
        /// </summary>
        private ExtensionType getExtensionType<TExtensionType>()
            where TExtensionType : IDocumentTypeExtension, new()
        {
            // A throwaway instance is made only to read its ExtensionType. This is why the new()
            // constraint is needed on the callers.
            return new TExtensionType().ExtensionType;
        }

        #endregion
        #region Key Methods

        /// <summary>
        /// Generates an appropriate key given the documentType, revision, institution, and type.
        /// This is used for searching purposes on the existing set of keysets, and it grabs the particular
        /// document type on-demand with finding the revision and generating an appropriate key.
        /// </summary>
        /// <param name="documentTypeID">The ID of the DocumentType we're generating a key for.</param>
        /// <param name="documentTypeRevision">The revision of the DocumentType forwho we're generating a key for.</param>
        /// <param name="institution">If relevant, the institution number we're generating the key with.</param>
        /// <param name="type">The extension type to generate a key for.</param>
        /// <returns></returns>
        private string generateKey(long documentTypeID, long documentTypeRevision, long institution, ExtensionType type)
        {
            // This looks the type up in the document type list read once in the constructor. Types
            // added afterwards produce null keys for this handler's lifetime.
            DocumentType embodiedType = _allDocumentTypes.Find(documentTypeID);
            if (embodiedType == null)
                return null;
            // Only overlays and electronic forms can be split by institution. Data mining and the
            // style sheet rows carry an institution too, but it never reaches their key.
            bool requiresInstitution = type == ExtensionType.Overlay || type == ExtensionType.ElectronicForm;
            // If we have a bigger institution level, this gets complecated. Without it
            // It is only really important if the doctypes is set to be revisable by
            // institutions.
            bool usesInstitutionLevel = systemInstitutionLevel > Convert.ToInt64(Meldanix.InstitutionLevel.OneLevel);

            long institutionIdentifier = -1L;
            // The institution is part of the key only when all three conditions hold. Otherwise it
            // is -1, so rows for every institution share one list and a caller's institution
            // number is ignored.
            if (usesInstitutionLevel && embodiedType.Options.RevisableByInstitution && requiresInstitution)
                institutionIdentifier = institution;

            long targetRevision = documentTypeRevision;
            // These kinds are stored once per document type, not per revision. Both the load key
            // and the lookup key use revision 0, so any revision asked for finds the same list.
            if (type == ExtensionType.Keyset || type == ExtensionType.Extended || type == ExtensionType.BlockAttribute || type == ExtensionType.PropertyIndexing)
                targetRevision = 0L;
            // The key has the form "documentTypeID.revision.institution.typeCode". Example: type
            // 12, revision 3, no institution, Overlay gives "12.3.-1.8", because an enum's hash
            // code is its underlying value. A load-time key and a lookup-time key only match when
            // both pass through this method with the same rules.
            return string.Concat(documentTypeID, ".", targetRevision, ".", institutionIdentifier, ".", type.GetHashCode());
        }

        /// <summary>
        /// Generates an appropriate key given the Document Type extension and type.
        /// This is used to file away doctype expansions when they're newly added.
        /// </summary>
        /// <param name="obj">The Document Type expansion object to pull out information from.</param>
        /// <param name="type">The extension type of the Document Type expansion object.</param>
        /// <returns></returns>
        private string generateKey(IDocumentTypeExtension obj, ExtensionType type)
        {
            // Fields a kind does not carry stay 0. For example, a keyset row files under revision
            // 0, and generateKey also forces revision 0 for that kind. Any class not named below
            // files under document type 0.
            Int64 itemtypenum = 0;
            Int64 itrevnum = 0;
            Int64 institution = 0;

            //cast the extension to its appropriate type and get the appropriate information out of it.
            if (obj is DoctypeKeyset)
                itemtypenum = (obj as DoctypeKeyset).DocumentTypeID;
            else if (obj is DoctypeRevision)
            {
                DoctypeRevision rev = obj as DoctypeRevision;
                itemtypenum = rev.DocumentTypeID;
                // Revision rows keep their own revision number and have no institution.
                // generateKey leaves institution at -1 for them.
                itrevnum = rev.ITRevNum;
            }
            else if (obj is DoctypeExt)
                itemtypenum = (obj as DoctypeExt).DocumentTypeID;
            else if (obj is DoctypeOverlay)
            {
                DoctypeOverlay overlay = obj as DoctypeOverlay;
                itemtypenum = overlay.DocumentTypeID;
                itrevnum = overlay.ITRevNum;
                // Overlays and electronic forms are the only kinds whose institution may survive
                // into the key, and only under the conditions in generateKey.
                institution = overlay.Institution;
            }
            else if (obj is DTElectronicForm)
            {
                DTElectronicForm form = obj as DTElectronicForm;
                itemtypenum = form.DocumentTypeID;
                itrevnum = form.ITRevNum;
                institution = form.Institution;
            }
            else if (obj is DTDataMining)
            {
                DTDataMining mine = obj as DTDataMining;
                itemtypenum = mine.DocumentTypeID;
                itrevnum = mine.ITRevNum;
                institution = mine.Institution;
            }
            else if (obj is DoctypeXmlStyle)
            {
                DoctypeXmlStyle style = obj as DoctypeXmlStyle;
                itemtypenum = style.DocumentTypeID;
                itrevnum = style.ITRevNum;
                institution = style.Institution;
            }
            else if (obj is DoctypeKeywordXml)
            {
                DoctypeKeywordXml style2 = obj as DoctypeKeywordXml;
                itemtypenum = style2.DocumentTypeID;
                itrevnum = style2.ITRevNum;
                institution = style2.Institution;
            }
            else if (obj is DoctypeXBlockAttr)
                itemtypenum = (obj as DoctypeXBlockAttr).DocumentTypeID;
            else if (obj is ItemtypeXProp)
                itemtypenum = (obj as ItemtypeXProp).DocumentTypeID;

            // This must go through the same generateKey overload as the lookup in
            // GetExtensionInfo, so that stored keys and searched keys are built alike.
            return generateKey(itemtypenum, itrevnum, institution, type);
        }

        /// <summary>
        /// Gets the current value of the InstitutionLevel system property.
        /// If it is the first time it is loading then it is stored in memory and returned on subsequent calls.
        /// </summary>
        private long systemInstitutionLevel
        {
            get
            {
                // -1 marks "not yet read". A stored level below zero would cause a database read
                // on every call.
                if (_institutionLevel < 0)
                {
                    SystemProperties sp = SystemProperties.GetSystemProperties(_dataSourceName);
                    // The value is converted to long so it can be compared against
                    // InstitutionLevel.OneLevel in generateKey.
                    _institutionLevel = Convert.ToInt64(sp.InstitutionLevel);
                }

                return _institutionLevel;
            }
        }
        #endregion

        #region Internal Extension Calsses
        // These are object containers that contain the old database records
        // from doctype_setting on a per-document type basis. These act
        // as individual representations of those database tables, because they
        // used to be used both in atomic row results and as collections.
        // They had to become containers.
        #region Keyset Extension

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeKeyset : DataObjectContainer<doctypekeyset>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.Keyset; } }
            /// <summary>
            /// This is exposed as a long flag, not a bool, exactly as stored in the row.
            /// </summary>
            [ElementField("iskeytypegroup")]
            public long IsKeytypeGroup { get { return dataObject.iskeytypegroup; } }

            #region DocType Specifier
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("keysettablenum")]
            public long KeysetTableID { get { return dataObject.keysettablenum; } }
            #endregion
        }
        #endregion
        #region Revision Extension

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeRevision : DataObjectContainer<doctyperevision>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.Revision; } }
            #region Attributes
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("fontnum")]
            public long FontNum { get { return dataObject.fontnum; } }
            [ElementField("printformatnum")]
            public long PrintFormatNum { get { return dataObject.printformatnum; } }
            [ElementField("charsperline")]
            public long CharsPerLine { get { return dataObject.charsperline; } }
            [ElementField("linesperpage")]
            public long LinesPerPage { get { return dataObject.linesperpage; } }
            [ElementField("headerlines")]
            public long HeaderLines { get { return dataObject.headerlines; } }
            [ElementField("footerlines")]
            public long FooterLines { get { return dataObject.footerlines; } }
            [ElementField("sigstartleft")]
            public long SigStartLeft { get { return dataObject.sigstartleft; } }
            [ElementField("sigstarttop")]
            public long SigStartTop { get { return dataObject.sigstarttop; } }
            [ElementField("sigwidth")]
            public long SigWidth { get { return dataObject.sigwidth; } }
            [ElementField("sigheight")]
            public long SigHeight { get { return dataObject.sigheight; } }
            #endregion
        }
        #endregion
        #region Extended Extension

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeExt : DataObjectContainer<doctypeext>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.Extended; } }
            #region Attributes
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("delafter")]
            public long DelAfter { get { return dataObject.delafter; } internal set { dataObject.delafter = value; } }
            [ElementField("printautoname")]
            public string PrintAutoName { get { return dataObject.printautoname; } }
            [ElementField("bitmapnum")]
            public long BitmapNum { get { return dataObject.bitmapnum; } }
            [ElementField("iconnum")]
            public long IconNum { get { return dataObject.iconnum; } }
            [ElementField("ocritemtype")]
            public long OcrItemType { get { return dataObject.ocritemtype; } }
            [ElementField("apiitemtypenum")]
            public long ApiItemTypeNum { get { return dataObject.apiitemtypenum; } }
            [ElementField("ocrformatnum")]
            public long OcrFormatNum { get { return dataObject.ocrformatnum; } }
            [ElementField("delkeytypenum")]
            public long DelKeytypeNum { get { return dataObject.delkeytypenum; } internal set { dataObject.delkeytypenum = value; } }
            [ElementField("relcategorynum")]
            public long RelCategoryNum { get { return dataObject.relcategorynum; } }
            [ElementField("redactitemnum")]
            public long RedactItemNum { get { return dataObject.redactitemnum; } }
            [ElementField("itemdataname")]
            public string ItemDataName { get { return dataObject.itemdataname; } }
            [ElementField("legacyitemtypenum")]
            public long LegacyItemTypeNum { get { return dataObject.legacyitemtypenum; } }
            #endregion
        }
        #endregion
        #region DocType Overlay

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeOverlay : DataObjectContainer<doctypeoverlay>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.Overlay; } }
            #region Attributes
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("institution")]
            public long Institution { get { return dataObject.institution; } }
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("viewflags")]
            public long ViewFlags { get { return dataObject.viewflags; } }
            [ElementField("viewitemnum")]
            public long ViewItemNum { get { return dataObject.viewitemnum; } }
            [ElementField("viewleftmargin")]
            public long ViewLeftMargin { get { return dataObject.viewleftmargin; } }
            [ElementField("viewrightmargin")]
            public long ViewRightMargin { get { return dataObject.viewrightmargin; } }
            [ElementField("viewtopmargin")]
            public long ViewTopMargin { get { return dataObject.viewtopmargin; } }
            [ElementField("viewbottommargin")]
            public long ViewBottomMargin { get { return dataObject.viewbottommargin; } }
            [ElementField("viewfontnum")]
            public long ViewFontNum { get { return dataObject.viewfontnum; } }
            [ElementField("printflags")]
            public long PrintFlags { get { return dataObject.printflags; } }
            [ElementField("printitemnum")]
            public long PrintItemNum { get { return dataObject.printitemnum; } }
            [ElementField("prtleftmargin")]
            public long PrtLeftMargin { get { return dataObject.prtleftmargin; } }
            [ElementField("prtrightmargin")]
            public long PrtRightMargin { get { return dataObject.prtrightmargin; } }
            [ElementField("prttopmargin")]
            public long PrtTopMargin { get { return dataObject.prttopmargin; } }
            [ElementField("prtbottommargin")]
            public long PrtBottomMargin { get { return dataObject.prtbottommargin; } }
            [ElementField("prtfontnum")]
            public long PrtFontNum { get { return dataObject.prtfontnum; } }
            [ElementField("faxflags")]
            public long FaxFlags { get { return dataObject.faxflags; } }
            [ElementField("faxitemnum")]
            public long FaxItemNum { get { return dataObject.faxitemnum; } }
            [ElementField("faxleftmargin")]
            public long FaxLeftMargin { get { return dataObject.faxleftmargin; } }
            [ElementField("faxrightmargin")]
            public long FaxRightMargin { get { return dataObject.faxrightmargin; } }
            [ElementField("faxtopmargin")]
            public long FaxTopMargin { get { return dataObject.faxtopmargin; } }
            [ElementField("faxbottommargin")]
            public long FaxBottomMargin { get { return dataObject.faxbottommargin; } }
            [ElementField("faxfontnum")]
            public long FaxFontNum { get { return dataObject.faxfontnum; } }
            #endregion
        }
        #endregion
        #region DT Electronic Form

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DTElectronicForm : DataObjectContainer<dtelectronicform>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.ElectronicForm; } }
            #region Attributes
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("institution")]
            public long Institution { get { return dataObject.institution; } }
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("formitemnum")]
            public long FormItemNum { get { return dataObject.formitemnum; } }
            [ElementField("formflags")]
            public long FormFlags { get { return dataObject.formflags; } }
            #endregion
        }
        #endregion
        #region DT Data Mining

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DTDataMining : DataObjectContainer<dtdatamining>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.DataMining; } }
            #region Attributes
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("monarchmodelnum")]
            public long MonarchModelNum { get { return dataObject.monarchmodelnum; } }
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("institution")]
            public long Institution { get { return dataObject.institution; } }
            [ElementField("seqnum")]
            public long SeqNum { get { return dataObject.seqnum; } }
            [ElementField("indexmodelfile")]
            public long IndexModelFile { get { return dataObject.indexmodelfile; } }
            [ElementField("reportmodelfile")]
            public long ReportModelFile { get { return dataObject.reportmodelfile; } }
            [ElementField("launchfile")]
            public string LaunchFile { get { return dataObject.launchfile; } }
            [ElementField("monarchexpfile")]
            public string MonarchExpFile { get { return dataObject.monarchexpfile; } }
            [ElementField("monarchexptype")]
            public long MonarchExpType { get { return dataObject.monarchexptype; } }
            [ElementField("maxitrevnum")]
            public long MaxITRevNum { get { return dataObject.maxitrevnum; } }
            [ElementField("summaryname")]
            public string SummaryName { get { return dataObject.summaryname; } }
            #endregion
        }
        #endregion
        #region Document Type XML Style

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeXmlStyle : DataObjectContainer<doctypexmlstyle>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.StyleSheetDT; } }
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("xmlstylenum")]
            public long XmlStyleNum { get { return dataObject.xmlstylenum; } }
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("institution")]
            public long Institution { get { return dataObject.institution; } }
            [ElementField("seqnum")]
            public long SeqNum { get { return dataObject.seqnum; } }
            [ElementField("stylename")]
            public string StyleName { get { return dataObject.stylename; } }
            [ElementField("stylepath")]
            public string StylePath { get { return dataObject.stylepath; } }
            [ElementField("backupstylepath")]
            public string BackupStylePath { get { return dataObject.backupstylepath; } }
            [ElementField("flags")]
            public long Flags { get { return dataObject.flags; } }
            [ElementField("printstylepath")]
            public string PrintStylePath { get { return dataObject.printstylepath; } }
            [ElementField("printbkstylepath")]
            public string PrintBkStylePath { get { return dataObject.printbkstylepath; } }
        }
        #endregion
        #region Document Type Keyword XML

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeKeywordXml : DataObjectContainer<doctypekeywordxml>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.StyleSheetKT; } }
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("xmlstylenum")]
            public long XmlStyleNum { get { return dataObject.xmlstylenum; } }
            [ElementField("itrevnum")]
            public long ITRevNum { get { return dataObject.itrevnum; } }
            [ElementField("institution")]
            public long Institution { get { return dataObject.institution; } }
            [ElementField("keytypenum")]
            public long KeytypeNum { get { return dataObject.keytypenum; } }
            [ElementField("keyvaluechar")]
            public string KeyValueChar { get { return dataObject.keyvaluechar; } }
            [ElementField("stylename")]
            public string StyleName { get { return dataObject.stylename; } }
            [ElementField("stylepath")]
            public string StylePath { get { return dataObject.stylepath; } }
            [ElementField("backupstylepath")]
            public string BackupStylePath { get { return dataObject.backupstylepath; } }
            [ElementField("printstylepath")]
            public string PrintStylePath { get { return dataObject.printstylepath; } }
            [ElementField("printbkstylepath")]
            public string PrintBkStylePath { get { return dataObject.printbkstylepath; } }
            [ElementField("flags")]
            public long Flags { get { return dataObject.flags; } }
        }
        #endregion
        #region Document Type Block Attributes

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class DoctypeXBlockAttr : DataObjectContainer<doctypexblockattr>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.BlockAttribute; } }
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("keytypenum")]
            public long KeytypeNum { get { return dataObject.keytypenum; } }
            [ElementField("blockname")]
            public string BlockName { get { return dataObject.blockname; } }
            [ElementField("attributename")]
            public string AttributeName { get { return dataObject.attributename; } }
        }
        #endregion
        #region Document Type Property Indexing

        [ElementClass(ElementSerialization.ExplicitFieldsOnly)]
        internal class ItemtypeXProp : DataObjectContainer<itemtypexprop>, IDocumentTypeExtension
        {
            public ExtensionType ExtensionType { get { return ExtensionType.PropertyIndexing; } }
            [ElementField("itemtypenum")]
            public long DocumentTypeID { get { return dataObject.itemtypenum; } }
            [ElementField("keytypenum")]
            public long KeytypeNum { get { return dataObject.keytypenum; } }
            [ElementField("propertyname")]
            public string PropertyName { get { return dataObject.propertyname; } }
            [ElementField("propertysetid")]
            public long PropertySetId { get { return dataObject.propertysetid; } }
            [ElementField("propertyid")]
            public long PropertyId { get { return dataObject.propertyid; } }
            [ElementField("flags")]
            public long Flags { get { return dataObject.flags; } }
        }
        #endregion
        #endregion
        #region Private Enums and Interfaces

        /// <summary>
        /// A basic interface implemented by the encompassing item table classes.
        /// </summary>
        internal interface IDocumentTypeExtension
        {
            /// <summary>
            /// This must return a single flag of ExtensionType. The loaded-kinds bitmask and the
            /// key's type code both depend on it.
            /// </summary>
            ExtensionType ExtensionType { get; }
            long DocumentTypeID { get; }
        }

        /// <summary>
        /// Each type of Document Extension stored in doctype_setting.
        /// </summary>
        [Flags]
        public enum ExtensionType : long
        {
            /// <summary>
            /// This is the starting value of _loadedExtensionTypes, meaning no kind has been loaded
            /// yet.
            /// </summary>
            None = 0,
            Keyset = 1,
            Revision = 2,
            Extended = 4,
            Overlay = 8,
            ElectronicForm = 16,
            DataMining = 32,
            StyleSheetDT = 64,
            StyleSheetKT = 128,
            BlockAttribute = 256,
            PropertyIndexing = 512,
            RevReport = 1024,
            UserExtension = 2048,
            KeySet = Keyset,
        }

        #endregion
    }
}

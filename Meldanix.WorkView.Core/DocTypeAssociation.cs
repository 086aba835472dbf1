/*
 * Represents a document type association stored in an rmdoctypeassociation row, and turns a
 * WorkView object's data into keyword values for forms or documents. CreateEformData and
 * CreateDocKeywordData each check the association type and then share one path: the association's
 * key map resolves the object into keyword values, and each non-empty value that uses the IS
 * operator becomes an EFormData entry named after its keyword type. CreateForm instead hands the
 * whole job to the legacy WorkView layer, which creates a Unity form or an eForm depending on the
 * template ID. Providers are reached through the data object helper at each use.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    public class DocTypeAssociation : BasicDataObjectContainer<rmdoctypeassociation>, IDocTypeAssociation, ISequencable
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        
        internal DocTypeAssociation(string dataSourceName, 
            rmdoctypeassociation dataObject, 
            IDataObjectHelper dataObjectHelper) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }

        public string DataSourceName { get; private set; }

        private IAttributeKeyTypeProvider AttributeKeyTypeProvider
        {
            get { return _dataObjectHelper.ProviderAccess.AttributeKeyTypeProvider; }
        }
        private IAttributeKeyTypeMapProvider AttributeKeyTypeMapProvider
        {
            get { return _dataObjectHelper.ProviderAccess.AttributeKeyTypeMapProvider; }
        }

        [DatabaseColumn("doctypeassocid")]
        public Int64 ID
        {
            get { return DataObject.doctypeassocid; }
        }

        [DatabaseColumn("rmobjectkey")]
        public Int64 KeyID
        {
            get { return DataObject.rmobjectkey; }
            set { DataObject.rmobjectkey = value; }
        }

        [DatabaseColumn("itemtypenum")]
        public Int64 DocTypeID
        {
            get { return DataObject.itemtypenum; }
            set { DataObject.itemtypenum = value; }
        }

        [DatabaseColumn("keysettablenum")]
        public Int64 KeywordRecordTypeID
        {
            get { return DataObject.keysettablenum; }
            set { DataObject.keysettablenum = value; }
        }

        [DatabaseColumn("keytypenum")]
        public Int64 KeyTypeNum
        {
            get { return DataObject.keytypenum; }
            set { DataObject.keytypenum = value; }
        }

        [DatabaseColumn("ufformnum")]
        public Int64 UnityFormTemplateId
        {
            get { return DataObject.ufformnum; }
            set { DataObject.ufformnum = value; }
        }

        public DocTypeAssociationFlags Flags
        {
            get { return (DocTypeAssociationFlags)DataObject.flags; }
            // Convert.ToInt64 stores the enum's numeric value; the getter casts it back without
            // checking it against the defined flags.
            set { DataObject.flags = Convert.ToInt64(value); }
        }

        [DatabaseColumn("sequenceid")]
        public Int64 SequenceID
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <summary>
        /// ISequencable view of SequenceID, so ordering through that interface uses the stored
        /// sequenceid.
        /// </summary>
        public Int64 Sequence
        {
            get { return SequenceID; }
        }

        [DatabaseColumn("keymapid")]
        public Int64 KeyMapID
        {
            get { return DataObject.keymapid; }
            set { DataObject.keymapid = value; }
        }

        [DatabaseColumn("associationtype")]
        public AssociationType Type
        {
            get { return (AssociationType)DataObject.associationtype; }
            set { DataObject.associationtype = Convert.ToInt64(value); }
        }

        public string Name
        {
            // Reads and writes differ: the setter writes rmname, but the getter returns the
            // localized name, which equals rmname only when no translation exists.
            get { return DisplayNameLocalized; }
            set { DataObject.rmname = value; }
        }

        public string DisplayNameLocalized
        {
            get
            {
                // The translation is looked up on each read by data source, association item type
                // and ID. With none, the raw rmname is returned.
                var localizedValue = _dataObjectHelper.LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.DocumentTypeAssociation, this.ID);
                return (localizedValue == null) ? DataObject.rmname : localizedValue.TranslatedValue;
            }            
        }

        public ICoreObjectList<EFormData> CreateEformData(ISession session, IObject wvObject)
        {
            // Only EForm and UnityForm associations pass; any other type throws before any logging
            // or provider call.
            if (Type != AssociationType.EForm && Type != AssociationType.UnityForm)
                throw new Exception("CreateEformData does not support any AssociationTypes except EForm or UnityForm.");
            return createEformDataList(session, wvObject);
        }

        /// <summary>
        /// Shared by CreateEformData and CreateDocKeywordData. The association type is checked by
        /// those callers, not here.
        /// </summary>
        private ICoreObjectList<EFormData> createEformDataList(ISession session, IObject wvObject)
        {
            var logger = _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.EForms);
            logger.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed,
                              () =>
                              string.Format("Creating eForm data from DTA {0} (#{1} - class #{2}, object #{3})", Name, ID,
                                            wvObject.ClassID, wvObject.ID));

            // Loads all key maps for the session's data source and picks the one whose ID is
            // KeyMapID.
            var attributeKeyTypeMap = this.AttributeKeyTypeMapProvider.GetAttributeKeyTypeMaps(session.DataSourceName).Find(KeyMapID);
            // Keyword types are loaded once, so each value below is matched by ID within this
            // list.
            var keywordTypes = new CoreObjectList<IKeywordType>(_dataObjectHelper.CoreProviderAccess.KeywordTypeProvider.GetKeywordTypes(session.DataSourceName));
            var eformDataList = new CoreObjectList<EFormData>();
            foreach (IKeyTypeMapValue keywordValue in attributeKeyTypeMap.ResolveObjectData(session, wvObject))
            {
                // Only values with text and the IS operator become form data. An empty value or
                // another operator is skipped silently, with no log entry.
                if (keywordValue.Value.Length > 0 && keywordValue.Operator == wvOperator.IS)
                {
                    // A mapped Document Date keyword aborts the whole build: the exception is
                    // logged and thrown, and entries already collected are discarded.
                    if (keywordValue.KeytypeNum == (long)DefaultKeywordTypes.DocumentDate)
                        throw logger.LogException(new Exception("Document Date keyword is not supported. "),
                                                  (long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed);
                    IKeywordType keywordType = keywordTypes.Find(keywordValue.KeytypeNum);
                    // An unknown keyword type ID also aborts the build rather than being skipped.
                    if (keywordType == null)
                        throw logger.LogException(
                            new Exception(string.Format("KeywordType (ID:{0}) could not be found.",
                                                        keywordValue.KeytypeNum)), (long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed);
                    
                    // Each entry carries the keyword type ID, its name and the raw value, in the
                    // order ResolveObjectData yields them.
                    eformDataList.Add(new EFormData(keywordValue.KeytypeNum, keywordType.Name, keywordValue.Value));
                    logger.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed,
                                      () =>
                                      string.Format("  Added eForm Data: KeyType {1} (#{0}), Value:  \"{2}\"",
                                                    keywordValue.KeytypeNum, keywordType.Name, keywordValue.Value));
                }
            }//foreach KeyTypeMapValue

            return eformDataList;
        }

        /// <summary>
        /// Returns the new document ID together with any error text. errors starts empty and is
        /// passed by ref, so the result holds whatever text the legacy call writes, or an empty
        /// string.
        /// </summary>
        public FormCreationResult CreateForm(ISession session, IObject wvObject)
        {
            // Same type gate as CreateEformData, including its message text.
            if (Type != AssociationType.EForm && Type != AssociationType.UnityForm)
                throw new Exception("CreateEformData does not support any AssociationTypes except EForm or UnityForm.");

            Int64 newDocumentId = 0L;
            var errors = string.Empty;
            // A positive template ID selects Unity form creation, while zero or a negative value
            // falls back to eForm creation. For example, template 12 goes to
            // DocTypeAssociation_CreateUnityForm.
            if (UnityFormTemplateId > 0L)
                 newDocumentId = _dataObjectHelper.LegacyWorkView.DocTypeAssociation_CreateUnityForm(this, session, wvObject, ref errors);
            else
                 newDocumentId = _dataObjectHelper.LegacyWorkView.DocTypeAssociation_CreateEForm(this, session, wvObject, ref errors);

            return new FormCreationResult() { DocumentId = newDocumentId, Error = errors };
        }

        public ICoreObjectList<EFormData> CreateDocKeywordData(ISession session, IObject wvObject)
        {
            // Only Class associations pass here, a different set from the form methods. The
            // keyword data is then built by the same shared routine.
            if (Type != AssociationType.Class)
                throw new Exception("CreateDocKeywordData does not support any AssociationTypes except Class.");
            return createEformDataList(session, wvObject);
        }
    }
}

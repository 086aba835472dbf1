/*
 * Wraps a pending form set record together with its packet record and chart record, and exposes
 * their columns as typed properties. Almost every method opens a new FormSetDataAccess for a data
 * source and hands the work to it, passing this object where the data access needs its property
 * values. CreateUnityFormDocument builds and saves one form document from a template, keyed by
 * this set's chart number, and returns the new document ID. The private helpers build chart-number
 * keyword records, and EmptyFormInput is a form input that supplies no values.
 */
using Schema = FenteLor;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms;
using Meldanix.Core.Healthcare;
using Meldanix.Core.UnityForms;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// See <see cref="CoreDataObjectContainerDataSourceBased{TDataObject}" />.
    /// </summary>
    public class FormSet : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<Schema.prfpendingset>
    {
        /// <summary>
        /// Creates empty records for all three backing fields so every property getter and setter
        /// has an object to read from and write to.
        /// </summary>
        public FormSet()
        {
            dataObject = new Schema.prfpendingset();
            _prfpacketDataObject = new Schema.prfpacket();
            _chart = new Schema.chart();
        }

        /// <summary>
        /// Constructor to instantiate the object and fill its Schema.Object
        /// </summary>
        /// <param name="dataObject">see Schema.prfpendingset</param>
        /// <param name="prfpacketSetDataObject"></param>
        /// <param name="chartDataObject"></param>
        public FormSet(Schema.prfpendingset dataObject, Schema.prfpacket prfpacketSetDataObject, Schema.chart chartDataObject)
        {
            this.dataObject = dataObject;
            _prfpacketDataObject = prfpacketSetDataObject;
            _chart = chartDataObject;
        }

        /// <summary>
        /// Packet record behind PacketID, PacketName and Enabled.
        /// </summary>
        private Schema.prfpacket _prfpacketDataObject;
        /// <summary>
        /// Chart record; only AdmitDate reads or writes it.
        /// </summary>
        private Schema.chart _chart;

        /// <summary>
        /// The chart number lives in the patientencounter column. CreateUnityFormDocument passes
        /// this value as the chart number keyword value.
        /// </summary>
        public string ChartIDNumber
        {
            get { return this.dataObject.patientencounter; }
            set { this.dataObject.patientencounter = value; }
        }

        public long ChartID
        {
            get { return this.dataObject.patientchtnum; }
            set { this.dataObject.patientchtnum = value; }
        }

        public long DepartmentID
        {
            get { return this.dataObject.dptnum; }
            set { this.dataObject.dptnum = value; }
        }

        /// <summary>
        /// Not backed by any record: an auto-property that stays null until a caller sets it.
        /// </summary>
        public IEnumerable<long> FormIDs { get; set; }

        public long ID
        {
            get { return this.dataObject.prfpendingsetnum; }
            set { this.dataObject.prfpendingsetnum = value; }
        }

        public long LocaleID
        {
            get { return this.dataObject.lcid; }
            set { this.dataObject.lcid = value; }
        }

        public string MasterPatientIndexNumber
        {
            get { return this.dataObject.prfmedrecnumber; }
            set { this.dataObject.prfmedrecnumber = value; }
        }

        public long PacketID
        {
            get { return this._prfpacketDataObject.prfpacketnum; }
            set { this._prfpacketDataObject.prfpacketnum = value; }
        }

        public string PacketName
        {
            get { return this._prfpacketDataObject.prfpacketname; }
        }

        /// <summary>
        /// True only when the disabled flag is exactly 0; any other value, such as 1, makes the
        /// packet count as disabled.
        /// </summary>
        public bool Enabled
        {
            get { return this._prfpacketDataObject.prfpacketisdisabled == 0; }
        }

        public DateTime PatientDateOfBirth
        {
            get { return this.dataObject.ptdob; }
            set { this.dataObject.ptdob = value; }
        }

        public string PatientName
        {
            get { return this.dataObject.patientname; }
            set { this.dataObject.patientname = value; }
        }

        /// <summary>
        /// Casts the stored long straight to the enum in both directions; a stored code the enum
        /// does not define is passed through without a check.
        /// </summary>
        public PrfPendingSetStatus Status
        {
            get { return (PrfPendingSetStatus) this.dataObject.status; }
            set { this.dataObject.status = (long) value; }
        }

        public PrfPendingSetApplication CreatedBy
        {
            get { return (PrfPendingSetApplication) this.dataObject.createdby; }
            set { this.dataObject.createdby = (long) value; }
        }

        public DateTime RequestDate
        {
            get { return this.dataObject.requestdate; }
            set { this.dataObject.requestdate = value; }
        }

        public DateTime AdmitDate
        {
            get { return this._chart.admitdate; }
            set { this._chart.admitdate = value; }
        }

        /// <summary>
        /// Static: the set is identified only by its ID, so no FormSet instance is needed.
        /// </summary>
        public static void CancelFormSet(string dataSourceName, long formSetID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.CancelFormSet(formSetID);
        }  

        /// <summary>
        /// Passes this instance so the data access can read its property values; returns whatever
        /// long the data access yields.
        /// </summary>
        public long CreateEmptyFormSet(Session session)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(session.DataSourceName);
            return formSetDataAccess.CreateEmptyFormSet(session, this);
        }

        public static void RemoveDocumentsFromFormSet(string dataSourceName, long formSetID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.RemoveDocumentsFromFormSet(formSetID);
        }

        public static void RemoveDocumentFromAllFormSets(string dataSourceName, long documentID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.RemoveDocumentFromAllFormSets(documentID);
        }

        public static void CompletePendingAndInProgressFormSetsForDocument(string dataSourceName, long documentID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.CompletePendingAndInProgressFormSetsForDocument(documentID);
        }

        public static FormSetList GetFormSetsByEncounter(string dataSourceName, string patientEncounter)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            return formSetDataAccess.GetPendingSetsForEncounter(patientEncounter);
        }

        public static FormSetList GetFormsSetsByEncounterWithAssigningAuthority(
            string dataSourceName,
            string patientEncounter,
            string assigningAuthority)
        {
            FormSetDataAccess accessObject = new FormSetDataAccess(dataSourceName);
            return accessObject.GetPendingSetsForEncounterWithAssigningAuthority(patientEncounter, assigningAuthority);
        }

        /// <summary>
        /// Returns the result of TrySetFormStatus, so the caller can tell whether the status was
        /// applied.
        /// </summary>
        public static bool SetFormStatus(string dataSourceName, long documentID,
            Common.Core.HealthcareFormManager.PrfPendingSetXItemStatus status)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            return formSetDataAccess.TrySetFormStatus(documentID, status);
        }

        /// <summary>
        /// Guards the numeric overload. A code outside PrfPendingSetXItemStatus is logged as an
        /// error and the method returns without throwing, leaving the form's status as it was.
        /// </summary>
        public static void SetFormStatus(string dataSourceName, long documentID, long status)
        {
            if (!Enum.IsDefined(typeof(Meldanix.Common.Core.HealthcareFormManager.PrfPendingSetXItemStatus), status))
            {
                string error = string.Format("Status code of ({0}) is not a valid form status. Status for form {1} is unchanged.", status, documentID);
                ErrorViewerWriter.Write(0, error, Microsoft.Extensions.Logging.LogLevel.Error);
                return;
            }
            // Converts the checked code and calls the typed overload; its bool result is dropped,
            // so this overload never reports whether the update took effect.
            SetFormStatus(dataSourceName, documentID, Meldanix.Enum<Meldanix.Common.Core.HealthcareFormManager.PrfPendingSetXItemStatus>.Parse(status));
        }

        public static void AddUnityFormToFormSet(string dataSourceName, long documentID, long packetID, FormSet formSet, long FormID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.AddUnityFormToFormSet(documentID, packetID, formSet, FormID);
        }

        /// <summary>
        /// The result of TrySetFormSetFormsStatus is dropped, so the caller is not told whether the
        /// forms of set pendingSetNum were updated.
        /// </summary>
        public static void SetFormSetFormsStatus(string dataSourceName, long pendingSetNum,
            Common.Core.HealthcareFormManager.PrfPendingSetXItemStatus status)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            formSetDataAccess.TrySetFormSetFormsStatus(pendingSetNum, status);
        }

        /// <summary>
        /// Counts a set as active when it is pending or in progress, as the data-access method name
        /// states.
        /// </summary>
        public static bool DocumentExistsWithinActiveFormSet(string dataSourceName, long documentID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(dataSourceName);
            return formSetDataAccess.DocumentExistsWithinPendingOrInProgressFormSet(documentID);
        }

        /// <summary>
        /// Puts the last name first, for example ("First", "Last") gives "Last, First". Null
        /// arguments format as empty text.
        /// </summary>
        internal static string FormatPatientName(string firstName, string lastName)
        {
            return String.Format("{0}, {1}", lastName, firstName);
        }

        public static FormSetList GetPendingAndInProgressFormSetsForPatient(string dataSourceName,
            string masterPatientIndexNumber)
        {
            return new FormSetDataAccess(dataSourceName).GetPendingAndInProgressFormSetsForPatient(
                masterPatientIndexNumber);
        }

        /// <summary>
        /// The session supplies only its data source name here.
        /// </summary>
        public long GetUfformnumFromDocumentID(Session session, long documentID)
        {
            FormSetDataAccess formSetDataAccess = new FormSetDataAccess(session.DataSourceName);
            return formSetDataAccess.GetUfformnumFromDocumentID(documentID);
        }

        public static FormSetList GetPendingAndInProgressFormSetsForChart(string dataSourceName,
            string masterPatientIndexNumber, string chartIDNumber)
        {
            return new FormSetDataAccess(dataSourceName).GetPendingAndInProgressFormSetsForChart(
                masterPatientIndexNumber, chartIDNumber);
        }

        public static void AddDocumentToFormSet(string dataSourceName, long documentID, long packetID, FormSet formSet)
        {
            new FormSetDataAccess(dataSourceName).AddDocumentToFormSet(documentID, packetID, formSet);
        }

        public long CreateFormSet(Session session)
        {
            return new FormSetDataAccess(session.DataSourceName).CreateFormSet(session, this);
        }

        /// <summary>
        /// Builds one form document for template formID: load the template, find its document type,
        /// build chart-number keyword records, save a new form instance, then return the stored
        /// document's ID. Both failure paths log an error and throw UnityFormDataException with the
        /// template and packet IDs.
        /// </summary>
        internal long CreateUnityFormDocument(Session session, long formID)
        {
            var formRepository = new Meldanix.Core.Forms.FormTemplateRepository(session);

            var template = formRepository.GetFormTemplateByID(formID);

            // A missing template is fatal; the message carries formID and PacketID for tracing.
            if (template == null)
            {
                string error = String.Format("Failed to create unity form for template id ({0}), packet id ({1}).", formID, this.PacketID);
                ErrorViewerWriter.Write(0, error, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new Forms.UnityFormDataException(error);
            }

            // The template's object type ID identifies the document type the new document is
            // stored under.
            var docType = DocumentType.FromID(session.DataSourceName, template.ObjectTypeID);

            // Looks up which keyword type the chart number metadata is mapped to.
            var keysetValidationIDs = ChartMetaData.GetChartMetaData(session.DataSourceName, Common.Core.Healthcare.ChartMetaDataType.ChartNumber).KeywordTypeID;

            // Asks the document type for its keyword records, filled in for that keyword type with
            // this set's ChartIDNumber.
            var keywordRecordTypeList = docType.GetKeywordRecordList(session, KeywordType.FromID(session.DataSourceName, keysetValidationIDs), ChartIDNumber);

            var storageProperties = new DocumentStorageProperties();
            // Casting UInt32.MaxValue sets every bit, so every flag StorageOptions defines is
            // turned on.
            storageProperties.StorageOptions = (StorageOptions)UInt32.MaxValue;
            storageProperties.KeywordProperties.ExpandKeywordSets = true;

            var generateDataFromFormValues = true;
            var dataAdapter = new Forms.UnityFormDocumentDataAdapter(session, template, keywordRecordTypeList, storageProperties, generateDataFromFormValues);

            Common.Forms.Services.StoreFormResult storeFormResult;

            // The form instance is disposed as soon as Save returns, so only storeFormResult is
            // used after this block.
            using (var unityForm = FormInstance.CreateInstance(template, dataAdapter))
            {
                storeFormResult =
                    unityForm.Save(false, dataAdapter,
                        new Meldanix.Core.Forms.FormTemplateRepository(session) as IUnityFormRepository,
                        null);
            }

            // A failed save logs the storage errors and throws; no document ID is returned in that
            // case.
            if (!storeFormResult.Success)
            {
                string error = String.Format("Storage error(s) for unity form template id ({0}), packet id ({1}): {2}.", template.ID, this.PacketID, storeFormResult.GetStorageErrors);
                ErrorViewerWriter.Write(0, error, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new Forms.UnityFormDataException(error);
            }

            return storeFormResult.NewDocumentID;
        }

        /// <summary>
        /// Gets a KeywordRecordList with chart ID Number mapped KeywordRecords that can be used to create a document for this FormSet.
        /// </summary>
        private Common.Core.Keywords.KeywordRecordList getChartIDNumberKeywordRecordList(Session session,
            DocumentType documentType, string chartIDNumber)
        {
            var keywordRecordList = new Meldanix.Common.Core.Keywords.KeywordRecordList();

            // Metadata entries are found by the ChartNumber enum value cast to long, and the
            // mapped keyword type ID is read from the match.
            long chartIDNumberKeywordTypeID =
                ChartMetaData.GetChartMetaData(session.DataSourceName).Find((long) Meldanix.Common.Core.Healthcare.ChartMetaDataType.ChartNumber).KeywordTypeID;

            KeywordType chartIDNumberKeywordType = documentType.KeywordTypes.Find(chartIDNumberKeywordTypeID);

            // The document type must be configured with the chart-number keyword type; otherwise
            // the error is logged and an InvalidOperationException is thrown before any record is
            // built.
            if (chartIDNumberKeywordType == null)
            {
                string error =
                    string.Format("ChartIDNumber is not a configured keyword type for document type: {0} ({1}).", documentType.Name, documentType.ID);
                ErrorViewerWriter.Write(0, error, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new InvalidOperationException(error);
            }

            // One keyword object is built and shared by every record added below.
            Meldanix.Common.Core.Keywords.Keyword chartIDNumberKeyword = createChartIDNumberKeyword(session, chartIDNumberKeywordType, chartIDNumber);

            foreach (Meldanix.Common.Core.Keywords.KeywordRecordType kwrt in documentType.KeywordRecordTypes)
            {
                // A record is created for every record type, but only those that hold the
                // chart-number keyword type reach the list.
                Meldanix.Common.Core.Keywords.KeywordRecord kwr = kwrt.CreateKeywordRecord(session);
                if (kwrt.KeywordTypes.Contains(chartIDNumberKeyword.KeywordType))
                {
                    if (kwrt.Type == Meldanix.Keywords.KeywordStorageType.MultiValue)
                    {
                        // Null keywords are not allowed on multivalue keywordRecordTypes.
                        // Add the ChartIDNumber keyword to the management keywordrecordtype only
                        kwr.AddKeyword(chartIDNumberKeyword);
                        keywordRecordList.Add(kwr);
                    }
                    else if (kwrt.Type == Meldanix.Keywords.KeywordStorageType.SingleValue ||
                             kwrt.Type == Meldanix.Keywords.KeywordStorageType.Tracked)
                    {
                        // Single-value and tracked records hold one keyword per type, so the value
                        // is set rather than appended.
                        kwr.SetKeyword(chartIDNumberKeyword);
                        keywordRecordList.Add(kwr);
                    }
                }
            }

            return keywordRecordList;
        }

        /// <summary>
        /// Creates a keyword of the chart-number keyword type and converts the chart number to suit
        /// its data type.
        /// </summary>
        private Meldanix.Common.Core.Keywords.Keyword createChartIDNumberKeyword(Session session,
            KeywordType chartIDNumberKeywordType, string chartIDNumber)
        {
            var kw = KeywordType.CreateKeyword(session, chartIDNumberKeywordType);

            switch (chartIDNumberKeywordType.DataType)
            {
                case KeywordDataType.LargeNumber:
                    try
                    {
                        // Parsing uses the current culture, so "12345" becomes 12345 while group
                        // and decimal separators depend on the server's locale. Text such as "A12"
                        // fails, and the parse exception is replaced by an ApplicationException
                        // naming the chart number.
                        var decValue = decimal.Parse(chartIDNumber, CultureInfo.CurrentCulture);
                        kw.SetValue(decValue);
                    }
                    catch (Exception)
                    {
                        throw new ApplicationException(
                            string.Format("Failed to parse Chart Number {0} to a numeric keyword type. The ChartNumber mapped KeywordType is configured as a large numeric data type.", chartIDNumber));
                    }
                    break;
                // Every text-like type listed here, Date included, receives the chart number
                // unchanged as a string.
                case KeywordDataType.Alphanumeric:
                case KeywordDataType.AlphanumericYesNo:
                case KeywordDataType.BlobMemo:
                case KeywordDataType.Date:
                case KeywordDataType.LongMemo:
                    kw.SetValue(chartIDNumber);
                    break;
                // Any other data type is rejected with the keyword type ID in the message.
                default:
                    throw new ApplicationException(
                        string.Format("ChartNumber mapped KeywordType ({0}) is an unsupported data type", chartIDNumberKeywordType.ID));
            }

            return kw;
        }

        /// <summary>
        /// A form input that supplies nothing: no keyword values, no attachments and no language
        /// code. Every Try method reports success with a null or zero result, so a caller sees an
        /// empty answer rather than a failed lookup.
        /// </summary>
        private sealed class EmptyFormInput : UnityFormInput
        {
            public override IEnumerable<KeywordValue> GetKeywordValues()
            {
                return Enumerable.Empty<KeywordValue>();
            }

            public override IEnumerable<Common.Core.UnityForms.Attachments.AttachedFile> GetAttachments(
               AttachmentFormField attachmentField)
            {
                return Enumerable.Empty<Common.Core.UnityForms.Attachments.AttachedFile>();
            }

            /// <summary>
            /// Reports success with a zero key and a null list rather than an empty one, so callers
            /// must handle null items.
            /// </summary>
            public override bool TryGetRepeaterValues(RepeaterFormField repeater, out long repeaterItemKey,
                out List<RepeaterItem> items)
            {
                repeaterItemKey = 0L;
                items = null;
                return true;
            }

            public override bool TryGetSignatureValue(SignatureFormField signature, out SignatureValue value)
            {
                value = null;
                return true;
            }

            public override bool TryGetValue(FormField field, out FieldValue value)
            {
                value = null;
                return true;
            }

            public override bool TryGetNestedTableInstance(NestedTableFormField nestedTableField,
                out NestedTableInstance instance)
            {
                instance = null;
                return true;
            }

            public override string GetLanguageCode()
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Typed list of FormSet objects returned by the query methods; it adds no members of its own.
    /// </summary>
    public class FormSetList : Meldanix.Data.Legacy.DataObjectList<FormSet>
    {
    }
}

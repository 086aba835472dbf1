using Meldanix;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Healthcare.Gender;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Keywords;
using Meldanix.Common;
using FenteLor;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents an instance of ChartMetaData
    /// </summary>
    /// <remarks>
    /// <para>ChartMetaData may be mapped to a specific ChartMetaDataType.</para>
    /// <para>The ChartMetaData1 table for version 8.1 does not have a primary key.
    /// GetChartFieldsMetaDataByID must be used instead of Retrieve since
    /// the default implementation of the ChartMetaData1 DataAccess (Retrieve)
    /// method will expect there to be a unique row with an id field.
    /// </para>
    /// For version 9, a row for each ChartMetaDataType must exist and the field
    /// KeyTypeNum should be updated as needed using dbexplore.
    /// </remarks>
    public class ChartMetaData : CoreDataObjectContainerDataSourceBased<chartmetadata>, IDataIndexedById, ICoreObjectIndexedById, IChartMetaData
    {
        private readonly System.Lazy<ChartMetaDataExtension> _metaDataExtension;

        /// <summary>
        /// Default Constructor.  Generally, GetChartMetaData or GetChartMetaDataByID should
        /// be used instead of explicitly creating a ChartMetaData object.
        /// </summary>
        public ChartMetaData()
        {
            // The extension is resolved on first use rather than at construction, because
            // DataSourceName and the underlying row are not available until the container has been
            // populated.
            _metaDataExtension = new System.Lazy<ChartMetaDataExtension>(() => this.GetMetaDataExtension());
        }

        #region Properties

        /// <summary>
        /// Gets the Field's name for display purposes.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string DisplayName => dataObject.displayname;

        /// <summary>
        /// Gets the field id.
        /// </summary>
        /// <value>The field id.</value>
        public virtual long FieldID => dataObject.fieldnum;

        /// <summary>
        /// Gets the ChartMetaData flags.
        /// </summary>
        /// <remarks>
        /// This property did not used to be readonly.  It was made readonly merge 6.0 into
        /// 6.6 to remove an unnecessary property around and because we had previously used 
        /// bit six without setting this this value.  MedicalRecordQueryResult must use this 
        /// property for any custom code since the previous version has not been public since 
        /// version 6.0.  Once the possibility for custom MedicalRecordQueryResult-derrived 
        /// classes has been removed we should remove this property.
        /// </remarks>
        /// <value>The flags.</value>
        protected virtual Int64 Flags => dataObject.flags;

        /// <summary>
        /// Gets the keyword type id that the Chart Meta Data represents.
        /// </summary>
        /// <value>The keyword type id.</value>
        public virtual Int64 KeywordTypeID => dataObject.keytypenum;

        /// <summary>
        /// Gets the assigning authority keyword type identifier that the Chart Meta Data represents.
        /// </summary>
        /// <value>The assigning authority keyword type identifier.</value>
        public Int64 AssigningAuthorityKeywordTypeID => this.MetaDataExtension.AssigningAuthorityKeywordTypeID;

        /// <summary>
        /// Gets a value indicating whether this metadata is mapped to a keyword type.
        /// </summary>
        /// <value>
        /// <c>true</c> if this metadata is mapped to a keyword type; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsMappedToKeywordType => KeywordTypeID != 0;

        /// <summary>
        /// Gets a value indicating whether creates document confidentiality code.
        /// </summary>
        /// <value>
        /// <c>true</c> if [creates document confidentiality code]; otherwise, <c>false</c>.
        /// </value>
        public bool CreatesDocumentConfidentialityCode => FlagUtility.IsFlagSet(dataObject.flags, MetaDataFlagTypes.CreatesDocumentConfidentialityCode);

        /// <summary>
        /// Returns true if this ChartMetaData is an IChart ChartMetaDataType.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is chart meta data type; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// If ChartDefinedFields get refactored into different types of ChartMetaDataType, the CT can be removed.
        /// Changes to this property will likely need to be made in tandem with the class variable <see cref="_medicalRecordColumnMap"/>
        /// </remarks>
        public Boolean IsChartMetaDataType
        {
            get
            {
                // This lists the types that map to a chart column. Keep it in step with
                // QueryColumn and with _medicalRecordColumnMap.
                switch (this.Type)
                {
                    case ChartMetaDataType.MasterPatientIndexNumber:
                    case ChartMetaDataType.PatientFirstName:
                    case ChartMetaDataType.PatientLastName:
                    case ChartMetaDataType.PatientDOB:
                    case ChartMetaDataType.PatientSSN:
                    case ChartMetaDataType.PatientSex:
                    case ChartMetaDataType.MedicalRecordNumber:
                    case ChartMetaDataType.FacilityNumber:
                    case ChartMetaDataType.HL7SourceID:
                    case ChartMetaDataType.ChartIDNumber:
                    case ChartMetaDataType.ChartTitle:
                    case ChartMetaDataType.DepartmentNumber:
                    case ChartMetaDataType.DefaultUnitNumber:
                    case ChartMetaDataType.NursingStationNumber:
                    case ChartMetaDataType.Bed:
                    case ChartMetaDataType.PatientDischargeStatus:
                    case ChartMetaDataType.AdmitTypeNumber:
                    case ChartMetaDataType.DaysToDelay:
                    case ChartMetaDataType.AdmitDate:
                    case ChartMetaDataType.DischargeDate:
                    case ChartMetaDataType.AdmittingPhysicianNumber:
                    case ChartMetaDataType.AttendingPhysicianNumber:
                    case ChartMetaDataType.ChartStatus:
                    case ChartMetaDataType.AnalysisRequired:
                    case ChartMetaDataType.PrimaryDiagnosis:
                    case ChartMetaDataType.LengthOfStay:
                    case ChartMetaDataType.ChartLockUserNumber:
                    case ChartMetaDataType.AvailableToMedicalRecordsDate:
                    case ChartMetaDataType.VIPFlag:
                    case ChartMetaDataType.PrimaryCarePhysicianNumber:
                    case ChartMetaDataType.ConsultingPhysicianNumber:
                    case ChartMetaDataType.AlternateMRN:
                    case ChartMetaDataType.EncounterType:
                    case ChartMetaDataType.PatientClass:
                    case ChartMetaDataType.PatientType:
                    case ChartMetaDataType.EncounterComment:
                    case ChartMetaDataType.PatientMiddleName:
                    case ChartMetaDataType.Disposition:
                    case ChartMetaDataType.TotalCharges:
                    case ChartMetaDataType.Financialclass:
                    case ChartMetaDataType.Admitsource:
                    case ChartMetaDataType.ReferringPhysicianNumber:
                    case ChartMetaDataType.MedServiceNumber:
                    case ChartMetaDataType.Room:
                    case ChartMetaDataType.MedicalPayorNumber:
                    case ChartMetaDataType.DiagnosisCode:
                    case ChartMetaDataType.HL7Root:
                        return true;
                    default:
                        return false;

                }
            }
        }

        /// <summary>
        /// Returns true if this ChartMetaData is an IMedicalRecord ChartMetaDataType.
        /// </summary>
        /// <remarks>
        /// When adding additional chart meta data types to the IMedicalRecord interface, remember to update this property.
        /// Changes to this property will likely need to be made in tandem with the class variable <see cref="_medicalRecordColumnMap"/>
        /// </remarks>
        /// <value>
        /// <c>true</c> if this instance is a medical record chart meta data type; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsMedicalRecordDataType => _medicalRecordColumnMap.ContainsKey(this.Type);

        /// <summary>
        /// Returns true if this ChartMetaData is an On Chart Extension (OCE) ChartMetaDataType.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is an on chart extension chart meta data type; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnChartExtension
        {
            get
            {
                // This is the subset of chart fields that are stored as on chart extensions.
                switch (this.Type)
                {
                    case ChartMetaDataType.PrimaryCarePhysicianNumber:
                    case ChartMetaDataType.MedServiceNumber:
                    case ChartMetaDataType.Disposition:
                    case ChartMetaDataType.TotalCharges:
                    case ChartMetaDataType.Financialclass:
                    case ChartMetaDataType.Admitsource:
                    case ChartMetaDataType.MedicalPayorNumber:
                    case ChartMetaDataType.ReferringPhysicianNumber:
                    case ChartMetaDataType.Room:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets the column name of the database column to query. 
        /// </summary>
        /// <remarks>Returns the empty string if not defined.</remarks>
        /// <value>The column to query.</value>
        public String MedicalRecordQueryColumn
        {
            get
            {
                // This returns an empty string rather than null for types that are not
                // medical-record types, unlike QueryColumn.
                if (_medicalRecordColumnMap.TryGetValue(this.Type, out var column))
                {
                    return column;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Indicates whether or not a field should be padded during a chart search
        /// </summary>
        /// <value><c>true</c> if this instance is padded search field; otherwise, <c>false</c>.</value>
        public Boolean IsPaddedSearchField => (this.Flags & Convert.ToInt32(MetaDataFlagTypes.SearchPadding)) != 0;

        /// <summary>
        /// Indicates whether or not a field is considered a reliable field in the presence of other eligible fields
        /// </summary>
        /// <value><c>true</c> if this instance is a required keyword; otherwise, <c>false</c>.</value>
        public Boolean IsKeywordTypeRequired => (this.Flags & Convert.ToInt32(MetaDataFlagTypes.RequiredKeyType)) != 0;

        /// <summary>
        /// Gets the type of the meta data.
        /// </summary>
        /// <value>The type.</value>
        public ChartMetaDataType Type => (ChartMetaDataType)dataObject.fieldnum;

        /// <summary>
        /// Gets the column to query.
        /// </summary>
        /// <remarks>Returns null if not defined.</remarks>
        /// <value>The column to query.</value>
        public string QueryColumn => Type switch
        {
            ChartMetaDataType.MasterPatientIndexNumber => chart.Columns.MPINUMBER,
            ChartMetaDataType.PatientFirstName => chart.Columns.PTFIRSTNAME,
            ChartMetaDataType.PatientLastName => chart.Columns.PTLASTNAME,
            ChartMetaDataType.PatientDOB => chart.Columns.PTDOB,
            ChartMetaDataType.PatientSSN => chart.Columns.PTSSN,
            ChartMetaDataType.PatientSex => chart.Columns.PTSEX,
            ChartMetaDataType.MedicalRecordNumber => chart.Columns.MEDRECNUMBER,
            ChartMetaDataType.FacilityNumber => chart.Columns.FACILITYNUM,
            ChartMetaDataType.HL7SourceID => medrec.ColumnNames.HL7SOURCE,
            ChartMetaDataType.ChartIDNumber => chart.Columns.CHTIDNUMBER,
            ChartMetaDataType.ChartTitle => chart.Columns.CHTTITLE,
            ChartMetaDataType.DepartmentNumber => chart.Columns.DPTNUM,
            ChartMetaDataType.DefaultUnitNumber => chart.Columns.DEFUNITNUM,
            ChartMetaDataType.NursingStationNumber => chart.Columns.NURSESTATIONNUM,
            ChartMetaDataType.Bed => chart.Columns.BED,
            ChartMetaDataType.PatientDischargeStatus => chart.Columns.PTDISCHARGESTAT,
            ChartMetaDataType.AdmitTypeNumber => chart.Columns.ADMITTYPENUM,
            ChartMetaDataType.DaysToDelay => chart.Columns.DAYSTODELAY,
            ChartMetaDataType.AdmitDate => chart.Columns.ADMITDATE,
            ChartMetaDataType.DischargeDate => chart.Columns.DISCHARGEDATE,
            ChartMetaDataType.AdmittingPhysicianNumber => chart.Columns.ADMITPHYSNUM,
            ChartMetaDataType.AttendingPhysicianNumber => chart.Columns.ATTENDPHYSNUM,
            ChartMetaDataType.ChartStatus => chart.Columns.CHTSTATUS,
            ChartMetaDataType.AnalysisRequired => chart.Columns.CHTANALYSISREQ,
            ChartMetaDataType.PrimaryDiagnosis => chart.Columns.PRIMARYDIAGNOSIS,
            ChartMetaDataType.LengthOfStay => chart.Columns.LENGTHOFSTAY,
            ChartMetaDataType.ChartLockUserNumber => chart.Columns.CHTLOCKUSERNUM,
            ChartMetaDataType.AvailableToMedicalRecordsDate => chart.Columns.AVAILABLEMRDATE,
            ChartMetaDataType.VIPFlag => chart.Columns.VIPFLAG,
            ChartMetaDataType.PrimaryCarePhysicianNumber => chtextension.ColumnNames.PRIMCAREPHYSNUM,
            ChartMetaDataType.AlternateMRN => chart.Columns.ALTMEDRECNUMBER,
            ChartMetaDataType.EncounterType => chart.Columns.ENCOUNTERTYPE,
            ChartMetaDataType.PatientClass => chart.Columns.PATIENTCLASS,
            ChartMetaDataType.PatientType => chart.Columns.PATIENTTYPE,
            ChartMetaDataType.EncounterComment => chart.Columns.ENCOUNTERCOMMENT,
            ChartMetaDataType.PatientMiddleName => chart.Columns.PTMIDDLENAME,
            ChartMetaDataType.Room => chtextension.ColumnNames.PTROOM,
            ChartMetaDataType.Disposition => chtextension.ColumnNames.CHTDISPOSITION,
            ChartMetaDataType.TotalCharges => chtextension.ColumnNames.TOTALCHARGES,
            ChartMetaDataType.Financialclass => chtextension.ColumnNames.FINANCIALCLASS,
            ChartMetaDataType.Admitsource => chtextension.ColumnNames.ADMITSRC,
            ChartMetaDataType.ReferringPhysicianNumber => chtextension.ColumnNames.REFERPHYSNUM,
            ChartMetaDataType.MedServiceNumber => chtextension.ColumnNames.MEDSERVICENUM,
            ChartMetaDataType.ConsultingPhysicianNumber => consltphysacc.ColumnNames.CONSULTPHYSNUM,
            ChartMetaDataType.MedicalPayorNumber => chtextension.ColumnNames.MEDPAYORNUM,
            ChartMetaDataType.HL7Root => chart.Columns.HL7ROOT,
            ChartMetaDataType.DiagnosisCode => diagnosis.ColumnNames.DIAGCODE,
            _ => null,
        };

        /// <summary>
        /// Gets the assigning authority column to use for the query column.
        /// </summary>
        /// <value>
        /// The assigning authority query column.
        /// </value>
        public string AssigningAuthorityQueryColumn => this.Type switch
        {
            ChartMetaDataType.MasterPatientIndexNumber => chart.Columns.HL7ROOT,
            ChartMetaDataType.MedicalRecordNumber => chart.Columns.HL7ROOT,
            ChartMetaDataType.ChartIDNumber => chart.Columns.HL7ROOT,
            _ => null,
        };

        private ChartMetaDataExtension MetaDataExtension => this._metaDataExtension.Value;

        /// <summary>
        /// These are the identifier types whose value can be qualified by an issuing authority.
        /// IsValidID rejects every other type.
        /// </summary>
        private Boolean CanUseAssigningAuthority => Type switch
        {
            ChartMetaDataType.MasterPatientIndexNumber or 
            ChartMetaDataType.MedicalRecordNumber or 
            ChartMetaDataType.ChartIDNumber or 
            ChartMetaDataType.AccessionNumber or
            ChartMetaDataType.PlacerOrderNumber or
            ChartMetaDataType.FillerOrderNumber => true,
            _ => false,
        };

        /// <summary>
        /// Gets a value indicating whether or not this chart meta data uses an assigning authority.
        /// </summary>
        public Boolean UsesAssigningAuthority => MetaDataExtension.UsesAssigningAuthority;

        /// <summary>
        /// Gets a value indicating whether or not this chart meta data's validation has passed.
        /// </summary>
        public Boolean ValidationHasPassed => MetaDataExtension.ValidationHasPassed;

        /// <summary>
        /// Gets the assigning authority default value. Will be null if no default is set.
        /// </summary>
        internal string AssigningAuthorityDefaultValue => MetaDataExtension.AssigningAuthorityDefaultValue;

        internal bool ProcessFieldInitialization => MetaDataExtension.ProcessFieldInitialization;

        #endregion

        #region Static Methods

        internal static void AddKeyword(DocumentQuery query, KeywordType keywordType, object value)
        {
            AddKeyword(query, keywordType, value, KeywordOperator.None, KeywordRelation.AND);
        }

        /// <summary>
        /// Either bound may be null, which leaves that side open. The start is inclusive and the
        /// end exclusive, for example [Jan 1, Feb 1).
        /// </summary>
        internal static void AddKeywordRange(DocumentQuery query, KeywordType keywordType, object start, object end)
        {
            if (start != null)
            {
                // GreaterThanOrEqual makes the start inclusive.
                AddKeyword(query, keywordType, start, KeywordOperator.GreaterThanOrEqual, KeywordRelation.AND);
            }
            if (end != null)
            {
                // LessThan makes the end exclusive, so consecutive ranges do not overlap.
                AddKeyword(query, keywordType, end, KeywordOperator.LessThan, KeywordRelation.AND);
            }
        }

        /// <summary>
        /// Conversion errors and unsupported data types are written to the error viewer and
        /// swallowed. The keyword is then silently left out of the query and the query still runs.
        /// </summary>
        private static void AddKeyword(DocumentQuery query, KeywordType keywordType, object value, KeywordOperator op, KeywordRelation relation)
        {
            try
            {
                switch (keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.FormattedNumeric:
                    case KeywordDataType.SingleLineMemo:
                    case KeywordDataType.MultiLineMemo:
                        query.AddKeyword(keywordType.ID, Convert.ToString(value), op, relation);
                        break;

                    case KeywordDataType.Currency:
                    case KeywordDataType.Float:
                    case KeywordDataType.Numeric:
                        query.AddKeyword(keywordType.ID, Convert.ToDecimal(value), op, relation);
                        break;

                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        query.AddKeyword(keywordType.ID, Convert.ToDateTime(value), op, relation);
                        break;

                    case KeywordDataType.Double:
                        query.AddKeyword(keywordType.ID, Convert.ToDouble(value), op, relation);
                        break;

                    case KeywordDataType.Integer:
                        query.AddKeyword(keywordType.ID, Convert.ToInt64(value), op, relation);
                        break;

                    default:
                        throw new InvalidKeywordException(keywordType.Name, Convert.ToString(value));
                }

            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception, true);
            }
        }

        /// <summary>
        /// Gets a collection of all Chart Metadata fields sorted by Field number
        /// </summary>
        /// <param name="datasource">the datasource</param>
        /// <returns>Collection of ChartMetaData objects</returns>
        public static ChartMetaDataList GetChartMetaData(string datasource)
        {
            var provider = ChartMetaData.GetCacheProvider(datasource);
            return provider.AllChartMetaData;
        }

        /// <summary>
        /// Gets the Chart Metadata field of the given type, or null when there is none.
        /// </summary>
        public static ChartMetaData GetChartMetaData(string datasource, ChartMetaDataType type)
        {
            return GetChartMetaData(datasource).Find((long)type);
        }

        /// <summary>
        /// Gets the document confidentiality code field mapped keyword types.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        internal static KeywordTypeList GetDocumentConfidentialityCodeFieldMappedKeywordTypes(String dataSourceName)
        {
            var foundKeywordTypes = new KeywordTypeList();
            var allChartMetaDatas = ChartMetaData.GetChartMetaData(dataSourceName);

            // Only fields with a positive keyword type count. The ContainsID check below stops a
            // keyword type from being added twice when several fields map to it.
            var chartMetaDatas = allChartMetaDatas.Where(chartMetaData => chartMetaData.CreatesDocumentConfidentialityCode &&
                                                                      chartMetaData.KeywordTypeID > 0);

            foreach (var chartMetaData in chartMetaDatas)
            {
                if (!foundKeywordTypes.ContainsID(chartMetaData.KeywordTypeID)) { foundKeywordTypes.Add(KeywordType.FromID(dataSourceName, chartMetaData.KeywordTypeID)); }
            }

            return foundKeywordTypes;
        }

        /// <summary>
        /// Gets all searchable Chart Metadata fields for a context.
        /// </summary>
        /// <param name="datasource">the datasource</param>
        /// <param name="contextType">Type of the chart meta data display context, </param>
        /// <returns>Collection of ChartMetaData objects</returns>
        public static ChartMetaDataList GetSearchableChartMetaData(string datasource, UIContextType contextType)
        {
            // The cache key is per context, so each UIContextType keeps its own search field list
            // within the shared cache set.
            var key = "MRMSearchableMetaDataFields_" + contextType.ToString();

            ChartMetaDataList ChartSearchFieldsFunc(string ds)
            {
                return ChartSearchField.GetSearchFieldList(datasource, contextType).AsChartMetaData(datasource);
            }

            return CoreUtility.GetDatasourceCollection(datasource,
                                                       ChartSearchFieldsFunc,
                                                       CacheKey.AllChartSearchFieldSets,
                                                       key);
        }

        /// <summary>
        /// Gets a list of all Keywords for a DocumentType
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="chart">Chart</param>
        /// <param name="docTypeID">DocumentTypeID</param>
        /// <returns>Collection of Keywords</returns>
        public static KeywordList GetKeywordsForDocumentType(Session session, Chart chart, Int64 docTypeID)
        {
            var keywordList = new KeywordList();
            var allChartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName);
            var docType = DocumentType.FromID(session.DataSourceName, docTypeID);

            foreach (var keywordType in docType.KeywordTypes)
            {
                var chartMetaData = allChartMetaData.GetMetaDataForKeywordType(keywordType.ID);
                var value = string.Empty;
                Keyword keyword = null;

                // If the keyword has a normal chart metadata mapping, use that value
                if (chartMetaData != null)
                {
                    // The raw chart column value is converted into keyword form, and empty results
                    // are skipped.
                    value = chartMetaData.GetChartMetadataKeywordValue(session, chart.GetColumnValue(chartMetaData.QueryColumn));
                    if (StringUtils.IsNotNullOrEmpty(value)) { keyword = chartMetaData.CreateKeyword(session, value); }
                }
                // If the keyword has an assigning authortiy chart meta data mapping, use that value
                else
                {
                    // This is the fallback for keyword types mapped as the assigning authority of
                    // MRN, MPI or chart ID. It applies only when the extension flag is set.
                    chartMetaData = allChartMetaData.GetAssigningAuthorityMetaDataForKeywordType(keywordType.ID);
                    if (chartMetaData != null && chartMetaData.UsesAssigningAuthority)
                    {
                        if (chartMetaData.Type == ChartMetaDataType.MedicalRecordNumber)
                        {
                            value = chart.MedicalRecord.AssigningAuthorityCode;
                        }
                        else if (chartMetaData.Type == ChartMetaDataType.MasterPatientIndexNumber)
                        {
                            value = MasterPatientIndex.FromID(session, chart.MPIID).MasterPatientIndexAssigningAuthority;
                        }
                        else if (chartMetaData.Type == ChartMetaDataType.ChartIDNumber)
                        {
                            value = chart.ChartAssigningAuthority;
                        }

                        if (StringUtils.IsNotNullOrEmpty(value)) { keyword = chartMetaData.CreateAssigningAuthorityKeyword(session, value, FailureOptions.None); }
                    }
                }

                // Once a keyword is fully built, add it to the list
                if (keyword != null) { keywordList.Add(keyword); }
            }
            return keywordList;
        }

        /// <summary>
        /// Gets the chart meta data key type column names for a document.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <returns></returns>
        internal static Dictionary<KeywordType, String> GetChartMetaDataKeywordTypeColumnNamesForDocument(String dataSource,
                                                                                                             Int64 documentTypeID)
        {
            var results = new Dictionary<KeywordType, String>();
            var documentType = DocumentType.GetDocumentTypes(dataSource).Find(documentTypeID);
            var allChartMetaData = ChartMetaData.GetChartMetaData(dataSource);

            foreach (var keywordType in documentType.KeywordTypes)
            {
                var matchedChartMetaData = allChartMetaData.GetMetaDataForKeywordType(keywordType.ID);

                // Dictionary.Add throws on a duplicate key. Each keyword type on the document type
                // is visited once, so this cannot happen here.
                if (matchedChartMetaData != null) results.Add(keywordType, matchedChartMetaData.QueryColumn);
                else
                {
                    matchedChartMetaData = allChartMetaData.GetAssigningAuthorityMetaDataForKeywordType(keywordType.ID);
                    if (matchedChartMetaData != null && matchedChartMetaData.UsesAssigningAuthority)
                    {
                        // For assigning authority mappings this stores the assigning authority
                        // query column (HL7ROOT), not the identifier's own QueryColumn.
                        if (matchedChartMetaData.Type == ChartMetaDataType.MedicalRecordNumber
                            || matchedChartMetaData.Type == ChartMetaDataType.MasterPatientIndexNumber
                            || matchedChartMetaData.Type == ChartMetaDataType.ChartIDNumber)
                            results.Add(keywordType, matchedChartMetaData.AssigningAuthorityQueryColumn);
                    }
                }
            }

            return results;
        }

        internal static Int64 GetResponsiblePhysicianKeywordTypeID(Session session)
        {
            // The lookup is by type number. Missing metadata throws rather than returning 0.
            var chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).Find((Int32)ChartMetaDataType.ResponsiblePhysician);
            if (chartMetaData == null)
            {
                throw new MedicalRecordsException(
                    $"Chart meta data for responsible physician (chart meta data type {(Int32)ChartMetaDataType.ResponsiblePhysician}) not found.");
            }

            return chartMetaData.KeywordTypeID;
        }

        /// <summary>
        /// Checks if the identifier information passed is valid given the chart meta data type
        /// Will first check CanUseAssigningAuthority, and rely on either the primary Id or hl7Root passed in to check if the nullability of either
        /// Regardless, the metadata must be set up correctly for it to be valid, across an environment.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="type">The ChartMetaDataType type we are checking against</param>
        /// <param name="primaryID">The primary ID</param>
        /// <param name="hl7root">The hl7root (assigning authority)</param>
        /// <returns>If the identifier is valid</returns>
        public static bool IsValidID(string dataSourceName, ChartMetaDataType type, string primaryID, string hl7root = "")
        {
            // The indexer result is used without a null check, so the type has to exist in the
            // metadata for this data source.
            var chartMetaData = GetChartMetaData(dataSourceName)[type];
            // Only types that can carry an assigning authority count as valid identifiers. Every
            // other type returns false, whatever the ID.
            if (!chartMetaData.CanUseAssigningAuthority)
                return false;
            else if (!string.IsNullOrWhiteSpace(primaryID))
            {
                // When the assigning authority flag is set, an ID without an hl7root is rejected.
                // When it is clear, hl7root is ignored.
                if (chartMetaData.UsesAssigningAuthority && string.IsNullOrWhiteSpace(hl7root))
                    return false;
                return true;
            }
            return false;
        }
        #endregion

        #region Instance Methods

        public string ConvertToChart(Session session, string value, bool bypassPhysicianLookup, bool strictMode = false)
        {
            object returnValue = value;

            // The switch is on QueryColumn, a chart column name, compared against the column-name
            // constants of the tables that hold them, so the two sets of names have to be equal strings. Any column
            // without a case keeps the input text unchanged.
            switch (QueryColumn)
            {
                case medrec.ColumnNames.FACILITYNUM:
                    // Lookups try the HL7 name first and the display name second. An unmatched
                    // value is passed through as it is, unless strictMode is set, in which case it
                    // throws.
                    MedicalFacilityList facilities = MedicalFacility.GetMedicalFacilities(DataSourceName);
                    MedicalFacility facility = facilities.GetMedicalFacilityForHL7Name(value);
                    if (facility == null)
                    {
                        facility = facilities.GetMedicalFacilityByName(value);
                    }
                    if (facility != null)
                    {
                        returnValue = facility.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown Facility {0}", value));
                    }
                    break;

                case chart.ColumnNames.DPTNUM:
                    MedicalDepartmentList depts = MedicalDepartment.GetNonSystemMedicalDepartments(DataSourceName);
                    MedicalDepartment dept = depts.GetMedicalDepartmentForHL7Name(value);
                    if (dept == null)
                    {
                        dept = depts.GetMedicalDepartmentByName(value);
                    }

                    if (dept != null)
                    {
                        returnValue = dept.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                            string.Format("Unable to convert chart metadata to chart value, unknown Medical Department {0}", value));
                    }
                    break;

                case chart.ColumnNames.DEFUNITNUM:
                    MedicalUnitList units = MedicalUnit.GetMedicalUnits(DataSourceName);
                    MedicalUnit unit = units.GetMedicalUnitForHL7Name(value);
                    if (unit == null)
                    {
                        unit = units.GetMedicalUnitByName(value);
                    }
                    if (unit != null)
                    {
                        returnValue = unit.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown MedicalUnit {0}", value));
                    }
                    break;

                case chart.ColumnNames.NURSESTATIONNUM:
                    NursingStationList stations = NursingStation.GetNursingStations(DataSourceName);
                    NursingStation station = stations.GetNursingStationForHL7Name(value);
                    if (station == null)
                    {
                        station = stations.GetNursingStationByName(value);
                    }
                    if (station != null)
                    {
                        returnValue = station.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown NursingStation {0}", value));
                    }
                    break;

                case chart.ColumnNames.ADMITTYPENUM:
                    AdmitTypeList admitTypes = AdmitType.GetAdmitTypes(DataSourceName);
                    AdmitType admitType = admitTypes.GetAdmitTypeForHL7Name(value);
                    if (admitType == null)
                    {
                        admitType = admitTypes.GetAdmitTypeByName(value);
                    }
                    if (admitType != null)
                    {
                        returnValue = admitType.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown AdmitType {0}", value));
                    }
                    break;

                case chart.ColumnNames.ADMITPHYSNUM:
                case chart.ColumnNames.ATTENDPHYSNUM:
                case chtextension.ColumnNames.REFERPHYSNUM:
                case chtextension.ColumnNames.PRIMCAREPHYSNUM:
                    Int64 squish = 0;
                    // A value that parses as a number is taken to already be a physician ID and is
                    // kept. A non-numeric name is resolved only when the lookup is not bypassed.
                    if (!Int64.TryParse(value, out squish) && !bypassPhysicianLookup)
                    {
                        // Not a number, is it a MasterPhysician instead?
                        Physician physician = Physician.FromFullName(session, value);
                        if (physician != null)
                        {
                            returnValue = physician.ID;
                        }
                        else if (strictMode)
                        {
                            throw new MedicalRecordsException(
                                string.Format("Unable to convert chart metadata to chart value, unknown Physician {0}", value));
                        }
                    }
                    break;
                case medrec.ColumnNames.HL7ROOT:
                    // This returns directly, because the result is a coded-entry code rather than
                    // an ID that needs ToString.
                    return ConvertToAssigningAuthority(session.DataSourceName, value, strictMode);
                case medrec.ColumnNames.PTSEX:
                    IGender gender = convertToGender(value);
                    if (gender != null)
                    {
                        returnValue = gender.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown Gender {0}", value));
                    }
                    break;

                case chtextension.ColumnNames.MEDPAYORNUM:
                    // Payors are matched by description only, ignoring case.
                    Payor payor = Payor.GetPayors(DataSourceName).Find(delegate (Payor c) { return String.Compare(c.Description, value, true) == 0; });
                    if (payor != null)
                    {
                        returnValue = payor.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown Payor {0}", value));
                    }
                    break;
                case chtextension.ColumnNames.MEDSERVICENUM:
                    Service service = Service.GetServices(DataSourceName).Find(delegate (Service c) { return String.Compare(c.Description, value, true) == 0; });
                    if (service != null)
                    {
                        returnValue = service.ID;
                    }
                    else if (strictMode)
                    {
                        throw new MedicalRecordsException(
                             string.Format("Unable to convert chart metadata to chart value, unknown Service {0}", value));
                    }
                    break;
            }

            return returnValue.ToString();
        }

        private IGender convertToGender(String gender)
        {
            IGender returnValue = null;

            long id;
            // The value is tried as a numeric ID first, and if that finds nothing, as a gender
            // value. For example, both "2" and a gender value string can resolve.
            if (long.TryParse(gender, out id))
            {
                returnValue = GenderProvider.FromID(this.DataSourceName, id);
            }

            returnValue = returnValue ?? GenderProvider.FromValue(this.DataSourceName, gender);

            return returnValue;
        }

        private string ConvertToAssigningAuthority(string dataSourceName, string assigningAuthority, bool strictMode)
        {
            if (StringUtils.IsNotNullOrEmpty(assigningAuthority))
            {
                var assigningAuthorities = CodedEntry.GetCodedEntriesByType(dataSourceName, CodedEntryType.AssigningAuthority);

                // The description is checked before the code, so text that matches both an entry's
                // description and another entry's code resolves to the description match.
                var codedEntry = assigningAuthorities.Find(c => string.Compare(c.Description, assigningAuthority, true) == 0)
                                 ?? assigningAuthorities.Find(c => string.Compare(c.Code, assigningAuthority, true) == 0);

                if (codedEntry != null)
                {
                    return codedEntry.Code;
                }

                if (strictMode)
                {
                    throw new MedicalRecordsException(
                         $"Unable to convert chart metadata to chart value, unknown AssigningAuthority {assigningAuthority} (CodedEntryType={(Int64) CodedEntryType.AssigningAuthority}) ");
                }

                // In non-strict mode the unmatched text is returned as it is, so it is stored
                // unchanged. An empty or null input is also returned unchanged.
                return assigningAuthority;
            }

            return assigningAuthority;
        }

        /// <summary>
        /// Converts to ID from name.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public Int64? ConvertToIDFromName(Session session, ChartMetaDataType type, String name)
        {
            Int64? result = null;
            switch (type)
            {
                case ChartMetaDataType.FacilityNumber:
                    MedicalFacilityList facilities = MedicalFacility.GetMedicalFacilities(DataSourceName);
                    // This method looks up the name or ID before the HL7 name, which is the
                    // reverse of the order used in ConvertToChart. It returns null for unknown
                    // names and for unsupported types.
                    MedicalFacility facility = facilities.Find(name);
                    if (facility == null)
                    {
                        facility = facilities.GetMedicalFacilityForHL7Name(name);
                    }
                    if (facility != null) result = facility.ID;
                    break;

                case ChartMetaDataType.AdmitTypeNumber:
                    AdmitTypeList admitTypes = AdmitType.GetAdmitTypes(DataSourceName);
                    AdmitType admitType = admitTypes.Find(name);
                    if (admitType == null)
                    {
                        admitType = admitTypes.GetAdmitTypeForHL7Name(name);
                    }
                    if (admitType != null) result = admitType.ID;
                    break;

                case ChartMetaDataType.DepartmentNumber:
                    MedicalDepartmentList depts = MedicalDepartment.GetNonSystemMedicalDepartments(DataSourceName);
                    MedicalDepartment dept = depts.Find(name);
                    if (dept == null)
                    {
                        dept = depts.GetMedicalDepartmentForHL7Name(name);
                    }
                    if (dept != null) result = dept.ID;
                    break;

                case ChartMetaDataType.AdmittingPhysicianNumber:
                case ChartMetaDataType.AttendingPhysicianNumber:
                case ChartMetaDataType.OrderingPhysician:
                    PhysicianList physicians = Physician.GetAllPhysicians(session, true);
                    var physician = physicians.GetPhysicianForFullName(name);
                    // This returns directly. The result is the same as assigning result and
                    // breaking.
                    if (physician != null) return physician.ID;
                    break;

                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Creates a new keyword based on the keywordValue given.
        /// </summary>
        /// <param name="session">Stateful Session.</param>
        /// <param name="keywordValue">Value of the keyword.</param>
        /// <returns>Keyword object</returns>
        public Keyword CreateKeyword(Session session, string keywordValue)
        {
            return this.CreateKeyword(session, keywordValue, FailureOptions.ExceptionIfInvalid);
        }

        internal Keyword CreateKeyword(Session session, string keywordValue, FailureOptions options)
        {
            return this.createKeyword(session, keywordValue, options, this.KeywordTypeID);
        }

        internal Keyword CreateAssigningAuthorityKeyword(Session session, string keywordValue, FailureOptions options)
        {
            return this.createKeyword(session, keywordValue, options, this.AssigningAuthorityKeywordTypeID);
        }

        internal Keyword createKeyword(Session session, String keywordValue, FailureOptions options, Int64 keyTypeID)
        {
            // A field with no mapped keyword type returns null. This check uses KeywordTypeID even
            // when keyTypeID is the assigning authority type.
            if (StringUtils.IsNullOrEmpty(keywordValue) || (!IsMappedToKeywordType))
            {
                return null;
            }

            KeywordType keywordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keyTypeID);
            if (keywordType == null)
            {
                return null;
            }
            Keyword keyword = KeywordType.CreateKeyword(session, keywordType);
            // A value that cannot be set is logged and dropped instead of throwing, so callers
            // have to handle a null keyword.
            if (!keyword.TrySetLocalizedString(keywordValue, (Meldanix.Common.FailureOptions)options))
            {
                // We should throw an exception, but until our upgrade processes are in a state to handle this, we cannot
                ErrorViewerWriter.Write(0, "Value: '" + keywordValue + "' could not be set on keyword type #" + keywordType.ID, Microsoft.Extensions.Logging.LogLevel.Error);
                return null;
            }
            return keyword;
        }

        /// <summary>
        /// Gets the keyword value for an instance of ChartMetaData
        /// </summary>
        /// <remarks>
        /// <b>Remarks</b>: This takes a ChartMetaData value and the Mapped keytype ID to get a keyword value.
        /// This method is considered internal as very few users should need to call it, but it is public to be used 
        /// as part of Chart Data Import.
        /// </remarks>
        /// <param name="session" type="Session">Stateful Session</param>
        /// <param name="keywordValue" type="string">value to get the keyword</param>
        /// <returns type="string">the keyword value</returns>
        public string GetChartMetadataKeywordValue(Session session, string keywordValue)
        {
            return getMetadataKeywordValue(session, keywordValue, false);
        }

        internal string GetMedicalRecordMetadataKeywordValue(Session session, string keywordValue)
        {
            return getMetadataKeywordValue(session, keywordValue, true);
        }

        /// <summary>
        /// Gets the keywords for metadata.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        public IEnumerable<KeywordType> GetKeywordsForMetaData(String dataSourceName)
        {
            // A KeywordTypeID of 0 means the field is unmapped. The assigning authority keyword
            // type is added only when the primary one resolves and the flag is set.
            if (KeywordTypeID == 0)
                return Enumerable.Empty<KeywordType>();

            var results = new List<KeywordType>();
            var keywordTypes = KeywordType.GetKeywordTypes(dataSourceName);

            var keywordType = keywordTypes.Find(KeywordTypeID);

            if (keywordType == null)
            {
                return Enumerable.Empty<KeywordType>();
            }

            results.Add(keywordType);

            if (this.UsesAssigningAuthority)
            {
                keywordType = keywordTypes.Find(AssigningAuthorityKeywordTypeID);
                if (keywordType != null)
                {
                    results.Add(keywordType);
                }
            }

            return results;
        }

        private string getMetadataKeywordValue(Session session, string keywordValue, bool isMedicalRecordValue)
        {
            // HL7Root fields never produce a keyword value here. Their value reaches keywords
            // through the assigning authority paths instead.
            if (StringUtils.IsNullOrEmpty(keywordValue) || (!IsMappedToKeywordType) || (FieldID == (Int64)ChartMetaDataType.HL7Root))
            {
                return null;
            }

            KeywordType keywordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(this.KeywordTypeID);
            if (keywordType == null)
            {
                return null;
            }

            Int64 squish;

            bool isKeywordAsNumber = Int64.TryParse(keywordValue, out squish);
            // A numeric keyword type accepts only values that parse as Int64. Anything else falls
            // through and the method returns null.
            if (keywordType.IsNumericKind())
            {
                if (isKeywordAsNumber)
                {
                    return keywordValue;
                }
            }
            else if (keywordType.IsAlphanumericKind())
            {
                string keyString = null;
                // Check for values that have drop down lists and return proper keyword values as necessary.
                string column = isMedicalRecordValue ? this.MedicalRecordQueryColumn : this.QueryColumn;
                // A non-numeric value is normally stored as it is. HL7ROOT is the exception: its
                // value is a code or description rather than a numeric ID, so it has to reach the
                // lookup switch even when it does not parse as a number.
                if (isKeywordAsNumber || column == (String)medrec.Columns.HL7ROOT)
                {
                    switch (column)
                    {
                        // The ?. means an unknown gender ID gives a null value instead of
                        // throwing.
                        case medrec.ColumnNames.PTSEX:
                            keyString = GenderProvider.FromID(session.DataSourceName, squish)?.KeywordValue;
                            break;
                        case medrec.ColumnNames.FACILITYNUM:
                            MedicalFacility facility = MedicalFacility.FromID(session, squish);
                            if (facility == null) break;
                            keyString = facility.Name;
                            break;

                        case chart.ColumnNames.DPTNUM:
                            MedicalDepartment department = MedicalDepartment.FromID(session, squish);
                            if (department == null) break;
                            keyString = department.Name;
                            break;

                        case chart.ColumnNames.DEFUNITNUM:
                            MedicalUnit unit = MedicalUnit.FromID(session, squish);
                            if (unit == null) break;
                            keyString = unit.Name;
                            break;

                        case chart.ColumnNames.NURSESTATIONNUM:
                            NursingStation station = NursingStation.FromID(session, squish);
                            if (station == null) break;
                            keyString = station.Name;
                            break;

                        case chart.ColumnNames.ADMITTYPENUM:
                            AdmitType admitType = AdmitType.FromID(session, squish);
                            if (admitType == null) break;
                            keyString = admitType.Name;
                            break;

                        case chart.ColumnNames.ATTENDPHYSNUM:
                        case chart.ColumnNames.ADMITPHYSNUM:
                        case chtextension.ColumnNames.PRIMCAREPHYSNUM:
                        case chtextension.ColumnNames.REFERPHYSNUM:
                        case consltphysacc.ColumnNames.CONSULTPHYSNUM:
                            Physician physician = Physician.FromID(session, squish, true);
                            if (physician == null) break;
                            keyString = physician.FullName;
                            break;

                        case chtextension.ColumnNames.MEDSERVICENUM:
                            Service service = Service.GetService(session.DataSourceName, squish);
                            if (service == null) break;
                            keyString = service.Description;
                            break;

                        case chtextension.ColumnNames.MEDPAYORNUM:
                            Payor payor = Payor.FromID(session.DataSourceName, squish);
                            if (payor == null) break;
                            keyString = payor.Description;
                            break;
                        // The description is matched first and the code second, and a match is
                        // returned as its description. For example, "ABC" stored as a code becomes
                        // that entry's description. If neither matches, keyString stays null, so
                        // the method returns null rather than the raw value.
                        case medrec.ColumnNames.HL7ROOT:
                            var assigningAuthorities = CodedEntry.GetCodedEntriesByType(session.DataSourceName, CodedEntryType.AssigningAuthority);
                            var assigningAuthority = assigningAuthorities.Find(c => string.Compare(c.Description, keywordValue, true) == 0)
                                             ?? assigningAuthorities.Find(c => string.Compare(c.Code, keywordValue, true) == 0);
                            if (assigningAuthority == null) break;
                            keyString = assigningAuthority.Description;
                            break;

                        default:
                            keyString = keywordValue;
                            break;
                    }
                }
                else
                {
                    keyString = keywordValue;
                }

                // If the length of the keyword value is greater than what the database will allow, snip it.
                int keywordDataLength = (int)keywordType.DataLength;
                if (keywordDataLength > 0 && (!String.IsNullOrEmpty(keyString)) && keyString.Length > keywordDataLength)
                    keyString = keyString.Substring(0, keywordDataLength);

                return keyString;
            }
            else if (keywordType.IsCurrencyKind())
            {
                return keywordValue;
            }
            else if (keywordType.IsDateKind())
            {
                // this format is the only reliable format we have available
                var dateFormat = new System.Globalization.DateTimeFormatInfo
                {
                    ShortDatePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.Date),
                    ShortTimePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.Time),
                };

                DateTime keywordDate;
                // Parsing uses the configured date and time patterns rather than the culture
                // default, so the stored text round-trips. A value that fails to parse falls
                // through to null.
                if (DateTime.TryParse(keywordValue, dateFormat, System.Globalization.DateTimeStyles.None, out keywordDate))
                {
                    // For Datetimes keep the full format, For just date remove the time component
                    string format = keywordType.DataType == KeywordDataType.Date
                                    ? DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.Date)
                                    : DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.DateTime);
                    return keywordDate.ToString(format, dateFormat);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a list of KeysetData objects mapped by a Keyset that is ChartBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        /// <param name="ignoreSecurity">Whether or not security check will be ignored</param>
        public static IEnumerable<KeysetData> GetChartBasedKeysets(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards, Boolean ignoreSecurity)
        {
            // The single-ID overload and these overloads throw ArgumentException when the keyset
            // does not match the base they expect. The count methods do no such check.
            if (!keyset.ChartBased)
                throw new ArgumentException("Keyset must be chart based");

            return MedicalIdentifiers.MedicalKeysetLookup<Chart, FenteLor.chart>.GetMedicalKeysetData(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// Gets all keywords from chart
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keysetdataID" type="Int64">the id of the chart</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        public static IEnumerable<KeysetData> GetChartBasedKeysets(Session session, Keyset keyset, Int64 keysetdataID)
        {
            if (!keyset.ChartBased)
                throw new ArgumentException("Keyset must be chart based");

            // The chart, medical record and MPI are each loaded separately. A missing row is not
            // checked here.
            var chart = Chart.FromId(session, keysetdataID);
            var medRecord = MedicalRecord.FromID(session, chart.MRNumber);
            var mpi = MasterPatientIndex.FromID(session, chart.MPIID);

            return MedicalIdentifiers.MedicalKeysetLookup<Chart, FenteLor.chart>.GetKeywordsForChart(session, keyset, mpi, medRecord, chart, chart.ChartExtension.ChartExtension).AsEnumerable();
        }

        /// <summary>
        /// Returns a list of KeysetData objects mapped by a Keyset that is MedicalRecordBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        public static IEnumerable<KeysetData> GetMedicalRecordBasedKeysets(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards)
        {
            if (!keyset.MedicalRecordBased)
                throw new ArgumentException("Keyset must be medical record based");

            return MedicalIdentifiers.MedicalKeysetLookup<MedicalRecord, FenteLor.medrec>.GetMedicalKeysetData(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// Gets all keywords from medical record
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keysetdataID" type="Int64">the id of the medical record</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        public static IEnumerable<KeysetData> GetMedicalRecordBasedKeysets(Session session, Keyset keyset, Int64 keysetdataID)
        {
            if (!keyset.MedicalRecordBased)
                throw new ArgumentException("Keyset must be medical record based");

            var medRecord = MedicalRecord.FromID(session, keysetdataID);
            var mpi = MasterPatientIndex.FromID(session, medRecord.MasterPatientIndexID);

            return MedicalIdentifiers.MedicalKeysetLookup<MedicalRecord, FenteLor.medrec>.GetKeywordsForMRN(session, keyset, mpi, medRecord).AsEnumerable();
        }

        /// <summary>
        /// Returns a list of KeysetData objects mapped by a Keyset that is MasterPatientIndexBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        public static IEnumerable<KeysetData> GetMasterPatientIndexBasedKeysets(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards)
        {
            if (!keyset.MasterPatientIndexBased)
                throw new ArgumentException("Keyset must be master patient index based");

            return MedicalIdentifiers.MedicalKeysetLookup<MasterPatientIndex, FenteLor.mstrptindex>.GetMedicalKeysetData(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// Gets all keywords from master patient index
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keysetdataID" type="Int64">the id of the master patient index</param>
        /// <return type="KeysetData">a list of KeysetData objects, each reprsenting a corresponding row in the database</return>
        public static IEnumerable<KeysetData> GetMasterPatientIndexBasedKeysets(Session session, Keyset keyset, Int64 keysetdataID)
        {
            if (!keyset.MasterPatientIndexBased)
                throw new ArgumentException("Keyset must be master patient index based");

            var mpi = MasterPatientIndex.FromID(session, keysetdataID);

            return MedicalIdentifiers.MedicalKeysetLookup<MasterPatientIndex, FenteLor.mstrptindex>.GetKeywordsForMPI(session, keyset, mpi).AsEnumerable();
        }

        /// <summary>
        /// Returns the count of rows for a KeySet that is ChartBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="int">the number of rows in the keyset that match the query</return>
        public static Int64 GetChartBasedKeysetsCount(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards)
        {
            return MedicalIdentifiers.MedicalKeysetLookup<Chart, FenteLor.chart>.GetMedicalKeysetDataCount(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// Returns the count of rows for a KeySet that is MedicalRecordBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="int">the number of rows in the keyset that match the query</return>
        public static Int64 GetMedicalRecordBasedKeysetsCount(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards)
        {
            return MedicalIdentifiers.MedicalKeysetLookup<MedicalRecord, FenteLor.medrec>.GetMedicalKeysetDataCount(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// Returns the count of rows for a KeySet that is MasterPatientIndexBased
        /// </summary>
        /// <param name="session" type="Session">the current session</param>
        /// <param name="keyset" type="Keyset">the keyset to be queried</param>
        /// <param name="keywords" type="KeywordList">the keywords to be queried by</param>
        /// <param name="useWildcards" type="bool">true if wildcard queries are to be executed</param>
        /// <return type="int">the number of rows in the keyset that match the query</return>
        public static Int64 GetMasterPatientIndexBasedKeysetsCount(Session session, Keyset keyset, KeywordList keywords, Boolean useWildcards)
        {
            return MedicalIdentifiers.MedicalKeysetLookup<MasterPatientIndex, FenteLor.mstrptindex>.GetMedicalKeysetDataCount(session, keyset, keywords, useWildcards);
        }

        /// <summary>
        /// This is called lazily through _metaDataExtension on first access, so a cache miss builds
        /// an unsaved default extension, one per instance. A default extension has all flags clear,
        /// so UsesAssigningAuthority is false and the keyword type ID is 0.
        /// </summary>
        private ChartMetaDataExtension GetMetaDataExtension()
        {
            var provider = ChartMetaData.GetCacheProvider(DataSourceName);

            // We want there to be an instance of ChartMetaDataExtension for each type.
            // For types that do not exist we will create a new object, but never save it.
            // This way we prevent callers from having to constantly check for null.
            var extension = provider.AllChartMetaDataExtensions[this.Type];
            if (extension == null)
            {
                extension = new ChartMetaDataExtension(this.Type);
            }

            return extension;
        }

        /// <summary>
        /// Gets the identifier, which is the field id.
        /// </summary>
        public Int64 ID => FieldID;
        #endregion

        #region Static Methods

        internal static Keyword GetKeywordFromChartMetaData(Session session, KeywordType keywordType, Chart chart)
        {
            var value = getKeywordValueFromChartMeta(keywordType.ID, chart);
            return KeywordType.CreateKeyword(session, keywordType, value);
        }

        /// <summary>
        /// Determines whether the passed keyword type maps to any chart metadata.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="keywordType">the keyword type</param>
        /// <returns>Chart metadata mapped to the keyword type if it exists. Return null otherwise.</returns>
        internal static ChartMetaData GetChartMetaDataForKeyword(Session session, Meldanix.Keywords.IKeywordType keywordType)
        {
            // The direct mapping wins. The assigning authority mapping is used only when there is
            // no direct one and the flag is set, and otherwise this returns null.
            var chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetMetaDataForKeywordType(keywordType.ID);
            if (chartMetaData == null)
            {
                chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetAssigningAuthorityMetaDataForKeywordType(keywordType.ID);
                if (chartMetaData != null)
                {
                    if (!chartMetaData.UsesAssigningAuthority)
                        chartMetaData = null;
                }
            }
            return chartMetaData;
        }

        internal static Boolean IsKwdTypeMappedToChtMeta(Session session, Int64 kwdTypeID)
        {
            var chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetMetaDataForKeywordType(kwdTypeID);
            if (chartMetaData == null)
            {
                chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetAssigningAuthorityMetaDataForKeywordType(kwdTypeID);
                // This uses the same precedence as GetChartMetaDataForKeyword, but returns a bool.
                return chartMetaData != null ? chartMetaData.UsesAssigningAuthority : false;
            }

            return chartMetaData != null;
        }

        #endregion

        private static string getKeywordValueFromChartMeta(Int64 keywordTypeID, Chart chart)
        {
            string keywordValue = string.Empty;
            var session = chart.Session;
            var chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetMetaDataForKeywordType(keywordTypeID);
            if (chartMetaData == null)
            {
                chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName).GetAssigningAuthorityMetaDataForKeywordType(keywordTypeID);
                // Assigning authority mappings return their authority value at once and skip the
                // type switch below.
                if (chartMetaData != null && chartMetaData.UsesAssigningAuthority)
                {
                    if (chartMetaData.Type == ChartMetaDataType.MedicalRecordNumber)
                    {
                        return chart.MedicalRecord.AssigningAuthorityCode;
                    }
                    else if (chartMetaData.Type == ChartMetaDataType.MasterPatientIndexNumber)
                    {
                        return MasterPatientIndex.FromID(session, chart.MPIID).MasterPatientIndexAssigningAuthority;
                    }
                    else if (chartMetaData.Type == ChartMetaDataType.ChartIDNumber)
                    {
                        return chart.ChartAssigningAuthority;
                    }
                }
                else
                {
                    // An assigning authority mapping whose flag is clear is treated as unmapped,
                    // so the exception below is thrown.
                    chartMetaData = null;
                }
            }

            if (chartMetaData == null)
            {
                throw new MedicalRecordsInvalidOptionException("The specified key type does not have any associated chart meta data.");
            }

            switch (chartMetaData.Type)
            {
                case ChartMetaDataType.MasterPatientIndexNumber:
                    keywordValue = chart.MasterPatientIndexNumber;
                    break;
                case ChartMetaDataType.PatientFirstName:
                    keywordValue = chart.PatientFirstName;
                    break;
                case ChartMetaDataType.PatientLastName:
                    keywordValue = chart.PatientLastName;
                    break;
                case ChartMetaDataType.PatientDOB:
                    // The keyword type may be null. formatDateTime then falls back to the short
                    // date format.
                    keywordValue = formatDateTime(KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID), chart.PatientDOB);
                    break;
                case ChartMetaDataType.PatientSSN:
                    keywordValue = chart.PatientSSN;
                    break;
                case ChartMetaDataType.PatientSex:
                    keywordValue = GenderProvider.FromID(session.DataSourceName, chart.PatientGender)?.KeywordValue;
                    break;
                case ChartMetaDataType.MedicalRecordNumber:
                    keywordValue = chart.MedicalRecordNumber;
                    break;
                case ChartMetaDataType.FacilityNumber:
                    keywordValue = chart.Facility != null ? chart.Facility.Name : string.Empty;
                    break;
                case ChartMetaDataType.HL7SourceID:
                    throw new MedicalRecordsInvalidOptionException("Cannot use HL7 Source for a keyword search.");
                case ChartMetaDataType.ChartIDNumber:
                    keywordValue = chart.ChartIDNumber;
                    break;
                case ChartMetaDataType.ChartTitle:
                    keywordValue = chart.Name;
                    break;
                case ChartMetaDataType.DepartmentNumber:
                    keywordValue = chart.Department != null ? chart.Department.Name : string.Empty;
                    break;
                case ChartMetaDataType.DefaultUnitNumber:
                    MedicalUnit unit = MedicalUnit.GetMedicalUnits(session.DataSourceName).Find(chart.DefaultUnitNumber);
                    keywordValue = unit != null ? unit.Name : string.Empty;
                    break;
                case ChartMetaDataType.NursingStationNumber:
                    NursingStation station = NursingStation.GetNursingStations(session.DataSourceName).Find(chart.NursingStationID);
                    keywordValue = station != null ? station.Name : string.Empty;
                    break;
                case ChartMetaDataType.Bed:
                    keywordValue = chart.Bed;
                    break;
                case ChartMetaDataType.PatientDischargeStatus:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Discharge status' for a keyword search.");
                case ChartMetaDataType.AdmitTypeNumber:
                    AdmitType admit = AdmitType.GetAdmitTypes(session.DataSourceName).Find(chart.AdmitTypeID);
                    keywordValue = admit != null ? admit.Name : string.Empty;
                    break;
                case ChartMetaDataType.DaysToDelay:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Days to delay' for a keyword search.");
                case ChartMetaDataType.AdmitDate:
                    keywordValue = formatDateTime(KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID), chart.AdmitDate);
                    break;
                case ChartMetaDataType.DischargeDate:
                    keywordValue = formatDateTime(KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID), chart.DischargeDate);
                    break;
                case ChartMetaDataType.AdmittingPhysicianNumber:
                    Physician physician = Physician.FromID(chart.Session, chart.AdmittingPhysicianID, true);
                    // Physician fields give the PhysicianID text, not the name. This differs from
                    // getMetadataKeywordValue, which uses FullName.
                    keywordValue = physician != null ? physician.PhysicianID : string.Empty;
                    break;
                case ChartMetaDataType.AttendingPhysicianNumber:
                    physician = Physician.FromID(chart.Session, chart.AttendingPhysicianID, true);
                    keywordValue = physician != null ? physician.PhysicianID : string.Empty;
                    break;
                case ChartMetaDataType.ChartStatus:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Chart Status' for a keyword search.");
                case ChartMetaDataType.AnalysisRequired:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Chart analysis required' for a keyword search.");
                case ChartMetaDataType.PrimaryDiagnosis:
                    keywordValue = chart.PrimaryDiagnosis;
                    break;
                case ChartMetaDataType.LengthOfStay:
                    keywordValue = chart.LengthOfStay.ToString();
                    break;
                case ChartMetaDataType.ChartLockUserNumber:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Chart lock user' for a keyword search.");
                case ChartMetaDataType.AvailableToMedicalRecordsDate:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'Available to medical records date' for a keyword search.");
                case ChartMetaDataType.VIPFlag:
                    throw new MedicalRecordsInvalidOptionException("Cannot use 'VIP flag' for a keyword search.");
                case ChartMetaDataType.TotalCharges:
                    keywordValue = chart.TotalCharges.ToString();
                    break;

                case ChartMetaDataType.PatientMiddleName:
                    keywordValue = chart.PatientMiddleName;
                    break;
                case ChartMetaDataType.Disposition:
                    keywordValue = chart.PatientDisposition;
                    break;
                case ChartMetaDataType.Financialclass:
                    keywordValue = chart.FinancialClass;
                    break;
                case ChartMetaDataType.Admitsource:
                    keywordValue = chart.AdmitSource;
                    break;
                case ChartMetaDataType.ReferringPhysicianNumber:
                    var refPhysician = Physician.FromID(chart.Session, chart.ReferringPhysicianID, true);
                    keywordValue = refPhysician != null ? refPhysician.PhysicianID : string.Empty;
                    break;
                case ChartMetaDataType.MedServiceNumber:
                    var service = Service.GetServices(session.DataSourceName).Find(p => p.ID == chart.MedServiceID);
                    keywordValue = service != null ? service.Description : string.Empty;
                    break;
                case ChartMetaDataType.PrimaryCarePhysicianNumber:
                    var pCphysician = Physician.FromID(chart.Session, chart.PrimaryCarePhysicianID, true);
                    keywordValue = pCphysician != null ? pCphysician.PhysicianID : string.Empty;
                    break;
                case ChartMetaDataType.Room:
                    keywordValue = chart.Room;
                    break;
                case ChartMetaDataType.MedicalPayorNumber:
                    var payor = Payor.GetPayors(session.DataSourceName).Find(p => p.ID == chart.MedPayorID);
                    keywordValue = payor != null ? payor.Description : string.Empty;
                    break;
                case ChartMetaDataType.HL7Root:
                    keywordValue = chart.MedicalRecordAssigningAuthority;
                    break;
                case ChartMetaDataType.DiagnosisCode:
                    keywordValue = chart.GetColumnValue(chartMetaData.QueryColumn);
                    break;
                case ChartMetaDataType.AlternateMRN:
                    keywordValue = chart.AlternateMRN;
                    break;
                case ChartMetaDataType.EncounterType:
                    keywordValue = chart.EncounterType;
                    break;
                case ChartMetaDataType.PatientClass:
                    keywordValue = chart.PatientClass;
                    break;
                case ChartMetaDataType.PatientType:
                    keywordValue = chart.PatientType;
                    break;
                case ChartMetaDataType.EncounterComment:
                    keywordValue = chart.EncounterComment;
                    break;
                // Consulting physician falls into the default case, so it always throws here, even
                // though other code paths map it.
                case ChartMetaDataType.ConsultingPhysicianNumber:
                default:
                    throw new MedicalRecordsInvalidOptionException("Cannot use '" + chartMetaData.Type.ToString() + "' for a keyword search.");
            }

            return keywordValue;
        }

        private static string formatDateTime(KeywordType keywordType, DateTime inputDateTime)
        {
            // The platform's empty date becomes an empty string instead of a formatted sentinel
            // date.
            if (BelviZaEmptyTime.IsBelviZaNull(inputDateTime)) { return string.Empty; }

            var dateTimeFormat = keywordType != null && keywordType.IsDateTime() ? DateTimeFormat.DateTime : DateTimeFormat.ShortDate;
            return DateTimeFormatUtility.ToString(inputDateTime, dateTimeFormat);
        }

        /// <summary>
        /// Gets the padded string for a chart metadata field
        /// </summary>
        /// <param name="datasourceName">The datasource name</param>
        /// <param name="original">The orignal value to pad</param>
        /// <param name="metaType">The chart metadata type representing the field</param>
        /// <returns>The padded string if a padded field, the orignal value trimed by empty spaces otherwise</returns>
        public static string GetPaddedString(string datasourceName, string original, ChartMetaDataType metaType)
        {
            // Leading spaces are always removed. Values that contain wildcards are never padded,
            // because padding would change the pattern.
            var result = original.TrimStart(new char[] { ' ' });
            if (result.IndexOfAny(new char[] { '*', '?' }) < 0)
            {
                var chartMetaData = ChartMetaData.GetChartMetaData(datasourceName)[metaType];
                // A KeywordTypeID of 0 skips padding. The keyword type returned by Find is then
                // used without a null check.
                if (chartMetaData.IsPaddedSearchField && chartMetaData.KeywordTypeID != 0)
                {
                    var keywordType = KeywordType.GetKeywordTypes(datasourceName).Find(chartMetaData.KeywordTypeID);
                    // Only numeric kinds are padded, with zeros up to DataLength. For example,
                    // "42" with a length of 6 becomes "000042". A value already that long or
                    // longer is left as it is.
                    if (KeywordDataType.FormattedNumeric == keywordType.DataType || KeywordDataType.Numeric == keywordType.DataType)
                    {
                        result = result.PadLeft((Int32)keywordType.DataLength, '0');
                    }
                }
            }
            return result;
        }

        private static ChartMetaDataCacheProvider GetCacheProvider(string dataSourceName)
        {
            // This is one provider per data source name, cached under AllChartMetaData. Metadata
            // and extensions are loaded together once, and later database edits are not seen until
            // that cache entry is dropped.
            return CoreUtility.GetDatasourceCollection(dataSourceName,
                                                       dsn => new ChartMetaDataCacheProvider(dsn),
                                                       CacheKey.AllChartMetaData);
        }

        #region Static Fields

        /// <summary>
        /// Medical-record column map. Its keys decide IsMedicalRecordDataType and
        /// MedicalRecordQueryColumn, so a type added here is treated as a medical-record field and
        /// one left out returns an empty column. It has to be kept in step with the
        /// IsChartMetaDataType switch and the IMedicalRecord interface.
        /// </summary>
        private static readonly Dictionary<ChartMetaDataType, string> _medicalRecordColumnMap = new Dictionary<ChartMetaDataType, string>
        {
            { ChartMetaDataType.MedicalRecordNumber, medrec.Columns.MEDRECNUMBER },
            { ChartMetaDataType.MasterPatientIndexNumber, medrec.Columns.MPINUMBER },
            { ChartMetaDataType.PatientFirstName, medrec.Columns.PTFIRSTNAME },
            { ChartMetaDataType.PatientLastName, medrec.Columns.PTLASTNAME },
            { ChartMetaDataType.PatientMiddleName, medrec.Columns.PTMIDDLENAME },
            { ChartMetaDataType.PatientDOB, medrec.Columns.PTDOB },
            { ChartMetaDataType.PatientSSN, medrec.Columns.PTSSN },
            { ChartMetaDataType.PatientSex, medrec.Columns.PTSEX },
            { ChartMetaDataType.HL7SourceID, medrec.Columns.HL7SOURCE },
        };
        #endregion

        #region Private Classes

        /// <summary>
        /// A DataObjectContainer to hold ChartMetaDataExtension data
        /// </summary>
        private sealed class ChartMetaDataExtension : DataObjectContainer<chartmetadataext>, IDataIndexedById, ICoreObjectIndexedById
        {
            #region Constructors
            public ChartMetaDataExtension()
            {
            }

            /// <summary>
            /// This builds a placeholder for a type with no stored row, with only fieldnum set, so
            /// every flag reads false.
            /// </summary>
            public ChartMetaDataExtension(ChartMetaDataType type)
            {
                this.dataObject.fieldnum = (long)type;
            }

            public ChartMetaDataExtension(chartmetadataext dataObject) : base(dataObject)
            {
            }
            #endregion

            #region Properties

            public Int64 FieldID => this.dataObject.fieldnum;
            public Int64 AssigningAuthorityKeywordTypeID => this.dataObject.aakeytypenum;
            public String AssigningAuthorityDefaultValue => this.dataObject.defaulthl7root;
            public ChartMetaDataType Type => (ChartMetaDataType)this.dataObject.fieldnum;
            public Boolean ValidationHasPassed => FlagUtility.IsFlagSet(this.dataObject.flags, ChartMetaDataExtensionFlagTypes.ValidationHasPassed);
            public Boolean ProcessFieldInitialization => FlagUtility.IsFlagSet(this.dataObject.flags, ChartMetaDataExtensionFlagTypes.ProcessFieldInitialization);
            public Boolean UsesAssigningAuthority => FlagUtility.IsFlagSet(this.dataObject.flags, ChartMetaDataExtensionFlagTypes.HasAssigningAuthority);

            #endregion

            #region ICoreObjectIndexedById Implementation

            public Int64 ID => FieldID;
            #endregion
        }

        /// <summary>
        /// A DataObjectList of ChartMetaDataExtension
        /// </summary>
        private sealed class ChartMetaDataExtensionList : DataObjectList<ChartMetaDataExtension>
        {
            #region Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="ChartMetaDataExtensionList" /> class.
            /// </summary>
            public ChartMetaDataExtensionList()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ChartMetaDataExtensionList" /> class.
            /// </summary>
            /// <param name="range" type="System.Collections.Generic.IEnumerable&lt;Meldanix.Core.MedicalRecords.ChartMetaData.ChartMetaDataExtension&gt;">(<see cref="T:System.Collections.Generic.IEnumerable`1"/>) List of ChartMetaDataExtension objects to add to the collection</param>
            public ChartMetaDataExtensionList(IEnumerable<ChartMetaDataExtension> range) : base(range)
            {
            }
            #endregion

            #region Indexers
            /// <summary>
            /// Indexer based on ChartMetaDataType
            /// </summary>
            /// <param name="type" type="Meldanix.Common.Core.Healthcare.ChartMetaDataType">ChartMetaDataType to search on</param>
            public ChartMetaDataExtension this[ChartMetaDataType type] => this.Find((Int64)type);
            #endregion
        }

        /// <summary>
        /// This holds all metadata and extensions for one data source. It is built once and shared
        /// through the data source cache.
        /// </summary>
        private sealed class ChartMetaDataCacheProvider
        {
            public ChartMetaDataCacheProvider(String dataSourceName)
            {
                var dataSource = new ChartMetaDataDataAccess(dataSourceName);

                // Both lists are made read-only because the provider is cached per data source and
                // shared by every caller. A change made by one caller would otherwise leak to all
                // the others.
                this.AllChartMetaData = dataSource.GetChartMetaData();
                this.AllChartMetaData.MakeReadOnly();

                var allExtensions = dataSource.GetChartMetaDataExtensions();
                this.AllChartMetaDataExtensions = new ChartMetaDataExtensionList(allExtensions.Select(dataObject => new ChartMetaDataExtension(dataObject)));
                this.AllChartMetaDataExtensions.MakeReadOnly();
            }

            public ChartMetaDataList AllChartMetaData { get; }

            public ChartMetaDataExtensionList AllChartMetaDataExtensions { get; }
        }
        #endregion
    }
}

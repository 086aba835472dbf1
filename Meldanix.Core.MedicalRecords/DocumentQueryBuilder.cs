using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// DocumentQueryBuilder is used to define and execute a document query based on
    /// the given constrants.
    /// </summary>
    public class DocumentQueryBuilder
    {
        #region Fields
        /// <summary>
        /// Metadata and keyword types are loaded once in the constructor and reused by every
        /// constraint method during a single build.
        /// </summary>
        private ChartMetaDataList _metadata;
        private KeywordTypeList _keywordTypes;
        private Session _session;
        private Dictionary<ChartlessDocumentSearchField, string> _constraints;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the document query defined by the current set of constraints.
        /// </summary>
        public DocumentQuery Query { get; private set; } 
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the document query with the given set of constraints.
        /// </summary>
        /// <param name="session">The current session associated with this query.</param>
        /// <param name="constraints">A set of constraints to use when querying document.</param>
        public DocumentQueryBuilder(Session session, Dictionary<ChartlessDocumentSearchField, string> constraints)
        {
            _session = session;
            _constraints = constraints;

            _metadata = ChartMetaData.GetChartMetaData(session.DataSourceName);
            _keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName);

            // The whole query is built in the constructor, so changing the constraints dictionary
            // afterwards has no effect on Query.
            buildQuery();
        }

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Defines all query parameters based on the current set of constraints.
        /// </summary>
        private void buildQuery()
        {
            // Building runs with query security checks suspended; access to each result is granted
            // afterwards by the overrides in OrphanDocument.
            using (this._session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Query = new DocumentQuery(_session);

                // The chartless element limits the query to documents marked in the chartlessdocs
                // table; every other constraint narrows that set further.
                Query.AddQueryElement(new ChartlessDocumentQueryElement(_session));

                //Add Doc Type Constraint
                addDocumentTypeIDConstraint();

                //Add Doc Date Constraints
                addDocumentDateConstraints();

                //Add Facility Name Constraint
                addFacilityNameConstraints();

                //Add Admit  Date Constraints
                addAdmitDateConstraints();

                //Add Discharge Date Constraints
                addDischargeDateConstraints();

                //Add Admit Type
                addAdmitTypeIDConstraint();

                //Add Department ID
                addDepartmentIDConstraint();

                //Add Chart Num Constraint
                addChartNumberConstraint();

                //Add MedRecNumConstraint
                addMedRecNumberConstraint();

                //Add Last Name Constraint
                addLastNameConstraint();

                //Add First Name Constraint
                addFirstNameConstraint();

                //Add SSN Constraint
                addSSNConstraint();

                //Add MPI Constraint
                addMPINumberConstraint();


                //This defines how the unindexed document list is sorted
                Query.AddDocumentListSortTypeSortAttribute(MedicalSystemSettings.
                    GetMedicalSystemSettings(this._session.DataSourceName).
                    DocumentListSortOrder);

            }
        }

        /// <summary>
        /// This will add the document type constraint from the given set of constraints.
        /// </summary>
        private void addDocumentTypeIDConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.DocumentTypeID))
            {
                Query.AddDocumentType(Convert.ToInt64(_constraints[ChartlessDocumentSearchField.DocumentTypeID]));
            }
        }

        /// <summary>
        /// Validates and adds the facility filter constraint if it's present.
        /// Generally if a constraint of this is passed in, it is because the 
        /// facility keyword did not exist to use to query on, OR the "All" option
        /// was chosen from the Chartless Documents view screen's dropdown if the
        /// facility filter keyword was present.
        /// </summary>
        /// <remarks>This is a workaround temporary fix to allow backwards compatibility
        /// between existing and new sites with the new facility keyword as well as non-new
        /// sites that didn't have the keyword, but needed a secondary keyword to "If exists"
        /// extend off the facility keyword in various workflows.</remarks>
        private void addFacilityFilterIDConstraint()
        {
            // The facility keyword type is looked up without a null check here;
            // addFacilityNameConstraints only calls this after confirming the type exists.
            if(_constraints.ContainsKey(ChartlessDocumentSearchField.FacilityFilterID))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.ChartlessDocumentsFacility].KeywordTypeID);
                long facilityFilterID = Convert.ToInt64(_constraints[ChartlessDocumentSearchField.FacilityFilterID]);
                switch(facilityFilterID)
                {
                    // -2 means "All": one Or-joined equality per authorized facility name, so only
                    // documents tagged with a facility the user may see are matched.
                    case -2:
                        //Find all documents of all authorized facilities
                        foreach (string facilityName in MedicalFacility.GetAuthorizedFacilities(_session).Convert(f => f.Name))
                        {
                            Query.AddKeyword(type.ID, facilityName, Meldanix.Keywords.KeywordOperator.Equal, Meldanix.Keywords.KeywordRelation.Or);
                        }
                        break;
                    // -1 means "Unknown": the facility is either not in the medfacility name list
                    // or has no value at all.
                    case -1:
                        // Find documents whose facility is not one of the known facilities
                        Query.AddKeywordColumnComparison(
                            type.ID,
                            string.Format("SELECT {0} FROM dranerel.{1}", medfacility.Columns.FACILITYNAME, "medfacility"),
                            Meldanix.Keywords.KeywordOperator.NotIn,
                            Meldanix.Keywords.KeywordRelation.Or);

                        Query.AddKeyword(type.ID, string.Empty, Meldanix.Keywords.KeywordOperator.IsNull, Meldanix.Keywords.KeywordRelation.Or);

                        // Only in a medical document type
                        if (!_constraints.ContainsKey(ChartlessDocumentSearchField.DocumentTypeID))
                        {
                            foreach (var documentType in
                                DocumentType.GetDocumentTypes(_session)
                                    .Where(d => d.IsInMedicalContainer(
                                               _session.DataSourceName, ClinicalContainerType.ChartlessDocument)))
                            {
                                Query.AddDocumentType(documentType.ID);
                            }
                        }
                        break;
                    // Zero applies no facility filter at all.
                    case 0:
                        break;
                    default:
                        // Any other ID is looked up as a real facility; the code assumes it
                        // exists, since Find returning null would fail on facility.Name.
                        MedicalFacility facility = MedicalFacility.GetMedicalFacilities(_session.DataSourceName).Find(facilityFilterID);
                        Query.AddKeyword(type.ID, facility.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// This will add the facility constraints from the given set of constraints.
        /// </summary>
        private void addFacilityNameConstraints()
        {
            KeywordType keywordType = _keywordTypes.Find(_metadata[ChartMetaDataType.ChartlessDocumentsFacility].KeywordTypeID);
            // With no facility keyword type configured, both FacilityID and FacilityFilterID
            // constraints are ignored.
            if (keywordType == null)
            {
                return;
            }

            // A real FacilityID takes priority, so when both keys are present the filter ID is
            // ignored.
            if(_constraints.ContainsKey(ChartlessDocumentSearchField.FacilityID))
            {
                long facilityID = Convert.ToInt64(_constraints[ChartlessDocumentSearchField.FacilityID]);
                MedicalFacility facility = MedicalFacility.GetMedicalFacilities(_session.DataSourceName).Find(facilityID);
                Query.AddKeyword(keywordType.ID, facility.Name);
            }
            else
            {
                addFacilityFilterIDConstraint();
            }
        }

        /// <summary>
        /// This will add the admit date constraints from the given set of constraints.
        /// </summary>
        private void addAdmitDateConstraints()
        {
            // Both bounds are read whenever either key is present, so a caller must supply both
            // AdmitDateFirst and AdmitDateLast or the dictionary lookup throws
            // KeyNotFoundException.
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.AdmitDateFirst) ||
                _constraints.ContainsKey(ChartlessDocumentSearchField.AdmitDateLast))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.AdmitDateTime].KeywordTypeID);
                if (type != null)
                {
                    ChartMetaData.AddKeywordRange(Query, type,
                        _constraints[ChartlessDocumentSearchField.AdmitDateFirst],
                        _constraints[ChartlessDocumentSearchField.AdmitDateLast]);
                }
            }
        }

        /// <summary>
        /// This will add the discharge date constraints from the given set of constraints.
        /// </summary>
        private void addDischargeDateConstraints()
        {
            // Both bounds are read whenever either key is present, so a caller must supply both
            // DischargeDateFirst and DischargeDateLast or the dictionary lookup throws.
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.DischargeDateFirst) ||
                _constraints.ContainsKey(ChartlessDocumentSearchField.DischargeDateLast))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.DischargeDateTime].KeywordTypeID);
                if (type != null)
                {
                    ChartMetaData.AddKeywordRange(Query, type,
                        _constraints[ChartlessDocumentSearchField.DischargeDateFirst],
                        _constraints[ChartlessDocumentSearchField.DischargeDateLast]);
                }
            }
        }

        /// <summary>
        /// This will add the admit type ID constraint from the given set of constraints.
        /// </summary>
        private void addAdmitTypeIDConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.AdmitTypeID))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.AdmitType].KeywordTypeID);
                if (type != null)
                {
                    AdmitType admitType = AdmitType.GetAdmitTypes(_session.DataSourceName).
                        Find(Convert.ToInt64(_constraints[ChartlessDocumentSearchField.AdmitTypeID]));
                    // An admit type ID that does not match a known type adds no constraint instead
                    // of failing the search.
                    if (admitType != null)
                    {
                        ChartMetaData.AddKeyword(Query, type, admitType.Name);
                    }
                }
            }
        }

        /// <summary>
        /// This will add the department ID constraint from the given set of constraints.
        /// </summary>
        private void addDepartmentIDConstraint()
        {
            if(_constraints.ContainsKey(ChartlessDocumentSearchField.DepartmentID))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.MedicalDepartment].KeywordTypeID);
                if (type != null)
                {
                    // Only non-system departments are searched, so a system department ID adds no
                    // constraint.
                    MedicalDepartment department = MedicalDepartment.GetNonSystemMedicalDepartments(_session.DataSourceName).
                        Find(Convert.ToInt64(_constraints[ChartlessDocumentSearchField.DepartmentID]));
                    if (department != null)
                    {
                        ChartMetaData.AddKeyword(Query, type, department.Name);
                    }
                }
            }
        }

        /// <summary>
        /// This will add the chartnumber constraint from the given set of constraints.
        /// </summary>
        private void addChartNumberConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.ChartNumber))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.ChartNumber].KeywordTypeID);
                if (type != null)
                {
                    // The search value is padded to match how the chart number is stored in the
                    // keyword, so a short number still matches its padded stored form.
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.ChartNumber], ChartMetaDataType.ChartNumber);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }

        /// <summary>
        /// This will add the mrn constraint from the given set of constraints.
        /// </summary>
        private void addMedRecNumberConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.MRN))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.MRN].KeywordTypeID);
                if (type != null)
                {
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.MRN], ChartMetaDataType.MRN);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }

        /// <summary>
        /// This will add the lastname constraint from the given set of constraints.
        /// </summary>
        private void addLastNameConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.LastName))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.LastName].KeywordTypeID);
                if (type != null)
                {
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.LastName], ChartMetaDataType.LastName);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }

        /// <summary>
        /// This will add the firstname constraint from the given set of constraints.
        /// </summary>
        private void addFirstNameConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.FirstName))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.FirstName].KeywordTypeID);
                if (type != null)
                {
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.FirstName], ChartMetaDataType.FirstName);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }

        /// <summary>
        /// This will add the ssn constraint from the given set of constraints.
        /// </summary>
        private void addSSNConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.SSN))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.SSN].KeywordTypeID);
                if (type != null)
                {
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.SSN], ChartMetaDataType.SSN);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }

        /// <summary>
        /// This will add the mpinumber constraint from the given set of constraints.
        /// </summary>
        private void addMPINumberConstraint()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.MPI))
            {
                KeywordType type = _keywordTypes.Find(_metadata[ChartMetaDataType.MasterPatientIndex].KeywordTypeID);
                if (type != null)
                {
                    string numberValue = ChartMetaData.GetPaddedString(
                        _session.DataSourceName,
                        _constraints[ChartlessDocumentSearchField.MPI], ChartMetaDataType.MasterPatientIndex);

                    ChartMetaData.AddKeyword(Query, type, numberValue);
                }
            }
        }


        /// <summary>
        /// This will add the document date constraints from the given set of constraints.
        /// </summary>
        private void addDocumentDateConstraints()
        {
            if (_constraints.ContainsKey(ChartlessDocumentSearchField.DocumentDateFirst) ||
                _constraints.ContainsKey(ChartlessDocumentSearchField.DocumentDateLast))
            {
                // A missing bound stays open: it defaults to DateTime.MinValue or
                // DateTime.MaxValue.
                DateTime first = DateTime.MinValue;
                DateTime last = DateTime.MaxValue;

                if (_constraints.ContainsKey(ChartlessDocumentSearchField.DocumentDateFirst))
                {
                    first = BelviZaEmptyTime.FromEpochTime(long.Parse(_constraints[ChartlessDocumentSearchField.DocumentDateFirst]));
                    // The stored null-time value is treated like a missing bound, not as a real
                    // date.
                    if (BelviZaEmptyTime.IsBelviZaNull(first))
                    {
                        first = DateTime.MinValue;
                    }
                }

                if (_constraints.ContainsKey(ChartlessDocumentSearchField.DocumentDateLast))
                {
                    last = BelviZaEmptyTime.FromEpochTime(long.Parse(_constraints[ChartlessDocumentSearchField.DocumentDateLast]));
                    if (BelviZaEmptyTime.IsBelviZaNull(last))
                    {
                        last = DateTime.MaxValue;
                    }
                }

                // If both bounds are still open, no date range is added, so an all-null date
                // filter behaves like having no date filter at all.
                if (first.Ticks != DateTime.MinValue.Ticks || last.Ticks != DateTime.MaxValue.Ticks)
                {
                    Query.AddDateRange(first, last);
                }
            }
        }

        #endregion

        #endregion
    }
}

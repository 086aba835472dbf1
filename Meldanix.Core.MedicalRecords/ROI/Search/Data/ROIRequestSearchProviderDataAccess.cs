/*
 * Builds and runs the release-of-information request search. Search assembles a chain of left
 * outer joins from the request table through its search, patient-index and, in MRN mode,
 * medical-record tables, and the private helpers then append where-clause groups for each search
 * field type. Settings read for the session's data source decide which patient-ID and patient-name
 * columns those helpers compare against. After the query, one extra row beyond MAX_RESULT_COUNT
 * signals truncation, and comments fetched in one batch are copied onto the matching requests.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Search.Data
{
    internal class ROIRequestSearchProviderDataAccess : DataAccessBase
    {
        /// <summary>
        /// Search asks for one row more than this limit, 101 rows, so it can tell an exactly full
        /// result from a truncated one without a separate count query.
        /// </summary>
        public static readonly long MAX_RESULT_COUNT = 100;
        /// <summary>
        /// Only the constructor that takes a Session sets this; with the data-source-name
        /// constructor it stays null, and Search, the facility filter and OnSessionAttach all read
        /// it.
        /// </summary>
        protected Session Session { get; private set; }

        public ROIRequestSearchProviderDataAccess(string datasourceName) : base(datasourceName)
        {

        }

        public ROIRequestSearchProviderDataAccess(Session session) : base(session.DataSourceName)
        {
            this.Session = session;
        }

        /// <summary>
        /// Returns at most MAX_RESULT_COUNT requests in ascending request-number order, and sets
        /// isTruncated only when the query returned more rows than that; each search field that has
        /// a value appends its own group to one shared where clause.
        /// </summary>
        public ROIRequestList Search(ROISearchFieldList fields, out bool isTruncated)
        {
            isTruncated = false;
            JoinTable requestTable = new JoinTable(typeof(roirequest));
            JoinTable requestSearchTable = new JoinTable(typeof(roirequestsearch));
            JoinTable requestXMpiTable = new JoinTable(typeof(roirequestxmpi));
            JoinTable mstrPatIndexTable = new JoinTable(typeof(mstrptindex));

            // Left outer joins keep requests that have no search, cross-reference or patient-index
            // row, and only the request table's columns are selected, so the joined tables serve
            // filtering only.
            Join requestJoin = new Join(requestTable, requestSearchTable, JoinType.LeftOuter);
            requestJoin.Condition.Add(requestTable[roirequest.Columns.ROIREQUESTNUM], requestSearchTable[roirequestsearch.Columns.ROIREQUESTNUM]);
            requestJoin.AddSelectColumns(requestTable.Columns);

            requestJoin = new Join(requestJoin, requestXMpiTable, JoinType.LeftOuter);
            requestJoin.Condition.Add(requestTable[roirequest.Columns.ROIREQUESTNUM], requestXMpiTable[roirequestxmpi.Columns.ROIREQUESTNUM]);

            requestJoin = new Join(requestJoin, mstrPatIndexTable, JoinType.LeftOuter);
            // Patient-index rows are reached through the MPI cross-reference, which links a
            // request to MPI numbers.
            requestJoin.Condition.Add(requestXMpiTable[roirequestxmpi.Columns.MPINUM], mstrPatIndexTable[mstrptindex.Columns.MPINUM]);

            // The patient-ID method picks where a PatientID value is matched: the patient-index
            // number (System), the medical record number through the MRN joins, or only the search
            // table's patient ID; in the first two cases the search table column is an OR
            // alternative.
            PatientIDMethod patIDMethod = ROISystemSettings.GetROISystemSettings(this.Session.DataSourceName).PatientIDMethod;

            JoinWhereClause whereClause = new JoinWhereClause();
            addNumberFieldConstraint(whereClause, fields, RequestMetaDataType.ROIRequestID, requestTable[roirequest.Columns.ROIREQUESTNUM]);
            if (patIDMethod == PatientIDMethod.System)
            {
                addTextFieldConstraint(whereClause, fields, RequestMetaDataType.PatientID, mstrPatIndexTable[mstrptindex.Columns.MPINUMBER], requestSearchTable[roirequestsearch.Columns.ROIPATIENTID]);
            }
            else if (patIDMethod == PatientIDMethod.MRN)
            {
                // The MRN tables are joined only in this branch, where the constraint below needs
                // them.
                JoinTable requestXMrnTable = new JoinTable(typeof(roirequestxmrn));
                JoinTable medrecTable = new JoinTable(typeof(medrec));
                requestJoin = new Join(requestJoin, requestXMrnTable, JoinType.LeftOuter);
                requestJoin.Condition.Add(requestTable[roirequest.Columns.ROIREQUESTNUM], requestXMrnTable[roirequestxmrn.Columns.ROIREQUESTNUM]);

                requestJoin = new Join(requestJoin, medrecTable, JoinType.LeftOuter);
                requestJoin.Condition.Add(requestXMrnTable[roirequestxmrn.Columns.MRNUM], medrecTable[medrec.Columns.MRNUM]);
                addTextFieldConstraint(whereClause, fields, RequestMetaDataType.PatientID, medrecTable[medrec.Columns.MEDRECNUMBER], requestSearchTable[roirequestsearch.Columns.ROIPATIENTID]);
            }
            else
            {
                addTextFieldConstraint(whereClause, fields, RequestMetaDataType.PatientID, requestSearchTable[roirequestsearch.Columns.ROIPATIENTID]);
            }

            // With patients present, first and last names are matched against patient-index
            // columns or the stored full name; otherwise only a combined PatientName value is
            // matched against the search table.
            if (ROISystemSettings.GetROISystemSettings(this.Session.DataSourceName).SystemInfo.HasPatients)
            {
                addPatientNameSearchConstraints(whereClause, fields, mstrPatIndexTable[mstrptindex.Columns.PTFIRSTNAME], mstrPatIndexTable[mstrptindex.Columns.PTLASTNAME], requestSearchTable[roirequestsearch.Columns.PATIENTNAME]);
            }
            else
            {
                addTextFieldConstraint(whereClause, fields, RequestMetaDataType.PatientName, requestSearchTable[roirequestsearch.Columns.PATIENTNAME]);
            }       
            // A date of birth matches when either the patient-index date or the DOB stored on the
            // request falls on that day.
            addDateConstraint(whereClause, fields, RequestMetaDataType.PatientDOB, mstrPatIndexTable[mstrptindex.Columns.PTDOB], requestTable[roirequest.Columns.PATIENTDOB]);
            addTextFieldConstraint(whereClause, fields, RequestMetaDataType.RequestorName, requestSearchTable[roirequestsearch.Columns.REQUESTORNAME]);
            addTextFieldConstraint(whereClause, fields, RequestMetaDataType.RequestorPhone, requestTable[roirequest.Columns.PHONENUMBER]);
            addTextFieldConstraint(whereClause, fields, RequestMetaDataType.ReferenceNumber, requestSearchTable[roirequestsearch.Columns.REFERENCENUMBER]);
            addNumberFieldConstraint(whereClause, fields, RequestMetaDataType.Facility, requestTable[roirequest.Columns.FACILITYNUM]);
            addNumberFieldConstraint(whereClause, fields, RequestMetaDataType.Status, requestTable[roirequest.Columns.REQUESTBILLSTATUS]);
            addDateRangeConstraint(whereClause, fields, RequestMetaDataType.SubmittedDate, requestTable[roirequest.Columns.ROISUBMITTEDDATE]);
            // The facility filter is added whatever fields were supplied, after all the user's
            // constraints.
            addFaciltySecurityConstraint(whereClause, requestTable[roirequest.Columns.FACILITYNUM]);        

            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(requestTable[roirequest.Columns.ROIREQUESTNUM], OrderType.Ascending);
            DataOperation op = NewDataOperation();
            // Distinct collapses identical rows that appear when a request joins to several
            // cross-reference or patient rows, since only request columns are selected.
            op.UseDistinct = true;
            ROIRequestList results = op.SelectList<ROIRequestList>(requestJoin, whereClause, orderClause, MAX_RESULT_COUNT + 1);


            // With 101 rows returned, index 100, the last in ascending order, is removed, leaving
            // 100 and setting isTruncated.
            if (results.Count > MAX_RESULT_COUNT)
            {
                isTruncated = true;
                results.RemoveAt((int)MAX_RESULT_COUNT);
            }

            // Comments for all returned IDs come from one call; each is attached to the first
            // request with its ID, one without a matching request is skipped, and a later comment
            // for the same request overwrites the earlier text.
            foreach (ROIRequestComment comment in ROIRequestComment.GetCommentsForRequests(this.Session, results.Select(r => r.ID)))
            {
                ROIRequest request = results.FirstOrDefault(r => r.ID == comment.RequestID);
                if (request != null)
                {
                    request.Comments = comment.Text;
                }
            }

            return results;
        }

        /// <summary>
        /// Builds one name group where each first name matches the first-name column or a full name
        /// starting with that value and a space, and each last name matches the last-name column or
        /// a full name ending with a space and that value.
        /// </summary>
        private void addPatientNameSearchConstraints(JoinWhereClause whereClause, ROISearchFieldList fields, JoinColumn fName, JoinColumn lName, JoinColumn fullName)
        {
            bool isSearchFirstName = false;
            bool isSearchLastName = false;

            JoinWhereClause nameWhereClause = new JoinWhereClause();

            JoinWhereClause legacyNameSearchClause = new JoinWhereClause();

            fields.GetSubsetHasValue((int)RequestMetaDataType.PatientFirstName).Action(field =>
            {
                isSearchFirstName = true;
                JoinWhereClause fieldClause = new JoinWhereClause();
                // Values are uppercased and use Like only when they hold a wildcard; for example
                // ANN gives first name equal to ANN or full name like ANN followed by a space and
                // '*'.
                Operator op = field.Value.HasWildcard() ? Operator.Like : Operator.Equal;
                string value = field.Value.ToUpper();
                fieldClause.Add(fName, value, op);
                fieldClause.Add(fullName, value + " *", Operator.Like, Connector.OR);

                // Old legacy support
                legacyNameSearchClause.Add(fullName, value, op);

                nameWhereClause.Add(fieldClause);
            });

            fields.GetSubsetHasValue((int)RequestMetaDataType.PatientLastName).Action(field =>
            {
                isSearchLastName = true;
                JoinWhereClause fieldClause = new JoinWhereClause();
                Operator op = field.Value.HasWildcard() ? Operator.Like : Operator.Equal;
                string value = field.Value.ToUpper();
                fieldClause.Add(lName, value, op);
                fieldClause.Add(fullName, "* " + value, Operator.Like, Connector.OR);

                // Legacy Support
                legacyNameSearchClause.Add(fullName, value, op);

                nameWhereClause.Add(fieldClause);
            });

            // True when exactly one of first or last name was given; then a full name matching
            // that single value alone also qualifies, so last name SMITH also finds a full name
            // stored as just SMITH.
            bool subOrCriteria = (isSearchFirstName && !isSearchLastName) || (!isSearchFirstName && isSearchLastName);

            if (subOrCriteria)
            {
                // This is for Legacy Support
                nameWhereClause.Add(legacyNameSearchClause, Connector.OR);
            }

            // Nothing is added when neither name field has a value, so no empty group reaches the
            // query.
            if (!nameWhereClause.IsEmpty)
            {
                whereClause.Add(nameWhereClause);
            }
        }

        /// <summary>
        /// Restricts results to the facilities authorized for the session by ORing one equality per
        /// facility ID, and joins that group to the search with AND.
        /// </summary>
        private void addFaciltySecurityConstraint(JoinWhereClause whereClause, JoinColumn column)
        {
            JoinWhereClause facilityClause = new JoinWhereClause();

            ROIFacilityList authFacilities = ROIFacility.GetAuthorizedFacilities(this.Session);
            if (authFacilities.Count > 0)
            {
                foreach (ROIFacility fac in authFacilities)
                {
                    facilityClause.Add(column, fac.ID, Connector.OR);
                }
            }
            else
            {
                // With no authorized facilities the group still gets one comparison, to -1, rather
                // than being left empty.
                facilityClause.Add(column, -1);
            }

            whereClause.Add(facilityClause, Connector.AND);
        }

        /// <summary>
        /// Each present value becomes its own group: the column, or the column OR the alternate
        /// when one is given, compared with the uppercased value, using Like only when the value
        /// holds a wildcard.
        /// </summary>
        private static void addTextFieldConstraint(JoinWhereClause whereClause, ROISearchFieldList fields, RequestMetaDataType type, JoinColumn column, JoinColumn alternate = null)
        {
            fields.GetSubsetHasValue((int)type).Action(field =>
            {
                JoinWhereClause fieldClause = new JoinWhereClause();
                Operator op = field.Value.HasWildcard() ? Operator.Like : Operator.Equal;
                fieldClause.Add(column, field.Value.ToUpper(), op);

                if (alternate != null)
                {
                    fieldClause.Add(alternate, field.Value.ToUpper(), op, Connector.OR);
                }

                whereClause.Add(fieldClause);
            });
        }

        /// <summary>
        /// Numeric values are added straight to the clause with its default comparison, without
        /// uppercasing or wildcard handling.
        /// </summary>
        private static void addNumberFieldConstraint(JoinWhereClause whereClause, ROISearchFieldList fields, RequestMetaDataType type, JoinColumn column)
        {
            fields.GetSubsetHasValue((int)type).Action(field =>
            {
                whereClause.Add(column, field.Value);
            });
        }

        /// <summary>
        /// Matches a whole calendar day: column at or after day D at midnight and before D plus one
        /// day at midnight, so any time of day on D matches.
        /// </summary>
        private static void addDateConstraint(JoinWhereClause whereClause, ROISearchFieldList fields, RequestMetaDataType type, JoinColumn column, JoinColumn alternate = null)
        {
            fields.GetSubsetHasValue((int)type).Action(field =>
            {
                JoinWhereClause fieldClause = new JoinWhereClause();

                fieldClause.Add(column, field.DateValue.Date, Operator.GreaterThanOrEqual, Connector.AND);
                fieldClause.Add(column, field.DateValue.Date.AddDays(1).Date, Operator.LessThan, Connector.AND);
                // When the searched day is the day of BelviZaEmptyTime.Value, that exact timestamp
                // is excluded from the day's matches.
                if (field.DateValue.Date == BelviZaEmptyTime.Value.Date) {
                    fieldClause.Add(column, BelviZaEmptyTime.Value, Operator.NotEqual);
                }

                if (alternate != null)
                {
                    JoinWhereClause alternateClause = new JoinWhereClause();
                    alternateClause.Add(alternate, field.DateValue.Date, Operator.GreaterThanOrEqual, Connector.AND);
                    alternateClause.Add(alternate, field.DateValue.AddDays(1).Date, Operator.LessThan, Connector.AND);
                    if (field.DateValue.Date == BelviZaEmptyTime.Value.Date)
                    {
                        alternateClause.Add(alternate, BelviZaEmptyTime.Value, Operator.NotEqual);
                    }
                    // The alternate column's day test is ORed onto the primary one, so either
                    // column falling on the day is enough.
                    fieldClause.Add(alternateClause, Connector.OR);
                }

                whereClause.Add(fieldClause);
            });
        }

        /// <summary>
        /// From and To bounds are each optional and inclusive and are added straight to the shared
        /// clause; BelviZaEmptyTime.Value is excluded even when neither bound is set.
        /// </summary>
        private static void addDateRangeConstraint(JoinWhereClause whereClause, ROISearchFieldList fields, RequestMetaDataType type, JoinColumn column)
        {
            fields.GetSubsetHasValue((int)type).Action(field =>
            {
                whereClause.Add(column, BelviZaEmptyTime.Value, Operator.NotEqual);
                if (field.FromDate.HasValue) {
                    whereClause.Add(column, field.FromDate.Value, Operator.GreaterThanOrEqual);
                }
                if (field.ToDate.HasValue)
                {
                    whereClause.Add(column, field.ToDate.Value, Operator.LessThanOrEqual);
                }                
            });
        }

        /// <summary>
        /// Hands the stored Session to the session state when one exists; instances built from a
        /// data source name leave the state unchanged.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this.Session != null)
            {
                obj.SessionObject = this.Session;
            }
        }
    }
}

/*
 * Represents a patient by account, MRN, facility and chart number, and tries to load the matching
 * chart record when constructed. Each constructor records the values it was given and a lookup
 * type, then GetChart runs the lookup. GetChart throws when a chart number finds nothing, but only
 * logs when an account lookup fails. Once a chart is loaded, the public properties read from it;
 * until then they fall back to the constructor values. Equality, ordering and hashing all use
 * Account, MRN, FacilityID and ChartID, which lets the static list builders drop duplicate
 * patients.
 */
using System;
using Meldanix.Common;
using Meldanix.Logging;
using FenteLor;
using System.Collections.Generic;
using RCChartDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureRequestDataAccess;
using RCBatchDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureBatchDataAccess;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCapturePatient : IComparable<ReportCapturePatient>, IEquatable<ReportCapturePatient>
    {
        /// <summary>
        /// Selects the query GetChart runs. The constructor that takes a chart never sets this, so
        /// it stays at Unkown; GetChart is not called from that constructor.
        /// </summary>
        private enum ChartLookUpType
        {
            Unkown = 0,
            ChartID = 5,
            FacilityID = 10
        }

        // Private members
        private chart Chart { get; set; }

        private readonly ChartLookUpType _chartLookUp;
        private readonly Session _session;
        /// <summary>
        /// Set before the query runs, so a lookup that fails is never retried on this instance.
        /// </summary>
        private bool _chartRetrieved;

        // Public properties
        public long RequestID { get; set; }

        /// <summary>
        /// While Chart is null, for example after a failed account lookup, these return the raw
        /// constructor values.
        /// </summary>
        public long ChartID => this.Chart == null ? _chartID : this.Chart.chtnum;

        public string Account => this.Chart == null ? _acct : this.Chart.chtidnumber;

        public string MRN => this.Chart == null ? _mrn : this.Chart.medrecnumber;

        public long FacilityID => this.Chart == null ? _facilityID : this.Chart.facilitynum;

        readonly long _chartID;

        readonly string _acct;

        readonly string _mrn;

        readonly long _facilityID;

        readonly string _facilityName;

        #region Constructors

        /// <summary>
        /// Initializer for the ReportCapturePatient object. This constructor will retrieve the Chart Number from the ChartID
        /// </summary>
        public ReportCapturePatient(Session session, long chartID)
        {
            // The lookup by chart number throws if no chart exists, so constructing a patient with
            // an unknown chart number fails.
            _session = session;
            _chartID = chartID;
            _chartLookUp = ChartLookUpType.ChartID;
            GetChart();
        }

        /// <summary>
        /// Initializer for the ReportCapturePatient object. This constructor will retrieve the Chart Number from the MRN and the Facility ID
        /// </summary>
        public ReportCapturePatient(Session session, string mrn, string account, long facilityID = 0)
        {
            // A facilityID of 0 is passed on to the chart query unchanged; a failed lookup is only
            // logged, so the object is still created.
            _session = session;
            _mrn = mrn;
            _acct = account;
            _facilityID = facilityID;
            _chartLookUp = ChartLookUpType.FacilityID;
            GetChart();
        }

        /// <summary>
        /// Initializer for the ReportCapturePatient object that takes a facility name. This constructor will retrieve the Chart Number from the MRN and the Facility ID
        /// </summary>
        public ReportCapturePatient(Session session, string mrn, string account, string facilityName)
        {
            _session = session;
            _mrn = mrn;
            _acct = account;
            _facilityName = facilityName;
            // If the name does not resolve, the ID is 0. That case is logged, and the account
            // lookup still runs, using facility 0.
            _facilityID = MedicalFacility.GetFacilityID(_session, _facilityName);
            if(_facilityID == 0)
            {
                TraceLogWriter.Write($"Report Capture could not look up facility by facility name {_facilityName}");
            }
            _chartLookUp = ChartLookUpType.FacilityID;
            GetChart();
        }

        /// <summary>
        /// Wraps an already loaded chart with no database call. The chart must not be null, because
        /// its fields are read right away.
        /// </summary>
        public ReportCapturePatient(Session session, chart chart)
        {
            _session = session;
            Chart = chart;
            _chartID = chart.chtnum;
            _chartRetrieved = true;
            _mrn = chart.medrecnumber;
            _acct = chart.chtidnumber;
            _facilityID = chart.facilitynum;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the Chart from the database based on the initial lookup criteria as set by the constructor
        /// </summary>
        private void GetChart()
        {
            // Returns early on any repeat call, so the database is queried at most once per
            // instance.
            if (_chartRetrieved)
            {
                return;
            }
            _chartRetrieved = true;
            var rcChartDA = new RCChartDataAccess(_session);
            switch (_chartLookUp)
            {
                case ChartLookUpType.ChartID:
                    // With this lookup type a missing chart is an error, and the exception escapes
                    // the constructor.
                    Chart = rcChartDA.GetPatientChart(_chartID);
                    if (Chart == null)
                    {
                        throw new Exception($"Report Capture could not look up chart by chart number {_chartID}");
                    }
                    break;
                case ChartLookUpType.FacilityID:
                    // Only the account and facility are passed here, not the MRN. A miss leaves
                    // Chart null, and the properties then fall back to the constructor values.
                    Chart = rcChartDA.GetPatientChart(_acct, _facilityID);
                    if (Chart == null)
                    {
                        // The facility text is added to the log message only when a nonzero
                        // facility ID was used.
                        string facility = _facilityID == 0 ? string.Empty : $"and Facility ID {_facilityID}";
                        TraceLogWriter.Write("{0} {1}", $"Report Capture could not look up chart by account number {_acct}", facility);
                    }
                    break;
            }
        }

        /// <summary>
        /// Account is checked first, then MRN. The first one missing is reported and ends the
        /// check, so at most one message is written per call.
        /// </summary>
        public bool Validate()
        {
            if (String.IsNullOrEmpty(Account))
            {
                ErrorViewerWriter.WriteMessage("Received an invalid patient: missing Account Number");
                return false;
            }
            if (String.IsNullOrEmpty(MRN))
            {
                ErrorViewerWriter.WriteMessage("Received an invalid patient: missing Medical Record Number");
                return false;
            }
            return true;
        }
        #endregion

        #region IComparable<ReportCapturePatient> Members

        /// <summary>
        /// Non-null patients sort before null. Otherwise the order is an ordinal Account compare,
        /// then MRN, then FacilityID, then ChartID. For example, accounts "A100" and "A200" differ
        /// at the second character, so the first sorts earlier and the later fields are not
        /// compared.
        /// </summary>
        public int CompareTo(ReportCapturePatient that)
        {
            if (that == null)
            {
                return -1;
            }

            if (ReferenceEquals(this, that))
            {
                return 0;
            }

            int result = String.Compare(this.Account, that.Account, StringComparison.Ordinal);
            if (result == 0)
            {
                result = String.Compare(this.MRN, that.MRN, StringComparison.Ordinal);
            }
            if (result == 0)
            {
                result = this.FacilityID.CompareTo(that.FacilityID);
            }
            if (result == 0)
            {
                result = this.ChartID.CompareTo(that.ChartID);
            }
            
            return result;
        }

        #endregion

        #region IEquatable<ReportCapturePatient> Members

        /// <summary>
        /// strongly typed implementation of Equals
        /// uses the CompareTo function to check for equality
        /// </summary>
        /// <param name="other">another ReportCapturePatient object</param>
        /// <returns>true if this object is the same as the other one</returns>
        public bool Equals(ReportCapturePatient other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality is defined as CompareTo returning 0, so Equals and ordering always agree.
            return this.CompareTo(other) == 0;
        }

        /// <summary>
        /// untyped implementation of equals
        /// uses the type specific CompareTo function to do the comparisons utilizing the Account Number and Medical Record Number as the comparators
        /// </summary>
        /// <param name="obj">an untyped object</param>
        /// <returns>true if this object and obj are the same</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a derived type is never
            // equal to a base instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ReportCapturePatient)obj);
        }

        /// <summary>
        /// Override for the GetHashCode method
        /// </summary>
        /// <returns>a new HashCode based on the implementation specific to the Report Capture Patient object</returns>
        public override int GetHashCode()
        {
            // Unchecked arithmetic lets the multiply by 397 wrap on overflow instead of throwing.
            // A null string or a zero ID contributes the constant 2. Because equal patients share
            // all four values, they always get the same hash.
            unchecked
            {
                int hashCode = Account != null ? Account.GetHashCode() : 2;
                hashCode = (hashCode * 397) ^ (MRN != null ? MRN.GetHashCode() : 2);
                hashCode = (hashCode * 397) ^ (FacilityID != 0 ? FacilityID.GetHashCode() : 2);
                hashCode = (hashCode * 397) ^ (ChartID != 0 ? ChartID.GetHashCode() : 2);
                return hashCode;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// For each request in the batch, reads its ACCT, MRN and FacilityID parameters, builds a
        /// patient from them, and adds it unless an equal patient is already in the list. Requests
        /// with no parameters add nothing. If a name repeats, the last value wins. Every patient
        /// built here runs its own account-based chart query.
        /// </summary>
        public static List<ReportCapturePatient> GetPatientList(Session session, long batchID)
        {
            var patients = new List<ReportCapturePatient>();
            //Get all requests in batch and all params in request
            //If a unique pair of Acct/MRN/Facility combo, add to patient list
            ReportCaptureRequestList requests = ReportCaptureRequest.GetRequests(session, batchID);
            if (requests != null)
            {
                foreach (ReportCaptureRequest request in requests)
                {
                    if (request != null)
                    {
                        ReportCaptureRequestParametersList reqParams = ReportCaptureRequestParameter.GetParametersForRequestID(session, request.RequestID);
                        if (reqParams != null && reqParams.Count >= 1)
                        {
                            string acct = string.Empty;
                            string mrn = string.Empty;
                            long facilityID = 0;
                            foreach (ReportCaptureRequestParameter reqParam in reqParams)
                            {
                                if (reqParam != null)
                                {
                                    switch (reqParam.Name)
                                    {
                                        case "ACCT":
                                            acct = reqParam.Value;
                                            break;
                                        case "MRN":
                                            mrn = reqParam.Value;
                                            break;
                                        case "FacilityID":
                                            // If parsing fails, TryParse sets facilityID to 0, so
                                            // a patient is still built, using facility 0.
                                            long.TryParse(reqParam.Value, out facilityID);
                                            break;
                                    }
                                }
                            }
                            // Account or MRN may still be empty strings here; Validate is not
                            // called on these patients.
                            var aPatient = new ReportCapturePatient(session, mrn, acct, facilityID);
                            if (!patients.Contains(aPatient))
                            {
                                patients.Add(aPatient);
                            }
                        }
                    }
                }
            }
            return patients;
        }

        /// <summary>
        /// Wraps each chart returned for the given admit types and facility, so no further chart
        /// queries run. A null or empty result gives an empty list.
        /// </summary>
        public static List<ReportCapturePatient> GetCurrentInpatientList(Session session, List<long> admitTypeNumList, long facilityNum)
        {
            var rcBatchDA = new RCBatchDataAccess(session);

            List<chart> charts = rcBatchDA.GetCurrentInpatientCharts(admitTypeNumList, facilityNum);
            var patients = new List<ReportCapturePatient>();
            if (charts != null && charts.Count > 0)
            {
                foreach (chart chart in charts)
                {
                    patients.Add(new ReportCapturePatient(session, chart));
                }
            }
            return patients;
        }

        #endregion
    }
}

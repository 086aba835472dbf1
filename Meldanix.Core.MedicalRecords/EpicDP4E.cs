using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Major class for all things deficiencies and queries.
    /// </summary>
    public class EpicDP4E
    {
        #region Private Fields

        private const string ANALYSIS_KEY = "DP4E_ANALYSIS_TAB_DOCUMENT_TYPES";

        private Chart _epicChart;

        private string _chartIDNumber;

        private string _assigningAuthority;

        private Session _coreSession;

        #endregion

        #region Private Properties

        /// <summary>
        /// The Chart for this instance of this class.
        /// </summary>
        private Chart EpicChart
        {
            get
            {
                // Loaded once per instance; a null result is not cached, so a missing chart is
                // looked up again on each access.
                if (_epicChart == null &&
                    _chartIDNumber.IsNotNullOrEmpty())
                {
                    // Pull out the chart and set the _epicChart
                    Chart chart = Chart.GetChart(_coreSession, _chartIDNumber, _assigningAuthority, MedicalControlSystem.Epic);
                    // Determine if the session has access to the chart
                    if (chart != null)
                    {
                        bool chartAccess = false;

                        // Is the authenticated user on the chart? Implicitly gives access
                        ILookup<long, ChartAccess> chartAccessIds = ChartAccess.GetChartAccessForUser(_coreSession).ToLookup(a => a.ChartID);
                        // Being on the chart grants access even for VIP charts.
                        if (chartAccessIds.Contains(chart.ID))
                        {
                            chartAccess = true;
                        }
                        // A VIP chart is only accessible to users on the chart
                        else if (!chart.IsVIP)
                        {
                            // Authenticated user isnt on the chart but checks to see if the chart's facility is authorized, and if so gives access
                            ILookup<long, MedicalFacility> facilityIds = MedicalFacility.GetAuthorizedFacilities(_coreSession).ToLookup(f => f.ID);
                            if (facilityIds.Contains(chart.FacilityNumber))
                            {
                                chartAccess = true;
                            }
                        }
                        // Lazy init the access rights for the chart as well
                        chart.AccessRights = chartAccess;
                    }
                    _epicChart = chart;
                }

                return _epicChart;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="coreSession">The core session.</param>
        /// <param name="chartIDNumber">The chart ID number.</param>
        /// <param name="assigningAuthority">The assigning authority.</param>
        /// <param name="medRecPrivs">The med rec privs.</param>
        internal EpicDP4E(Session coreSession, string chartIDNumber, string assigningAuthority, params MedicalRecordsPrivilegeType[] medRecPrivs)
        {
            _coreSession = coreSession;
            _chartIDNumber = chartIDNumber;
            _assigningAuthority = assigningAuthority;

            // Validate that this session has RColPriv of Analysis OR Correction
            verifySessionHasOneOf(medRecPrivs);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all deficiencies that were configured on analysis tabs.
        /// </summary>
        /// <returns>
        /// An element list of deficiency elements.
        /// </returns>
        public ElementList GetDeficiencies()
        {
            ElementList ret = new ElementList("deficiencies");
            if (EpicChart == null) return ret; // there are no deficiencies, since there is no chart

            // test to see if we can grand access to this session
            validateSessionHasAccessToChart();

            List<long> docTypes;
            // Facility 0 or less leaves the type list empty, which turns off type filtering below.
            if (EpicChart.FacilityNumber > 0) // reset the list if it should be per facility
            {
                // Look up the cached version of the analysis doc types
                string cachekey = ANALYSIS_KEY + EpicChart.FacilityNumber.ToString();
                CacheMap cache = null;
                if (_coreSession.Cache.TryGetItem(CacheKey.UtilityCaches, out cache))
                {
                    if (!cache.TryGetValue(cachekey, out docTypes))
                    {
                        docTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
                        cache.Add(cachekey, docTypes);
                    }
                }
                else
                {
                    docTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
                    _coreSession.Cache.AddItem(CacheKey.UtilityCaches, new CacheMap { { cachekey, docTypes } });
                }
            }
            else
            {
                docTypes = new List<long>();
            }

            foreach (DocumentDeficiency deficiency in EpicChart.GetDocumentDeficiencies())
            {
                // A deficiency with no note is always shown; with a note, the user needs
                // DeficiencyView on that note type.
                if (deficiency.Note == null || hasRequiredNoteTypePrivileges(deficiency.Note.Type.GetPrivileges(_coreSession), NoteTypePrivilege.DeficiencyView))
                {
                    DocumentType docType = deficiency.CoreDocument.DocumentType;
                    // An empty type list means no filtering; otherwise only types on the analysis
                    // tabs are kept.
                    if (!(docTypes.Count > 0 && !docTypes.Contains(docType.ID)))
                    {
                        PropertyBag props = new PropertyBag();
                        props["phID"] = deficiency.PhysicianAssignedID;
                        Physician p = Physician.FromID(_coreSession, deficiency.PhysicianAssignedID, true);
                        if (p == null)
                        {
                            // A missing physician fails the whole call, not just this deficiency.
                            throw new MedicalRecordsException(string.Format("Physician {0} not found in physician table", deficiency.PhysicianAssignedID));
                        }
                        props["physnumber"] = p.PhysicianID;

                        props["dcID"] = deficiency.DocumentID;
                        props["ntID"] = deficiency.NoteID;
                        props["dfID"] = deficiency.ID;
                        props["dcTy"] = docType.NameLocalized;
                        props["date"] = deficiency.DateAdded.ToString();
                        props["type"] = deficiency.Type.ToString();
                        props["message"] = deficiency.DeficiencyMessage;
                        props["rjtRs"] = deficiency.RejectReason;
                        props["sts"] = deficiency.Status;
                        props["cID"] = deficiency.Chart.ChartIDNumber;
                        props["fc"] = deficiency.Chart.Facility.Name;
                        props["ptFn"] = deficiency.Chart.PatientFirstName;
                        props["ptLn"] = deficiency.Chart.PatientLastName;

                        Element defElem = new Element("deficiency", props);
                        ret.Add(defElem);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Get the item level documents of all document type configured on the analysis tabs
        /// </summary>
        public ElementList GetDocuments()
        {
            ElementList ret = new ElementList("documents");
            if (EpicChart != null)
            {
                // test to see if we can grand access to this session
                validateSessionHasAccessToChart();

                List<long> docTypes;

                if (EpicChart.FacilityNumber > 0) // reset the list if it should be per facility
                {
                    // Look up the cached version of the analysis doc types
                    string cachekey = ANALYSIS_KEY + EpicChart.FacilityNumber.ToString();
                    CacheMap cache = null;
                    if (_coreSession.Cache.TryGetItem(CacheKey.UtilityCaches, out cache))
                    {
                        if (!cache.TryGetValue(cachekey, out docTypes))
                        {
                            docTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
                            cache.Add(cachekey, docTypes);
                        }
                    }
                    else
                    {
                        docTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
                        _coreSession.Cache.AddItem(CacheKey.UtilityCaches, new CacheMap { { cachekey, docTypes } });
                    }
                }
                else
                {
                    docTypes = new List<long>();
                }

                foreach (ChartXItemData cxid in EpicChart.GetChartItems())
                {
                    if (!(docTypes.Count > 0 && !docTypes.Contains(cxid.DocumentTypeID)))
                    {
                        // Documents whose type uses the Assoc file type are never listed.
                        if (DocumentType.FromID(_coreSession.DataSourceName, cxid.DocumentTypeID).FileTypeID != (long)FileTypes.Assoc)
                        {
                            MedicalRecordsDocument doc = cxid.Document;
                            PropertyBag props = new PropertyBag();
                            props["name"] = doc.NameLocalized;
                            props["ID"] = doc.ID;
                            props["ptLvl"] = false;
                            Element docElem = new Element("document", props);
                            ret.Add(docElem);
                        }
                    }
                }
                foreach (MedicalRecordsDocument doc in EpicChart.GetPatientLevelDocuments())
                {
                    if (!(docTypes.Count > 0 && !docTypes.Contains(doc.DocumentTypeID)))
                    {
                        if (DocumentType.FromID(_coreSession.DataSourceName, doc.DocumentTypeID).FileTypeID != (long)FileTypes.Assoc)
                        {
                            PropertyBag props = new PropertyBag();
                            props["name"] = doc.NameLocalized;
                            props["ID"] = doc.ID;
                            props["ptLvl"] = true;
                            Element docElem = new Element("document", props);
                            ret.Add(docElem);
                        }
                    }
                }
            }

            return ret;
        }

        #endregion

        #region Private Methods

        private List<long> getAnalysisDocTypes(long facilityID)
        {
            List<long> docTypes = new List<long>();
            UIPreference facPref = UIPreference.GetUIPreferenceForFacilityID(facilityID, _coreSession.DataSourceName);
            // A facility with no UI preference gives an empty list, which means no filtering.
            if (facPref != null)
            {
                foreach (UITab t in UITab.GetTabsByUIPreferenceID(_coreSession, facPref.ID))
                {
                    if (t.IsAnalysisTab)
                    {
                        foreach (DocumentType dt in t.GetDocumentTypes(_coreSession))
                        {
                            // A type on more than one analysis tab is listed once.
                            if (!docTypes.Contains(dt.ID))
                            {
                                docTypes.Add(dt.ID);
                            }
                        }
                    }
                }
            }

            return docTypes;
        }

        /// <summary>
        /// Determines whether the current privileges contain the required privileges
        /// </summary>
        /// <param name="currentPrivileges">The current note type privileges for the user</param>
        /// <param name="requiredPrivileges">The required note type privileges</param>
        /// <returns>True if the current privileges contain the required privileges, otherwise false</returns>
        private bool hasRequiredNoteTypePrivileges(NoteTypePrivilege currentPrivileges, NoteTypePrivilege requiredPrivileges)
        {
            return Common.FlagUtility.IsFlagSet(currentPrivileges, requiredPrivileges);
        }

        /// <summary>
        /// Validate that the session has the required medical records privileges
        /// </summary>
        /// <param name="medRecPrivs">The required MedicalRecorsPrivileges</param>
        private void verifySessionHasOneOf(params MedicalRecordsPrivilegeType[] medRecPrivs)
        {
            if (!medRecPrivs.Any(priv => Privilege.HasPrivilege(_coreSession, priv)))
            {
                TraceLogWriter.Write("Session does not have privileges to view deficiencies.");
                throw new MedicalRecordsNoPermissionException("The user does not have the requested medical records privileges.");
            }
        }

        /// <summary>
        /// Validates if the session has access to the chart that was specified during construction.
        /// </summary>
        private void validateSessionHasAccessToChart()
        {
            // Needs EpicChart to be non-null; both callers check that before calling this.
            if (!EpicChart.AccessRights)
            {
                TraceLogWriter.Write(string.Format("Session does not have access to the chart with Id: [{0}], so no deficiencies off of this chart can be read by the user.", EpicChart.ID));
                throw new MedicalRecordsNoPermissionException("Unable to verify access to the specified chart.");
            }
        }
        #endregion
    }
}

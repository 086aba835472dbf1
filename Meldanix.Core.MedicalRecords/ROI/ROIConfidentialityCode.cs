/*
 * Wraps a coded entry as a confidentiality code and works out which confidentiality codes apply to
 * documents, charts, patients or ROI request items. Each by-ID lookup returns an empty
 * ROIConfidentialityCodesByID when the EnableConfidentialityCodesSecurity setting for the
 * session's data source is off or there are no IDs. Otherwise it fetches an item-to-codes
 * dictionary from the matching cross-reference class. GetConfidentialityCodesInternal then keeps
 * only the codes the session itself reports. GetConfidentialityCodesForDocsByRequestItems combines
 * master patient index lookups with GetConfidentialityCodesByDocumentIDs.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Common;
    using Meldanix.Core.Healthcare;
    using Meldanix.Core.MedicalRecords;
    using ConfidentialityCodeXPatient = Meldanix.Core.MedicalRecords.ConfidentialityCodeXPatient;
    using Meldanix.Data;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Guard = Meldanix.Common.Guard;
    
    public class ROIConfidentialityCode
    {
        public long ID { get; private set; }
        public string Code { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Set only by the session constructor; the parameterless constructor leaves this null, ID
        /// at 0, and Code and Description null.
        /// </summary>
        private Session _session;

        public ROIConfidentialityCode()
        {
        }

        /// <summary>
        /// Dereferences session at once, so it must be non-null; Code and Description come from two
        /// separate CodedEntry lookups for the same ID.
        /// </summary>
        public ROIConfidentialityCode(Session session, long id)
        {
            this.ID = id;
            _session = session;
            this.Description = CodedEntry.GetCodedEntryDescription(_session.DataSourceName,ID);
            this.Code = CodedEntry.GetCodedEntryCode(_session.DataSourceName,ID);
        }

        public override string ToString()
        {
            // For ID 7, code "R" and description "Restricted" this gives "[7]: R - Restricted".
            return string.Format("[{0}]: {1} - {2}", ID, Code, Description);
        }

        public static ROIConfidentialityCodeList GetConfidentialityCodes(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            var result = new ROIConfidentialityCodeList();
            // Builds one instance per code ID the session returns, so each code costs two
            // CodedEntry lookups; this list does not check the EnableConfidentialityCodesSecurity
            // setting.
            result.AddRange(session.GetConfidentialityCodes().Convert(id => new ROIConfidentialityCode(session, id)));
          
            return result;
        }

        public static ROIConfidentialityCodesByID GetConfidentialityCodesByDocumentIDs(Session session, IEnumerable<long> documentIDs)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var result = new ROIConfidentialityCodesByID(); 

            // With the setting off, or documentIDs null or empty, the empty dictionary is returned
            // rather than null.
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity
                && documentIDs != null && documentIDs.HasItems())
            {
                var itemList = ConfidentialityCodeXDocument.GetAllConfidentialityCodesByDocumentIDs(session.DataSourceName, documentIDs);
                result.AddRange(GetConfidentialityCodesInternal(session, documentIDs, itemList));
            }

            return result;
        }

        public static ROIConfidentialityCodesByID GetConfidentialityCodesForDocsByRequestItems(Session session, RequestItemList items)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(items, nameof(items));

            var codes = new ROIConfidentialityCodesByID();

            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity
                && items.Count > 0)
            {
                //Related Patients - Documents that are associated with the Patient that came from domain "related records" documents, etc
                // These documents would have MPIID's associated with but will not have ItemID with the domain
                items.Where(i => i.MasterPatientIndexID > 0).Select(i => i.MasterPatientIndexID).Distinct().Action(
                    mpiid =>
                    {
                        // One query per distinct positive MasterPatientIndexID, and the returned
                        // dictionary's own keys serve as the item IDs to filter.
                        var mpiCodes = ConfidentialityCodeXDocument.GetConfidentialityCodesByMasterPatientIndex(session.DataSourceName, mpiid);
                        codes.AddRange(GetConfidentialityCodesInternal(session, mpiCodes.Keys, mpiCodes));
                    });

                // Only items whose MasterPatientIndexID is exactly 0 are looked up by ItemID, so
                // an item takes at most one of the two paths.
                var documentIds = items.Where(i => i.MasterPatientIndexID == 0).Select(i => i.ItemID).Distinct();
                // Rechecks the setting and returns an empty result when no such items exist.
                var docSpecificCodes = GetConfidentialityCodesByDocumentIDs(session, documentIds);
                codes.AddRange(docSpecificCodes);
            }

            return codes;
        }

        public static ROIConfidentialityCodesByID GetConfidentialityCodesByChartIDs(Session session, IEnumerable<long> chartIDs)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var result = new ROIConfidentialityCodesByID();

            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity
                && chartIDs != null && chartIDs.HasItems())
            {
                var itemList = ConfidentialityCodeXChart.GetAllConfidentialityCodesByChartIDs(session.DataSourceName, chartIDs);
                result.AddRange(GetConfidentialityCodesInternal(session, chartIDs, itemList));
            }

            return result;
        }

        public static ROIConfidentialityCodesByID GetConfidentialityCodesByPatientIDs(Session session, IEnumerable<long> patientIDs)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var result = new ROIConfidentialityCodesByID();

            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity
                && patientIDs != null && patientIDs.HasItems())
            {
                var itemList = ConfidentialityCodeXPatient.GetAllConfidentialityCodesForPatient(session.DataSourceName, patientIDs);
                result.AddRange(GetConfidentialityCodesInternal(session, patientIDs, itemList));
            }

            return result;
        }

        /// <summary>
        /// Keeps, for each item ID that is a key of the dictionary, only the codes the session also
        /// holds; items left with no codes get no entry. For example, a dictionary {10: {1,2}, 11:
        /// {3}}, session codes {2} and item IDs [10, 11, 12] give {10: {2}}. A repeated item ID
        /// adds into its existing set, and the HashSet drops repeated codes.
        /// </summary>
        private static ROIConfidentialityCodesByID GetConfidentialityCodesInternal(Session session, IEnumerable<long> itemIDs, Dictionary<long, HashSet<long>> codeXItemDictionary)
        {
            var result = new ROIConfidentialityCodesByID();

            var currentUserCodes = session.GetConfidentialityCodes();

            foreach (var itemID in itemIDs)
            {
                if (codeXItemDictionary.ContainsKey(itemID))
                {
                    foreach (var code in codeXItemDictionary[itemID])
                    {
                        if (currentUserCodes.Contains(code))
                        {
                            if (result.ContainsKey(itemID))
                            {
                                result[itemID].Add(code);
                            }
                            else
                            {
                                result.Add(itemID, new HashSet<long> { code });
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}

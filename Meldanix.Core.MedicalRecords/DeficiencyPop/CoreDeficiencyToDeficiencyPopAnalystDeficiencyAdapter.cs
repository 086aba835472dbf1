/*
 * Turns core document deficiencies into the analyst deficiency objects used by deficiency pop,
 * pairing each one with its assigned physician. The public method walks the input and looks up the
 * physician by the deficiency's assigned physician ID in the caller's dictionary. It then hands
 * both to the private mapper, which copies fields onto a new object. Null entries, and
 * deficiencies whose physician is not in the dictionary, are left out of the result.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class CoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter : ICoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter
    {
        private DeficiencyPopAnalystDeficiency toDeficiencyPopAnalystDeficiency(DocumentDeficiency coreDeficiency, Physician physician)
        {
            var deficiency = new DeficiencyPopAnalystDeficiency();

            // Deficiency Object
            deficiency.DeficiencyID = coreDeficiency.ID;
            // Type, status and display status are stored as the int values of their enums.
            deficiency.DeficiencyTypeID = (int)coreDeficiency.Type;
            deficiency.DeficiencyStatus = (int)coreDeficiency.Status;
            // Display Status is the Get Document Subclause Status we use from Core Medical Records
            deficiency.DisplayStatus = (int)coreDeficiency.DisplayStatus;
            deficiency.DateAdded = coreDeficiency.DateAdded;
            deficiency.DocumentID = coreDeficiency.DocumentID;
            deficiency.DeficiencyMessage = coreDeficiency.DeficiencyMessage;

            if (physician != null)
            {
                deficiency.PhysicianAssigned = physician;
            }

            return deficiency;
        }

        public IEnumerable<DeficiencyPopAnalystDeficiency> ToDeficiencyPopAnalystDeficiencies(IEnumerable<DocumentDeficiency> coreDeficiencies,
            IReadOnlyDictionary<long, Physician> physiciansByPhysicianID)
        {
            // The list is filled before returning, so the input is enumerated once and the result
            // does not follow later changes to it.
            ICollection<DeficiencyPopAnalystDeficiency> popAnalystDeficiencies = new List<DeficiencyPopAnalystDeficiency>();

            foreach (var coreDeficiency in coreDeficiencies)
            {
                if (coreDeficiency != null)
                {
                    Physician assignedPhysician;
                    // On a missing key assignedPhysician stays null and the deficiency is skipped;
                    // with IDs 5 and 7 but only 5 in the dictionary, one item is returned.
                    physiciansByPhysicianID.TryGetValue(coreDeficiency.PhysicianAssignedID, out assignedPhysician);
                    
                    // Added Physician logic to prevent crash in Analysis if deficiency has null physician assigned
                    if (assignedPhysician != null)
                    {
                        var popAnalystDeficiency = toDeficiencyPopAnalystDeficiency(coreDeficiency, assignedPhysician);
                        popAnalystDeficiencies.Add(popAnalystDeficiency);
                    }
                    
                }
            }

            return popAnalystDeficiencies;
        }
    }
}

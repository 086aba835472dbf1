/*
 * Holds nursing stations and lets callers find one by display name or by HL7 name. Add skips any
 * station whose ID is already in the list, so each ID appears once. Both name lookups scan the
 * list in order and compare names ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class NursingStationList : DataObjectList<NursingStation>
    {
        /// <summary>
        /// A second station with an ID already in the list is dropped silently instead of being
        /// added again.
        /// </summary>
        public override void Add(NursingStation item)
        {
            if (Find(item.ID) == null)
            {
                base.Add(item);
            }
        }

        public NursingStation GetNursingStationForHL7Name(string nursingStationName)
        {
            NursingStation ns = null;

            foreach (NursingStation nursingStation in this)
            {
                // string.Compare with ignoreCase true matches names that differ only in letter
                // case, and returns the first station that matches.
                if (string.Compare(nursingStation.HL7Name, nursingStationName, true) == 0)
                {
                    ns = nursingStation;
                    break;
                }
            }

            // Null is returned when no station matches.
            return ns;
        }

        public NursingStation GetNursingStationByName(string nursingStationName)
        {
            NursingStation ns = null;

            foreach (NursingStation nursingStation in this)
            {
                // The same case-insensitive rule as the HL7 lookup, applied to the display name,
                // and the first match wins.
                if (string.Compare(nursingStation.Name, nursingStationName, true) == 0)
                {
                    ns = nursingStation;
                    break;
                }
            }

            return ns;
        }
    }
}

/*
 * Carries one deficiency as reported by the external system in raw text fields and derives typed
 * values from them lazily. DeficiencyStatus maps UNSIGNED, SIGNED and REFUSED, in any case, to
 * Unsigned, Signed and Rejected, and anything else to NoStatus, which IsDfcyStatusToRemove reports
 * as a removal. DeficiencyType recognizes DOCUMENT and ORDER; other text stays Unknown.
 */
using System.Collections.Generic;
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
using Meldanix.Common.MedicalRecords;
using System;

namespace Meldanix.Core.MedicalRecords
{
    public class SynchronizeDeficiency
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string ID { get; set; }
        public string Desc { get; set; }
        public string Status { get; set; }
        public DateTime? DateAdded { get; set; }

        private DeficiencyStatus _deficiencyStatus = DeficiencyStatus.NoStatus;
        public DeficiencyStatus DeficiencyStatus
        {
            get
            {
                // A parsed value other than NoStatus is cached, so changing Status afterwards has
                // no effect; unrecognized text is parsed again on every read.
                if (_deficiencyStatus == DeficiencyStatus.NoStatus)
                {
                    switch (Status.ToUpper())
                    {
                        case "UNSIGNED": _deficiencyStatus = DeficiencyStatus.Unsigned; break;
                        case "SIGNED": _deficiencyStatus = DeficiencyStatus.Signed; break;
                        case "REFUSED": _deficiencyStatus = DeficiencyStatus.Rejected; break;
                        default: _deficiencyStatus = DeficiencyStatus.NoStatus; break;
                    }
                }
                return _deficiencyStatus;
            }
        }

        public bool IsDfcyStatusToRemove()
        {
            return DeficiencyStatus == DeficiencyStatus.NoStatus;
        }

        private DeficiencyType _deficiencyType = DeficiencyType.Unknown;
        public DeficiencyType DeficiencyType
        {
            get
            {
                // Same caching as DeficiencyStatus: a recognized type sticks even if Desc changes
                // later, while unrecognized text stays Unknown and is parsed again on each read.
                if (_deficiencyType == DeficiencyType.Unknown)
                {
                    switch (Desc.ToUpper())
                    {
                        case "DOCUMENT":  _deficiencyType = DeficiencyType.DocumentDeficiency; break;
                        case "ORDER":     _deficiencyType = DeficiencyType.OrderDeficiency; break;
                    }
                }
                return _deficiencyType;
            }
        }
    }
}

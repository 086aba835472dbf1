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
using System;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    /// <summary>
    ///     Provides an external identifier for a medical-system object which does not provide a unique ID.
    ///     We leverage these object to derive query rules for a given
    /// </summary>
    internal interface IExternalMedicalIdentifier : IMedicalIdentifier, IEquatable<IExternalMedicalIdentifier>
    {
        /// <summary>
        ///     The Primary external ID which is searchable
        /// </summary>
        string PrimaryID { get; }

        /// <summary>
        ///     The assigning authority to which the identifier reports.
        ///     If the field is left blank, the the assigning authority to use 
        ///     is the facility associated to the document.
        /// </summary>
        string AssigningAuthority { get; }

        /// <summary>
        ///     If this is true then the assigning authority should be evaluated and put into query
        /// </summary>
        bool UsesAssigningAuthority { get; }

        /// <summary>
        ///     Returns if the external identifier is populated by checking the PrimaryID
        /// </summary>
        /// <returns></returns>
        bool IsValidID();

        /// <summary>
        ///     Returns if the chartnumber is populated by checking the tamp and the assigning authority (required)
        /// </summary>
        /// <returns></returns>
        bool IsPopulated();
    }
}

/*
 * Checks that the string of an IUniqueId holds only digits, dots and carets, and reports any other
 * character by throwing a RepositoryException that carries an IHE status.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using System;
using System.Text.RegularExpressions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    /// <summary>
    /// Extension methods for the <see cref="IUniqueId" />.
    /// </summary>
    public static class UniqueIdExtension
    {
        /// <summary>
        /// Matches any single character outside 0-9, '.' and '^', and one match anywhere makes the
        /// ID invalid; for example "1.2.840" passes and "1.2a" fails on 'a'.
        /// </summary>
        private static readonly Regex uniqueIDValidation = new Regex("[^0-9.^]", RegexOptions.Compiled);

        /// <summary>
        /// Checks the UUID for invalid characters.
        /// </summary>
        /// <param name="uniqueId">Unique ID to check for invalid characters.</param>
        public static void ValidateUniqueIdFormat(this IUniqueId uniqueId)
        {
            Guard.VerifyArgumentNotNull(uniqueId, nameof(uniqueId));

            // An empty string has no character to match, so it passes; a null UniqueId makes
            // IsMatch throw ArgumentNullException instead of the RepositoryException.
            if (uniqueIDValidation.IsMatch(uniqueId.UniqueId))
            {
                // The message echoes the rejected value in brackets, and the status passed with it
                // is IHEStatusType.XDSUnknownPatientID.
                throw new RepositoryException(FormattableString.Invariant($"The UniqueID: [{uniqueId.UniqueId}] was not in the correct format.  A unique ID can only contain the following characters: 0-9, \".\", \" ^ \""), IHEStatusType.XDSUnknownPatientID);
            }
        }
    }
}

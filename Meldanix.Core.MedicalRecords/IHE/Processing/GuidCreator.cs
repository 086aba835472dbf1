/*
 * Creates and checks identifiers made of a "urn:uuid:" prefix followed by a Guid string, so each
 * value created here passes the check.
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
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal class GuidCreator : IGuidCreator
    {
        private static readonly string _prefix = "urn:uuid:";

        public bool IsValidGuid(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // Ordinal comparison is case-sensitive, so "URN:UUID:" is rejected.
            if (!value.StartsWith(_prefix, StringComparison.Ordinal))
            {
                return false;
            }

            var uuidString = value.Substring(_prefix.Length);

            if (string.IsNullOrWhiteSpace(uuidString))
            {
                return false;
            }

            // Guid.TryParse also accepts layouts other than the one created below, such as braces
            // or no hyphens.
            return Guid.TryParse(uuidString, out var _) == true;
        }

        public string CreateUniqueGuid()
        {
            return create();
        }

        private string create()
        {
            // ToString() gives the lowercase hyphenated layout.
            return $"{_prefix}{Guid.NewGuid().ToString()}";
        }
    }
}

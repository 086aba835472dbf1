/*
 * Holds one external medical identifier: a primary ID plus, for types whose metadata says so, an
 * assigning authority, both read from a provider once at construction. The constructor fixes the
 * metadata, checks that its type is chart ID, CSN or MRN, and reads the authority only when the
 * type uses one. Reading AssigningAuthority on any other type throws, so every method here tests
 * UsesAssigningAuthority before touching it. Validity, population, the logging text and equality
 * are all derived from these two strings and the metadata.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using System;
using System.Linq;
using System.Text;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    internal class ExternalMedicalIdentifier : IExternalMedicalIdentifier
    {
        /// <summary>
        /// Stays null when the metadata type does not use an assigning authority.
        /// </summary>
        protected readonly string _assigningAuthority;

        public IChartMetaData ChartMetaData { get; }
        public ChartMetaDataType PrimaryIdentifierMetaDataType => ChartMetaData.Type;
        public bool UsesAssigningAuthority => ChartMetaData.UsesAssigningAuthority;
        public string PrimaryID { get; }
        public string AssigningAuthority
        {
            get
            {
                ValidateCanUseAssigningAuthority();
                return _assigningAuthority;
            }
        }

        internal ExternalMedicalIdentifier(IExternalIDProvider provider)
        {
            this.ChartMetaData = provider.IdentifierType;
            // Validation runs before PrimaryID or the authority is read, so a disallowed type
            // throws before the provider's values are taken.
            ValidateIdentiferType(provider.IdentifierType);
            PrimaryID = provider.PrimaryID;
            if (this.ChartMetaData.UsesAssigningAuthority)
            {
                _assigningAuthority = provider.AssigningAuthority;
            }
        }

        private void ValidateIdentiferType(IChartMetaData identifierType)
        {
            if (identifierType.Type != ChartMetaDataType.ChartID &&
                identifierType.Type != ChartMetaDataType.CSN &&
                identifierType.Type != ChartMetaDataType.MRN)
            {
                throw new IDTypeNotAllowedException($"{identifierType.DisplayName} is not an allowed identifier type.");
            }
        }

        private void ValidateCanUseAssigningAuthority()
        {
            if (!UsesAssigningAuthority)
            {
                throw new AssigningAuthorityException($"{this.ChartMetaData.DisplayName} is not configured to use Assigning Authority.");
            }
        }

        /// <summary>
        /// True only when PrimaryID is non-blank and, for types using an authority, the authority
        /// is non-blank too. The &amp;&amp; keeps the throwing getter from running on other types.
        /// Example: ID "A1" with a blank authority on an authority type gives false.
        /// </summary>
        public bool IsValidID()
        {
            return !(string.IsNullOrWhiteSpace(PrimaryID) ||
                (UsesAssigningAuthority && string.IsNullOrWhiteSpace(AssigningAuthority)));
        }

        public string GetIDForLogging()
        {
            // Example: ID "A1" with authority "X9" gives "[A1, X9]"; a type without an authority
            // gives "[A1]".
            StringBuilder sb = new StringBuilder("[" + PrimaryID);
            if (UsesAssigningAuthority)
            {
                sb.Append(", " + AssigningAuthority + "]");
            }
            else
            {
                sb.Append("]");
            }
            return sb.ToString();
        }

        public bool IsPopulated()
        {
            // Any value counts: a non-blank ID, or a non-blank authority when the type uses one.
            return !string.IsNullOrWhiteSpace(PrimaryID) ||
                (UsesAssigningAuthority && !string.IsNullOrWhiteSpace(AssigningAuthority));
        }

        private string ToString()
        {
            return GetIDForLogging();
        }


        /// <summary>
        /// Checks run in order: metadata type, ID, whether both use an authority, then the
        /// authority itself. Comparisons are ordinal, so "ab" and "AB" differ. Both authorities are
        /// read only after both sides are known to use one, which keeps the throwing getter from
        /// firing.
        /// </summary>
        public bool Equals(IExternalMedicalIdentifier other)
        {
            if (other == null)
            {
                return false;
            }
            if (PrimaryIdentifierMetaDataType != other.PrimaryIdentifierMetaDataType)
            {
                return false;
            }

            if (!string.Equals(PrimaryID, other.PrimaryID, StringComparison.Ordinal))
            {
                return false;
            }

            if (UsesAssigningAuthority != other.UsesAssigningAuthority)
            {
                return false;
            }

            if (!UsesAssigningAuthority)
            {
                return true;
            }

            if (!string.Equals(AssigningAuthority, other.AssigningAuthority, StringComparison.Ordinal))
            {
                return false;
            }

            return true;
        }
    }
}

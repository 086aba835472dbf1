/*
 * Builds a dotted OID string for a document entry or a submission set and records it on the
 * current transaction. The value joins a fixed prefix with a type number, the first digits of the
 * customer number, the milliseconds elapsed since 1 January 2000, the document ID and the
 * document's latest revision ID. The attribute's Context selects the type number and where the OID
 * is stored. A DocumentEntry OID becomes the transaction's current document unique ID, and a
 * SubmissionSet OID goes on the ATNA event.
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
using System;
using System.Globalization;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    [DefinedMethod("GenerateOID")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class NewOIDResolver : ResolverBase
    {
        /// <summary>
        /// Maximum number of leading characters kept from the customer number's string form.
        /// </summary>
        private const int DRANEREL_NUM_TRUNCATE_LENGTH = 7;

        public NewOIDResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string GenerateOID()
        {
            var customerNumber = ResolverProperties.TransactionRoot.DataAccessRoot.CoreWrapper.GetCustomerNumber();
            var dranerelNumber = Convert.ToString(customerNumber, CultureInfo.InvariantCulture);
            // Only the leading characters are kept, for example 123456789 becomes "1234567" while
            // 42 stays "42".
            dranerelNumber = dranerelNumber.Substring(0, (dranerelNumber.Length <= DRANEREL_NUM_TRUNCATE_LENGTH) ? dranerelNumber.Length : DRANEREL_NUM_TRUNCATE_LENGTH);
            var now = DateTime.Now;
            var referenceDate = new DateTime(2000, 1, 1);
            var timeSpan = now - referenceDate;
            // Uses local time; Duration() makes the span positive even for a clock set before the
            // reference date, so exactly one day after 1 January 2000 gives 86400000.
            var milliSinceStart = (long)timeSpan.Duration().TotalMilliseconds;
            var type = UIDType.Repository;
            // The lambda captures the variable type and not its current value, so type must be
            // reassigned before generateString is called, or the Repository number would appear in
            // the OID.
            Func<string> generateString = () =>
            {
                var typeNumber = Convert.ToInt64(type, CultureInfo.InvariantCulture);
                return string.Format(CultureInfo.InvariantCulture, "2.16.840.1.114497.3.{0}.{1}.{2}.{3}.{4}", typeNumber,
                    dranerelNumber, milliSinceStart, ResolverProperties.Document.ID,
                    ResolverProperties.Document.LatestRevisionID);
            };
            // For any context other than DocumentEntry or SubmissionSet, oid stays null, nothing
            // is recorded on the transaction, and null is what reaches ValidateValue.
            string oid = null;
            if (Attribute.Context == AttributeContextType.DocumentEntry)
            {
                type = UIDType.Document;
                oid = generateString();
                // Records the new OID as the transaction's current document unique ID.
                ResolverProperties.TransactionRoot.Transaction.AddAndSetCurrentDocumentUniqueId(oid);
            }
            else if (Attribute.Context == AttributeContextType.SubmissionSet)
            {
                type = UIDType.Submission;
                oid = generateString();
                // A submission set OID is stored on the transaction's ATNA event.
                ResolverProperties.TransactionRoot.Transaction.ATNAEvent.SubmissionSetUniqueId = oid;
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(oid, Rule);
        }
    }
}

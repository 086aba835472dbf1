/*
 * Checks that a set of IHE transaction records has the expected shape. GetValidator picks source
 * or recipient rules from the transaction's event action. ValidateRecords runs the checks in a
 * fixed order, stops at the first failure, and then calls exactly one of two callbacks. The base
 * class holds the shared checks: exactly one submission set, at least one association, no more
 * document entries than associations, and no unknown record types. The two nested classes differ
 * on the total count, pending items and document entries. Every failed check writes a message
 * through IHEWriter.
 */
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
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Base
{
    public abstract class TransactionRecordValidator
    {
        protected ICommunity Community { get; }
        protected IHEEventAction EventAction { get; }
        protected IEnumerable<ITransactionRecord> Records { get; }
        
        /// <summary>
        /// Community and records are guarded against null. The event action is stored only for use
        /// in log messages.
        /// </summary>
        protected TransactionRecordValidator(
            ICommunity community,
            IHEEventAction eventAction,
            IEnumerable<ITransactionRecord> records)
        {
            Guard.VerifyArgumentNotNull(community, nameof(community));
            Guard.VerifyArgumentNotNull(records, nameof(records));

            Records = records;
            Community = community;
            EventAction = eventAction;
        }

        public abstract bool ValidatePendingItems();
        public abstract bool ValidateDocumentEntries();
        public abstract bool ValidateRecordCount();

        protected int CountRecords(IHERecordType recordType)
        {
            // Walks the whole Records sequence again on every call, once per check that counts.
            return Records.Count(r => r.RecordType == recordType);
        }

        public bool ValidateSubmissionSet()
        {
            int count = CountRecords(IHERecordType.SubmissionSet);
            // Exactly one submission set is allowed, so zero and two both fail.
            bool valid = count == 1;
        
            if (!valid)
            {
                IHEWriter.WriteError($"Expected exactly 1 SubmissionSet transaction record in transaction type: [{EventAction}] for community: [{Community.CommunityName}]");
            }

            return valid;
        }

        public bool ValidateAssociations()
        {
            int count = CountRecords(IHERecordType.Association);
            if (count < 1)
            {
                IHEWriter.WriteError($"No Association transaction records found in transaction type: [{EventAction}] for community: [{Community.CommunityName}]");
                return false;
            }

            // For example, 2 associations with 3 document entries fail, while 3 with 3 pass.
            // Associations are counted first, so an empty set reports only the missing-association
            // error.
            if (CountRecords(IHERecordType.DocumentEntry) > count)
            {
                IHEWriter.WriteError($"Cannot have more document entry transaction records than associations in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                return false;
            }

            return true;
        }

        public bool ValidateUnknowns()
        {
            // A single Unknown record is enough to fail this check, and it is logged as a warning
            // rather than an error.
            if (Records.Any(r => r.RecordType == IHERecordType.Unknown))
            {
                IHEWriter.WriteWarning($"Found unknown transaction record types in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                return false;
            }

            return true;
        }

        public static TransactionRecordValidator GetValidator(TransactionInfo info, ICommunity community, IEnumerable<ITransactionRecord> records)
        {
            Guard.VerifyArgumentNotNull(info, nameof(info));
            Guard.VerifyArgumentNotNull(community, nameof(community));
            Guard.VerifyArgumentNotNull(records, nameof(records));
        
            IHEEventAction eventAction = info.InternalEventAction;
            // Any action not listed logs a warning and returns null, so the result must be checked
            // before it is passed to ValidateRecords, which guards against a null validator.
            switch (eventAction)
            {
                case IHEEventAction.PixQuery:
                case IHEEventAction.DocumentSearch:
                    // comes back to us
                    return new RecipientTransactionRecordValidator(community, eventAction, records);
                case IHEEventAction.DocumentSubmission:
                    // we send it out
                    return new SourceTransactionRecordValidator(community, eventAction, records);
                case IHEEventAction.RetrieveDocument:
                    // could be from _the patient_ or _other community_
                    if (info.IsFromSourceTransaction)
                    {
                        return new SourceTransactionRecordValidator(community, eventAction, records);
                    }
                    return new RecipientTransactionRecordValidator(community, eventAction, records);
                default:
                    IHEWriter.WriteWarning(FormattableString.Invariant($"Unknown event action: {eventAction} when validating transaction records in community: {community.CommunityName}"));
                    return null;
            }
        }

        public static void ValidateRecords(TransactionRecordValidator validator, Action onValidationSuccess, Action onValidationFailed)
        {
            Guard.VerifyArgumentNotNull(validator, nameof(validator));
            Guard.VerifyArgumentNotNull(onValidationSuccess, nameof(onValidationSuccess));
            Guard.VerifyArgumentNotNull(onValidationFailed, nameof(onValidationFailed));

            // The && chain stops at the first false, so later checks neither run nor log. For
            // example, a source set of 2 records fails the count and no other error is written.
            // Reordering the checks changes which message appears.
            bool isValid = validator.ValidateRecordCount()
                && validator.ValidatePendingItems()
                && validator.ValidateUnknowns()
                && validator.ValidateSubmissionSet()
                && validator.ValidateDocumentEntries()
                && validator.ValidateAssociations();
            // Only one of the two callbacks runs.
            if (isValid)
            {
                onValidationSuccess();
            }
            else
            {
                onValidationFailed();
            }
        }

        /// <summary>
        /// Source rules need 4 or 5 records, exactly one pending item and exactly one document
        /// entry. With the base checks, a passing set of 4 is one submission set, one pending item,
        /// one document entry and one association.
        /// </summary>
        private sealed class SourceTransactionRecordValidator : TransactionRecordValidator
        {
            internal SourceTransactionRecordValidator(
                ICommunity community,
                IHEEventAction eventAction,
                IEnumerable<ITransactionRecord> records)
                : base(
                    community,
                    eventAction,
                     records)
            {
            }

            public override bool ValidatePendingItems()
            {
                int count = CountRecords(IHERecordType.PendingItem);
                bool valid = count == 1;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected exactly 1 pending item transaction record but found none in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }

            public override bool ValidateDocumentEntries()
            {
                int count = CountRecords(IHERecordType.DocumentEntry);
                bool valid = count == 1;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected exactly 1 document entry transaction record in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }

            public override bool ValidateRecordCount()
            {
                int count = Records.Count();
                bool valid = count == 4 || count == 5;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected source transaction to have exactly 4 or 5 transaction records but found [{count}] in transacton: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }
        }

        /// <summary>
        /// Recipient rules need at least 3 records, no pending items and at least one document
        /// entry. With the base checks, the smallest set that passes is one submission set, one
        /// document entry and one association.
        /// </summary>
        private sealed class RecipientTransactionRecordValidator : TransactionRecordValidator
        {
            internal RecipientTransactionRecordValidator(
                ICommunity community,
                IHEEventAction eventAction,
                IEnumerable<ITransactionRecord> records)
                : base(
                    community,
                    eventAction,
                    records)
            {
            }

            public override bool ValidateDocumentEntries()
            {
                int count = CountRecords(IHERecordType.DocumentEntry);
                bool valid = count >= 1;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected at least 1 document entry transaction record but found none in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }

            public override bool ValidatePendingItems()
            {
                int count = CountRecords(IHERecordType.PendingItem);
                bool valid = count == 0;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected no pending item transaction records but found [{count}] in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }

            public override bool ValidateRecordCount()
            {
                int count = Records.Count();
                // A count of 3 or more passes here, and the type checks that follow decide whether
                // the mix of records is valid.
                bool valid = count >= 3;
                if (!valid)
                {
                    IHEWriter.WriteError($"Expected at least 3 transaction records but found [{count}] in transaction: [{EventAction}] for community: [{Community.CommunityName}]");
                }

                return valid;
            }
        }

    }
}

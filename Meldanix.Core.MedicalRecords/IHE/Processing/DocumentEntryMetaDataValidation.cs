/*
 * Checks a document entry's hash, size, repository unique id and logical id against a snapshot
 * copied from the entry when the object is built. UpdateInvalidMetaData must run before
 * ValidateAll, because it builds the validator list that ValidateAll iterates. For each attribute
 * whose rule is present, it first tries an updater that may fill in the value. A validator is
 * queued only when that updater reports no change. Updaters write into the same snapshot the
 * validators later read, so an updated value counts as settled.
 */
using System;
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
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class DocumentEntryMetaDataValidation :
        IDocumentEntryMetaDataValidation
    {
        /// <summary>
        /// Holds the one snapshot shared by every updater and validator for this entry, and is
        /// exposed through Result.
        /// </summary>
        private readonly ValidationResult _result;
        public IValidationResult Result => _result;

        /// <summary>
        ///     Validators that determine if the metadata is valid.  They are run when the ValidateAll method is called.
        /// </summary>
        public IEnumerable<DocumentEntryValidationProperties.IDocumentEntryAttributeValidator> AttributeValidators
        {
            get;
            set;
        }


        public DocumentEntryMetaDataValidation(IDocumentEntry documentEntry)
        {
            Guard.VerifyArgumentNotNull(documentEntry, nameof(documentEntry));
            _result = new ValidationResult(documentEntry);
        }

        /// <summary>
        /// Runs validators in the order UpdateInvalidMetaData added them; the validator classes
        /// used here throw on a mismatch, so the first failure stops the loop. If
        /// AttributeValidators was never assigned, the foreach throws.
        /// </summary>
        public void ValidateAll()
        {
            foreach (DocumentEntryValidationProperties.IDocumentEntryAttributeValidator validator in AttributeValidators)
            {
                validator.Validate(_result);
            }
        }

        /// <summary>
        ///     Updates the invalid metadata that the rules allow to be updated.  A validator is kept for each piece of
        ///     metadata that was not updated; these run when ValidateAll is called.
        /// </summary>
        /// <param name="rules">The rules that have metadata that can possibly be updated.</param>
        /// <param name="properties">The properties that contain information to update the metadata.</param>
        /// <returns>The metadata validation object.</returns>
        public IDocumentEntryMetaDataValidation UpdateInvalidMetaData(IEnumerable<IRule> rules,
            IDocumentEntryValidationProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            // Collects only the checks whose updater declined to change anything.
            ICollection<DocumentEntryValidationProperties.IDocumentEntryAttributeValidator> validations =
                new List<DocumentEntryValidationProperties.IDocumentEntryAttributeValidator>();
            // Example: a hash rule is present and the registry object has no slot named "hash",
            // case-insensitive. HashUpdater adds the slot, sets Result.Hash and returns true, so
            // no HashValidator is queued. If a hash slot already exists, it returns false and the
            // received hash is validated instead.
            if (rules.Any(r => r.IsHashRule) &&
                !new DocumentEntryValidationProperties.HashUpdater(properties.HashSize.Hash, properties.RegistryObject,
                    properties.SlotCreator).Update(Result))
            {
                validations.Add(new DocumentEntryValidationProperties.HashValidator(properties.HashSize.Hash));
            }

            if (rules.Any(r => r.IsSizeRule) &&
                !new DocumentEntryValidationProperties.SizeUpdater(properties.HashSize.Size, properties.RegistryObject,
                    properties.SlotCreator).Update(Result))
            {
                validations.Add(new DocumentEntryValidationProperties.SizeValidator(properties.HashSize.Size));
            }

            if (rules.Any(r => r.IsRepositoryUniqueIdRule) &&
                !new DocumentEntryValidationProperties.RepositoryUniqueIdUpdater(properties.RepositoryUniqueId,
                    properties.SlotCreator, properties.RegistryObject).Update(Result))
            {
                validations.Add(
                    new DocumentEntryValidationProperties.RepositoryUniqueIdValidator(properties.RepositoryUniqueId));
            }

            // LogicalIdUpdater copies EntryUUID into an empty LogicalId. A non-empty one is left
            // alone and must then match EntryUUID.
            if (rules.Any(r => r.IsLogicalIdRule) &&
                !new DocumentEntryValidationProperties.LogicalIdUpdater().Update(Result))
            {
                validations.Add(new DocumentEntryValidationProperties.LogicalIdValidator());
            }

            // Replaces any validators assigned earlier; returning this lets ValidateAll be
            // chained.
            AttributeValidators = validations;
            return this;
        }

        /// <summary>
        /// ID and EntryUUID are fixed at construction; the other values can be overwritten by
        /// updaters.
        /// </summary>
        private class ValidationResult : IValidationResult
        {
            public string EntryUUID { get; }

            public long ID { get; }

            public long Size { get; set; }

            public string Hash { get; set; }

            public string RepositoryUniqueId { get; set; }

            public string LogicalId { get; set; }

            public bool DocumentIsValid { get; set; }

            public ValidationResult(IDocumentEntry documentEntry)
            {
                ID = documentEntry.ID;
                EntryUUID = documentEntry.EntryUUID;
                Size = documentEntry.Size;
                Hash = documentEntry.Hash;
                RepositoryUniqueId = documentEntry.RepositoryUniqueId;
                LogicalId = documentEntry.LogicalId;
            }
        }
    }
}

using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class DocumentEntryValidationProperties :
        IDocumentEntryValidationProperties
    {
        public ISlotCreator SlotCreator { get; }
        public IHashSize HashSize { get; }
        public Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject RegistryObject { get; }

        /// <summary>
        ///     The repository unique Id for the community.  It may be null or empty, but this is not allowed.
        ///     When validation happens, if the repository unique Id is invalid, it will have to be updated.
        /// </summary>
        public string RepositoryUniqueId { get; }

        /// <summary>
        ///     Properties to be used for the validation and update of the document entry, if it is needed.
        /// </summary>
        /// <param name="slotCreator">Used to create the slots needed to persist the information.</param>
        /// <param name="hashSize">Used to update the document entry.</param>
        /// <param name="regObject">The document entry being validated.</param>
        /// <param name="repoId">The repository unique Id for the community.</param>
        public DocumentEntryValidationProperties(ISlotCreator slotCreator, IHashSize hashSize,
            Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject regObject, string repoId)
        {
            Guard.VerifyArgumentNotNull(slotCreator, nameof(slotCreator));
            Guard.VerifyArgumentNotNull(hashSize, nameof(hashSize));
            Guard.VerifyArgumentNotNull(regObject, nameof(regObject));
            SlotCreator = slotCreator;
            HashSize = hashSize;
            RegistryObject = regObject;
            RepositoryUniqueId = repoId;
        }

        /// <summary>
        ///     A common interface for the updater classes.
        /// </summary>
        public interface IDocumentEntryAttributeUpdater
        {
            /// <summary>
            ///     Updates a document from the result of the metadata validation.
            /// </summary>
            /// <param name="result">A validation result that will be used to update the document.</param>
            bool Update(IValidationResult result);
        }

        /// <summary>
        /// The hash is filled in only when the registry object has no slot named "hash", compared
        /// case-insensitively. A slot that exists is left alone, even if its value is empty, and is
        /// then checked by HashValidator.
        /// </summary>
        internal sealed class HashUpdater : IDocumentEntryAttributeUpdater
        {
            private readonly string _hash;
            private readonly Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject _registryObject;
            private readonly ISlotCreator _slotCreator;

            public HashUpdater(string hash, Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject registryObject,
                ISlotCreator slotCreator)
            {
                Guard.VerifyArgumentNotNull(registryObject, nameof(registryObject));
                Guard.VerifyArgumentNotNull(slotCreator, nameof(slotCreator));
                _hash = hash;
                _registryObject = registryObject;
                _slotCreator = slotCreator;
            }

            /// <summary>
            ///     Updates the hash.
            /// </summary>
            /// <param name="result">A validation result that will be used to update the document.</param>
            /// <returns>True if the hash was updated, false otherwise.</returns>
            public bool Update(IValidationResult result)
            {
                // All returns true for an empty slot list, so an object with no slots always
                // receives a new hash slot.
                if (_registryObject.Slots.All(s => !string.Equals(s.Name, "hash", StringComparison.OrdinalIgnoreCase)))
                {
                    IHEWriter.WriteDebug(
                        $"Updating hash found in message: {result.Hash} with the hash of the document received: {_hash} for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                    _slotCreator.CreateHashSlot(_hash, _registryObject);
                    // The result must be set as well as the slot, because a later validator reads
                    // the result and not the slot.
                    result.Hash = _hash;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Throws on a mismatch rather than returning false, so a single mismatched hash stops the
        /// whole ValidateAll run.
        /// </summary>
        internal sealed class HashValidator : IDocumentEntryAttributeValidator
        {
            private readonly string _hash;

            /// <summary>
            ///     Creates a new hash validator.  The validator has a SEHR rule that if the hash does not match the document
            ///     receieved, this will fail with a repository metadata issue.
            /// </summary>
            public HashValidator(string hash)
            {
                _hash = hash;
            }

            public void Validate(IValidationResult result)
            {
                if (!validateHash(_hash, result))
                {
                    throw new RepositoryMetadataException(
                        "The hash of the document received does not match the hash listed in the document entry with EntryUUID: '" +
                        result.EntryUUID + "'.");
                }
            }

            private bool validateHash(string generatedHash, IValidationResult result)
            {
                IHEWriter.WriteDebug(
                    $"Validating hash found in message: {result.Hash} against the hash generated: {generatedHash} for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                HashComparer hashComparer = new HashComparer();
                // The comparison rules, such as case handling, are left to HashComparer.
                return hashComparer.Equals(result.Hash, generatedHash);
            }
        }

        /// <summary>
        /// Follows the same rule as HashUpdater. A "size" slot that already exists, whatever its
        /// value, sends the size to SizeValidator instead of being overwritten.
        /// </summary>
        internal sealed class SizeUpdater : IDocumentEntryAttributeUpdater
        {
            private readonly long _size;
            private readonly Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject _registryObject;
            private readonly ISlotCreator _slotCreator;

            public SizeUpdater(long size, Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject registryObject,
                ISlotCreator slotCreator)
            {
                Guard.VerifyArgumentNotNull(registryObject, nameof(registryObject));
                Guard.VerifyArgumentNotNull(slotCreator, nameof(slotCreator));
                _size = size;
                _registryObject = registryObject;
                _slotCreator = slotCreator;
            }

            /// <summary>
            ///     Updates the size.
            /// </summary>
            /// <param name="result">A validation result that will be used to update the document.</param>
            /// <returns>True if the size was updated, false otherwise.</returns>
            public bool Update(IValidationResult result)
            {
                // An empty slot list also counts as missing, so a size slot is created in that
                // case.
                if (_registryObject.Slots.All(s => !string.Equals(s.Name, "size", StringComparison.OrdinalIgnoreCase)))
                {
                    IHEWriter.WriteDebug(
                        $"Updating size found in message: {result.Size} with the size of the document received: {_size} for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                    _slotCreator.CreateSizeSlot(_size, _registryObject);
                    result.Size = _size;
                    return true;
                }

                return false;
            }
        }

        internal sealed class SizeValidator : IDocumentEntryAttributeValidator
        {
            private readonly long _size;

            /// <summary>
            ///     Creates a new size validator.  The validator has a SEHR rule that if the size does not match the document
            ///     receieved, this will fail with a repository metadata issue.
            /// </summary>
            public SizeValidator(long size)
            {
                _size = size;
            }

            public void Validate(IValidationResult result)
            {
                if (!validateSize(_size, result))
                {
                    throw new RepositoryMetadataException(
                        "The size of the document received does not match the size listed in the document entry with EntryUUID '" +
                        result.EntryUUID + "'.");
                }
            }

            /// <summary>
            /// The value compared is the generatedSize argument, which is the same as _size because
            /// Validate passes _size.
            /// </summary>
            private bool validateSize(long generatedSize, IValidationResult result)
            {
                IHEWriter.WriteDebug(
                    $"Validating size found in message: {result.Size} against the size of the document received: {_size} for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                SizeComparer sizeComparer = new SizeComparer();
                return sizeComparer.Equals(result.Size, generatedSize);
            }
        }

        /// <summary>
        /// Unlike the hash and size updaters, this one also repairs a slot that already exists when
        /// it has no value or only a blank first value.
        /// </summary>
        internal sealed class RepositoryUniqueIdUpdater : IDocumentEntryAttributeUpdater
        {
            private readonly string _repositoryId;
            private readonly Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject _registryObject;
            private readonly ISlotCreator _slotCreator;

            public RepositoryUniqueIdUpdater(string repoId, ISlotCreator slotCreator,
                Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryObject registryObject)
            {
                Guard.VerifyArgumentNotNull(registryObject, nameof(registryObject));
                Guard.VerifyArgumentNotNull(slotCreator, nameof(slotCreator));
                _repositoryId = repoId;
                _slotCreator = slotCreator;
                _registryObject = registryObject;
            }

            /// <summary>
            ///     Updates the repository unique Id when the SEHR rule is broken.
            ///     A new repository unique Id can be set in one of the following ways:
            ///     1.  The rule is broken because there is no slot for the repository unique Id.  In this case,a
            ///     new value and slot will be created.
            ///     2.  The rule is broken because there is a slot with no value.  In this case, the value will be added.
            /// </summary>
            /// <param name="result">A validation result that will be used to update the document.</param>
            public bool Update(IValidationResult result)
            {
                string updatingWarning =
                    $"Updating repository unique Id to: [{_repositoryId}] for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}";

                AttributeSearch attributeSearch = new AttributeSearch();

                Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.ISlot repoSlot =
                    attributeSearch.FindSlotByName("repositoryUniqueId", _registryObject);
                // Case 1: there is no slot, so a slot is created that holds the community id.
                if (repoSlot is null)
                {
                    IHEWriter.WriteDebug($"{updatingWarning}");
                    _slotCreator.CreateRepositoryUniqueIdSlot(_repositoryId, _registryObject);
                    result.RepositoryUniqueId = _repositoryId;
                    return true;
                }

                // Only the first value is checked. A slot holding several values counts as set
                // when its first value is not blank.
                Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.ISlotValue repoValue =
                    repoSlot.ValueList.FirstOrDefault();
                if (repoValue is null)
                {
                    IHEWriter.WriteDebug($"{updatingWarning}");
                    repoSlot.AddValue(_repositoryId);
                    result.RepositoryUniqueId = _repositoryId;
                    return true;
                }

                // Case 2b: the first value is null, empty or whitespace. All values are cleared
                // before the id is added, so the slot ends up holding exactly one value.
                if (string.IsNullOrWhiteSpace(repoValue.Value))
                {
                    IHEWriter.WriteDebug($"{updatingWarning}");
                    repoSlot.ClearValues();
                    repoSlot.AddValue(_repositoryId);
                    result.RepositoryUniqueId = _repositoryId;
                    return true;
                }

                // A non-blank value that differs from the community id is not replaced here.
                // RepositoryUniqueIdValidator rejects it later.
                return false;
            }
        }

        internal sealed class RepositoryUniqueIdValidator : IDocumentEntryAttributeValidator
        {
            private readonly string _repositoryId;

            /// <summary>
            ///     Creates a new repository unique id validator.  The validator has a SEHR rule that the ID must match the
            ///     community's repository id, or the repository will return its own id for the document and index it a second
            ///     time.  This will fail validation unless the update is applied, since the repository id is not explicitly
            ///     set by the querier.  When the update is applied, this is successful.
            /// </summary>
            public RepositoryUniqueIdValidator(string repositoryId)
            {
                _repositoryId = repositoryId;
            }

            public void Validate(IValidationResult result)
            {
                if (!validateRepositoryId(_repositoryId, result))
                {
                    throw new RepositoryMetadataException("The repository Unique ID: " + result.RepositoryUniqueId +
                                                          " found in the message does not match the value for this community.");
                }
            }

            private bool validateRepositoryId(string repositoryId, IValidationResult result)
            {
                IHEWriter.WriteDebug(
                    $"Validating repositoryUniqueId found in message: {result.RepositoryUniqueId} against the configured repositoryUniqueId: {repositoryId} for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                // The comparison ignores case. If both values are null they count as equal, so a
                // null community id matches a message that also lacks one.
                return string.Equals(result.RepositoryUniqueId, repositoryId, StringComparison.OrdinalIgnoreCase);
            }
        }

        internal sealed class LogicalIdUpdater : IDocumentEntryAttributeUpdater
        {
            /// <summary>
            ///     Updates the logical Id to the entryUUID.  This is a SEHR rule.
            /// </summary>
            /// <param name="result">The result containing the entryUUID and logical Id.</param>
            public bool Update(IValidationResult result)
            {
                // Only a null or empty lid is replaced. A whitespace lid is kept and fails in
                // LogicalIdValidator unless the EntryUUID is the same string.
                if (string.IsNullOrEmpty(result.LogicalId))
                {
                    IHEWriter.WriteInfo(
                        $"Updating Logical Id to: [{result.EntryUUID}] for document with EntryUUID: {result.EntryUUID}, ID: {result.ID}");
                    // Only the result is changed here. No slot or registry object is written,
                    // unlike the other updaters.
                    result.LogicalId = result.EntryUUID;
                    return true;
                }

                return false;
            }
        }

        internal sealed class LogicalIdValidator : IDocumentEntryAttributeValidator
        {
            /// <summary>
            ///     Creates a new logical ID validator.  The validator has a SEHR rule that the ID must match the entryUUID.
            /// </summary>
            public void Validate(IValidationResult result)
            {
                if (!validateLogicalId(result))
                {
                    throw new RepositoryMetadataException("The logical ID (lid): " + result.LogicalId +
                                                          " for the document entry with EntryUUID: " + result.EntryUUID +
                                                          " is invalid.");
                }
            }

            /// <summary>
            ///     Validates the logical Id is the same value as the EntryUUID.
            /// </summary>
            /// <param name="result">The result containing the EntryUUID and logical Id.</param>
            private bool validateLogicalId(IValidationResult result)
            {
                // The comparison ignores case, so an EntryUUID and a lid that differ only in hex
                // letter case are accepted.
                return string.Equals(result.LogicalId, result.EntryUUID, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        ///     A common interface for the validator classes.
        /// </summary>
        public interface IDocumentEntryAttributeValidator
        {
            void Validate(IValidationResult result);
        }
    }
}

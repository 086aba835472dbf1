/*
 * Builds a new unique-identifier row for a document reference from an IIdentifier, copying its
 * system and value and storing a SHA-256 hash of the two. The one-argument constructor leaves the
 * document reference ID at 0. Flags is read-only here.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using System;
using System.Security.Cryptography;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    internal sealed class FHIRDocumentReferenceUniqueIDData
    {
        private readonly fhirdocrefuniqueid _dataObject;

        public long ID
        {
            get => _dataObject.fhirdocrefnum;
            set => _dataObject.fhirdocrefnum = value;
        }

        public string IdentifierValue
        {
            get => _dataObject.idvalue;
            set => _dataObject.idvalue = value;
        }

        public string IdentifierSystem
        {
            get => _dataObject.idsystem;
            set => _dataObject.idsystem = value;
        }

        public string IdentifierHash
        {
            get => _dataObject.idhash;
            set => _dataObject.idhash = value;
        }

        private long Flags
        {
            get { return _dataObject.flags; }
        }

        internal DataObject DataObject => _dataObject;

        public FHIRDocumentReferenceUniqueIDData(IIdentifier uniqueIdentifier) : this(uniqueIdentifier, 0) { }

        public FHIRDocumentReferenceUniqueIDData(IIdentifier uniqueIdentifier, long docReferenceId)
        {
            Guard.VerifyArgumentNotNull(uniqueIdentifier, nameof(uniqueIdentifier));
            _dataObject = new fhirdocrefuniqueid();
            createDocumentReferenceUniqueIdentifier(uniqueIdentifier, docReferenceId);
        }

        private void createDocumentReferenceUniqueIdentifier(IIdentifier uniqueIdentifier, long docReferenceId)
        {
            ID = docReferenceId;
            IdentifierSystem = uniqueIdentifier.System;
            IdentifierValue = uniqueIdentifier.Value;
            IdentifierHash = generateIdentifierHash(uniqueIdentifier.System, uniqueIdentifier.Value);
        }

        /// <summary>
        /// Hashes the system followed directly by the value, with no separator, as UTF-8 bytes; a
        /// null part adds nothing, because string concatenation treats null as empty.
        /// </summary>
        private string generateIdentifierHash(string identifierSystem, string identifierValue)
        {
            string hashInput = identifierSystem + identifierValue;

            // The hasher is disposed after one use, so each row creates its own.
            using (var hasher = new SHA256Cng())
            {
                // BitConverter gives pairs such as "0A-1F-..."; removing the dashes and
                // upper-casing yields a 64-character hex string such as "0A1F...".
                return BitConverter.ToString(hasher.ComputeHash(Encoding.UTF8.GetBytes(hashInput))).Replace("-", "").ToUpperInvariant();
            }
        }
    }
}

/*
 * Maps a document reference's identifier to its identifier row. It either wraps an existing row or
 * builds a new one from an IIdentifier and the owning document reference ID. The master-identifier
 * marker is kept as one bit in the row's flags column rather than in a column of its own.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    internal sealed class FHIRDocumentReferenceIdentifier
    {
        private readonly fhirdocrefidentifier _dataObject;

        internal FHIRDocumentReferenceIdentifier(fhirdocrefidentifier dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        internal FHIRDocumentReferenceIdentifier(long docRefID, IIdentifier id)
        {
            // Only positive document reference IDs are accepted for new rows.
            Guard.VerifyArgumentGreaterThanZero(docRefID, nameof(docRefID));
            Guard.VerifyArgumentNotNull(id, nameof(id));

            // The row must exist before the property setters below run, since each one writes into
            // it.
            _dataObject = new fhirdocrefidentifier
            {
            };

            DocumentReferenceID = docRefID;
            Value = id.Value;
            System = id.System;
            IsMasterIdentifier = id.IsMasterIdentifier;
        }

        public long DocumentReferenceID
        {
            get { return this._dataObject.fhirdocrefnum; }
            private set { this._dataObject.fhirdocrefnum = value; }
        }

        public string Value
        {
            get => this._dataObject.idvalue;
            set => this._dataObject.idvalue = value;
        }

        public string System
        {
            get => this._dataObject.idsystem;
            set => this._dataObject.idsystem = value;
        }

        public bool IsMasterIdentifier
        {
            get => this._dataObject.flags.IsFlagSet(FHIRDocumentReferenceIdentifierFlag.MasterIdentifier);
            // Writes back the result of FlagUtility.SetFlag applied to the current flags, so the
            // change starts from the existing value rather than from zero.
            set => this._dataObject.flags = FlagUtility.SetFlag(_dataObject.flags, FHIRDocumentReferenceIdentifierFlag.MasterIdentifier, value);
        }

        internal DataObject DataObject => _dataObject;
    }
}

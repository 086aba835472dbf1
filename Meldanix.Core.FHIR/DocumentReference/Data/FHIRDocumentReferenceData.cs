/*
 * Gives typed, read-write access to one document-reference row. Every property reads or writes a
 * column of the wrapped row directly. Status is stored as a long and cast to FHIRDocumentStatus,
 * and the row itself is exposed internally through DataObject.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    internal sealed class FHIRDocumentReferenceData
    {
        private readonly fhirdocreference _dataObject;

        public long ID
        {
            get { return _dataObject.fhirdocrefnum; }
            set { _dataObject.fhirdocrefnum = value; }
        }

        public string ResourceIdentifier
        {
            get { return _dataObject.fhirresourceid; }
            set { _dataObject.fhirresourceid = value; }
        }

        public FHIRDocumentStatus DocumentStatus
        {
            get { return (FHIRDocumentStatus)_dataObject.fhirdocrefstatus; }
            // Stores the enum's numeric value; reading it back casts without checking that the
            // number is a defined status.
            set { _dataObject.fhirdocrefstatus = (long)value; }
        }

        public DateTime IndexedDate
        {
            get { return _dataObject.fhirindexeddate; }
            set { _dataObject.fhirindexeddate = value; }
        }

        public DateTime LastUpdated
        {
            get { return _dataObject.fhirlastupdated; }
            set { _dataObject.fhirlastupdated = value; }
        }

        public long VersionID
        {
            get { return _dataObject.fhirversionid; }
            set { _dataObject.fhirversionid = value; }
        }

        private long Flags
        {
            get { return _dataObject.flags; }
            set { _dataObject.flags = value; }
        }

        internal DataObject DataObject => _dataObject;

        /// <summary>
        /// Starts from a newly created row rather than an existing one read from the database.
        /// </summary>
        internal FHIRDocumentReferenceData() : this(new fhirdocreference()) { }

        internal FHIRDocumentReferenceData(fhirdocreference dataObject)
        {
            // A null row is rejected here, so every property can dereference _dataObject without
            // further checks.
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }
    }
}

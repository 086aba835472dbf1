/*
 * Wraps one fhirbinary row object and exposes its columns as typed properties. Every getter and
 * setter reads or writes the wrapped object directly, so nothing is cached or copied here. It can
 * wrap a fresh empty row, an existing row read by BinaryDataAccess, or a new row pre-filled from
 * document metadata.
 */
using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core.FHIR.DocumentReference;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Binary.Data
{
	internal sealed class FHIRBinaryData : IFHIRBinaryData
	{
		public long ID
		{
			get => _dataObject.fhirbinarynum;
			set => _dataObject.fhirbinarynum = value;
		}

		public string ResourceIdentifier
		{
			get => _dataObject.fhirresourceid;
			set => _dataObject.fhirresourceid = value;
		}

		public long Size
		{
			get => _dataObject.fhirsize;
			set => _dataObject.fhirsize = value;
		}

		public string Hash
		{
			get => _dataObject.fhirhash;
			set => _dataObject.fhirhash = value;
		}

		public long MimeTypeID
		{
			get => _dataObject.fhirmimetypenum;
			set => _dataObject.fhirmimetypenum = value;
		}

		public long RevisionID
		{
			get => _dataObject.docrevnum;
			set => _dataObject.docrevnum = value;
		}

		public long DocumentID
		{
			get => _dataObject.itemnum;
			set => _dataObject.itemnum = value;
		}

		public long FileTypeID
		{
			get => _dataObject.filetypenum;
			set => _dataObject.filetypenum = value;
		}

		public DateTime LastUpdated
		{
			get => _dataObject.fhirlastupdated;
			set => _dataObject.fhirlastupdated = value;
		}

		public long VersionId
		{
			get => _dataObject.fhirversionid;
			set => _dataObject.fhirversionid = value;
		}

		private long Flags
		{
			get => _dataObject.flags;
			set => _dataObject.flags = value;
		}

		/// <summary>
		/// Exposes the wrapped row itself, so edits made through the properties are visible to
		/// whoever holds it.
		/// </summary>
		internal DataObject DataObject => _dataObject;

		public FHIRBinaryData()
			: this(new fhirbinary())
		{
		}

		public FHIRBinaryData(fhirbinary dataObject)
		{
			Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
			_dataObject = dataObject;
		}

		/// <summary>
		/// Copies six metadata fields into a fresh row. ID, ResourceIdentifier, LastUpdated and
		/// VersionId keep whatever a new fhirbinary holds.
		/// </summary>
		public FHIRBinaryData(IDocumentMetadata docMetadata)
			: this()
		{
			Guard.VerifyArgumentNotNull(docMetadata, nameof(docMetadata));
			Size = docMetadata.Size;
			Hash = docMetadata.Hash;
			MimeTypeID = docMetadata.MimeTypeID;
			DocumentID = docMetadata.DocumentID;
			RevisionID = docMetadata.RevisionID;
			FileTypeID = docMetadata.FileTypeID;
		}

		private readonly fhirbinary _dataObject;
	}
}

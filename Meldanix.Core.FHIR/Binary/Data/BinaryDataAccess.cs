/*
 * Reads binary rows from the fhirbinary table and wraps each one in FHIRBinaryData. A row is found
 * either by its own resource id or through the fhirdocrefxbinary link to a parent document
 * reference. An update opens a database transaction and bumps the binary's version only if the
 * caller's version still matches. It then bumps the version and last-updated time of each document
 * reference linked to that binary, and returns the open transaction wrapped in a scope. All
 * queries are built once as static fields and take positional values in the order their
 * placeholders appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Core.FHIR.DocumentReference;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Microsoft.Owin.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Binary.Data
{
	internal sealed class BinaryDataAccess : IBinaryDataAccess
	{
		/// <summary>
		/// The logger comes from the factory, so a null factory leaves _logger null, and the guard
		/// checks that field rather than the factory. The database context is bound to the data
		/// source's name.
		/// </summary>
		public BinaryDataAccess(IDataSource dataSource, ILoggerFactory loggerFactory, IDateTimeProvider dateTimeProvider)
		{
			_logger = loggerFactory?.Create(typeof(BinaryDataAccess).FullName);
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
			Guard.VerifyArgumentNotNull(dateTimeProvider, nameof(dateTimeProvider));
			_dateTimeProvider = dateTimeProvider;
			_dbContext = new DatabaseContext(dataSource.Name);
		}

		public IEnumerable<FHIRBinaryData> FromDocumentReferenceResourceId(string documentReferenceResourceId, long? versionID)
		{
			IEnumerable<AggregateDataObject> ados;
			// A version filters on the binary's own version column, not on the document
			// reference's. Without one, every linked binary row comes back. Both queries carry
			// MAXROWCOUNT(2).
			if (versionID.HasValue)
			{
				ados = _dbContext.Execute(_getBinaryFromParentDocumentReferenceWithVersionID, documentReferenceResourceId, versionID.Value);
			}
			else
			{
				ados = _dbContext.Execute(_getBinaryFromParentDocumentReference, documentReferenceResourceId);
			}

			if (!ados.HasItems())
			{
				return Enumerable.Empty<FHIRBinaryData>();
			}

			// Select is deferred, so the FHIRBinaryData wrappers are built each time the result is
			// enumerated.
			return ados.Select(ado => new FHIRBinaryData(ado.GetDataObject<fhirbinary>()));
		}

		public FHIRBinaryData FromResourceId(string resourceId)
		{
			// SingleOrDefault gives null when no row matches and throws when the query returns
			// more than one.
			AggregateDataObject ado = _dbContext.Execute(_fromResourceId, resourceId).SingleOrDefault();
			return ado == null ? null : new FHIRBinaryData(ado.GetDataObject<fhirbinary>());
		}

		public ITransactionScope UpdateBinaryMetadata(IDocumentReferenceStoreProperties properties, string binaryResourceIdentifier, long versionID, IMimeType mimeType)
		{
			Guard.VerifyArgumentNotNull(properties, nameof(properties));
			Guard.VerifyArgumentNotNull(mimeType, nameof(mimeType));

			// One timestamp is taken so the binary and its document references get the same
			// last-updated value. Example: the caller passes version 3. If the row is still at 3,
			// it becomes 4 and the reference update runs in the same transaction. If another write
			// already moved it to 4, no row matches, the transaction is disposed and null is
			// returned.
			DatabaseTransaction transaction = _dbContext.BeginTransaction();
			DateTime now = _dateTimeProvider.GetDateTimeUTC();
			if (!updateBinaryData(properties.Hash, properties.Size, now, binaryResourceIdentifier, versionID, mimeType))
			{
				_logger.WriteDebugFormattable($"There was a mismatch with the binary version ID during the update for binary resource identifier: {binaryResourceIdentifier}.", null);
				transaction.Dispose();
				return null;
			}

			updateDocumentReferenceAndIncrementVersion(binaryResourceIdentifier, now);
			// The transaction stays open, and the caller holds the returned scope.
			return new FHIRTransactionScope(transaction);
		}

		private bool updateBinaryData(string hash, long size, DateTime dateTime, string binaryResourceIdentifier, long versionID, IMimeType mimeType)
		{
			// Values are passed in placeholder order: hash, size, time, file type id, mime type
			// id, then the resource id and expected version for the WHERE clause. Only exactly one
			// affected row counts as success.
			return _dbContext.Execute(_updateFhirBinary, hash, size, dateTime, mimeType.FileTypeID, mimeType.ID, binaryResourceIdentifier, versionID) == 1;
		}

		private void updateDocumentReferenceAndIncrementVersion(string binaryResourceIdentifier, DateTime dateTime)
		{
			_dbContext.Execute(_updateDocumentReferenceAndIncrementVersion, dateTime, binaryResourceIdentifier);
		}

		private static readonly IQuery _fromResourceId = Select.Columns(fhirbinary.Columns.All).From<fhirbinary>().Where.Column(fhirbinary.Columns.FHIRRESOURCEID).Equals.Value.EndQuery;
		private static readonly IQuery _getBinaryFromParentDocumentReference =
			Select.Columns(fhirbinary.Columns.All).From<fhirbinary>().InnerJoin<fhirdocrefxbinary>().On
				.Column(fhirbinary.Columns.FHIRBINARYNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM)
				.InnerJoin<fhirdocreference>().On.Column(fhirdocreference.Columns.FHIRDOCREFNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM).Where.MAXROWCOUNT(2)
				.And.Column(fhirdocreference.Columns.FHIRRESOURCEID).Equals.Value.EndQuery;

		private static readonly IQuery _getBinaryFromParentDocumentReferenceWithVersionID =
			Select.Columns(fhirbinary.Columns.All).From<fhirbinary>().InnerJoin<fhirdocrefxbinary>().On
				.Column(fhirbinary.Columns.FHIRBINARYNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM)
				.InnerJoin<fhirdocreference>().On.Column(fhirdocreference.Columns.FHIRDOCREFNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM).Where.MAXROWCOUNT(2)
				.And.Column(fhirdocreference.Columns.FHIRRESOURCEID).Equals.Value
				.And.Column(fhirbinary.Columns.FHIRVERSIONID).Equals.Value.EndQuery;

		/// <summary>
		/// This subquery must be declared above _updateDocumentReferenceAndIncrementVersion. Static
		/// initializers run in text order, so moving it below would leave it null when that query
		/// is built.
		/// </summary>
		private static readonly IQuery _getParentDocumentReferenceId =
			Select.Columns(fhirdocreference.Columns.FHIRDOCREFNUM).From<fhirdocreference>()
				.InnerJoin<fhirdocrefxbinary>().On.Column(fhirdocreference.Columns.FHIRDOCREFNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM)
				.InnerJoin<fhirbinary>().On.Column(fhirbinary.Columns.FHIRBINARYNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM).Where
				.Column(fhirbinary.Columns.FHIRRESOURCEID).Equals.Value.EndQuery;

		private static IModifierQuery _updateDocumentReferenceAndIncrementVersion =
			Update<fhirdocreference>.Set.Column(fhirdocreference.Columns.FHIRVERSIONID).Equals.ThisColumn.Plus.ConstantValue(1).Column(fhirdocreference.Columns.FHIRLASTUPDATED)
				.Equals.Value
				.Where.Column(fhirdocreference.Columns.FHIRDOCREFNUM).InQuery(_getParentDocumentReferenceId).EndQuery;

		private static IModifierQuery _updateFhirBinary =
			Update<fhirbinary>.Set.Column(fhirbinary.Columns.FHIRHASH).Equals.Value.Column(fhirbinary.Columns.FHIRSIZE).Equals.Value.Column(fhirbinary.Columns.FHIRLASTUPDATED).Equals.Value.Column(fhirbinary.Columns.FILETYPENUM).Equals.Value
				.Column(fhirbinary.Columns.FHIRMIMETYPENUM).Equals.Value.Column(fhirbinary.Columns.FHIRVERSIONID).Equals.ThisColumn.Plus.ConstantValue(1).Where.Column(fhirbinary.Columns.FHIRRESOURCEID).Equals.Value.And.Column(fhirbinary.Columns.FHIRVERSIONID).Equals.Value.EndQuery;

		private readonly ILogger _logger;
		private readonly IDateTimeProvider _dateTimeProvider;
		private readonly DatabaseContext _dbContext;
	}
}

/*
 * Bundles what row and instance decision code needs while importing: the package view, the user's
 * import decisions, the session, target document data access, an engine reader and a mapping
 * callback. Most methods forward to the package view, sometimes turning a long id into its string
 * form first. The document target lookup instead reads through the document data access, and
 * identifier mapping goes through the callback. Nothing is changed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class PackageDecisionInformation
	{
		private readonly IPackageItemView _package;
		private readonly ImportDecisions _importDecisions;
		/// <summary>
		/// Supplied by the creator; GetMappedIdentifier hands both guids to it unchanged and
		/// returns its answer.
		/// </summary>
		private readonly Func<Guid, Guid, Maybe<ObjectIdentifier>> _getMappedObject;
		private readonly IDocumentTargetDataAccess _docDataAccess;

		public IEngineReader Reader { get; }

		public ISession Session { get; }

		/// <summary>
		/// The Import initializer is overwritten by the constructor, so the value seen is always
		/// the context that was passed in.
		/// </summary>
		public ImportExportContext Context { get; } = ImportExportContext.Import;

		public PackageDecisionInformation(IPackageItemView package, ImportDecisions decisions,
			ImportExportContext context, ISession session, IDocumentTargetDataAccess docDataAccess,
			IEngineReader reader, Func<Guid, Guid, Maybe<ObjectIdentifier>> getMappedObject)
		{
			_package = package;
			_importDecisions = decisions;
			Context = context;
			Session = session;
			_docDataAccess = docDataAccess;
			Reader = reader;
			_getMappedObject = getMappedObject;
		}

		public Maybe<ObjectIdentifier> GetMappedIdentifier(Guid sourceIdentifier, Guid mappedIdentifier)
		{
			return _getMappedObject(sourceIdentifier, mappedIdentifier);
		}

		public Maybe<ImportResolution> GetUserDecision(Guid rowIdentifier)
		{
			ImportResolution resolution;
			// The lookup's bool result is ignored; if no resolution is recorded for the row,
			// whatever the out parameter holds is what gets wrapped.
			_importDecisions.TryGetResolution(rowIdentifier, out resolution);
			return resolution.ToMaybe();
		}

		public IEnumerable<PackageRow> GetObjectDefinitionsForTable(string tableName)
		{
			return _package.GetTable(tableName);
		}

		public TypeInstance GetInstanceForBaseGuid(Guid baseGuid)
		{
			return _package.GetTypeInstance(baseGuid);
		}

		/// <summary>
		/// Returns the Instance whose data in the current package contains the supplied Table and Id.
		/// </summary>
		/// <exception cref="ArgumentException">Will be thrown if the Table and Id do not exist in the current package.</exception>
		public TypeInstance GetInstanceForId(string tableName, long id)
		{
			// Converts the id to its decimal string, e.g. 42 becomes "42", and uses the string
			// lookup, so both overloads throw on the same misses.
			return GetInstanceForId(tableName, id.ToString());
		}

		/// <summary>
		/// Returns the Instance whose data in the current package contains the supplied Table and Id.
		/// </summary>
		/// <exception cref="ArgumentException">Will be thrown if the Table and Id do not exist in the current package.</exception>
		public TypeInstance GetInstanceForId(string tableName, string id)
		{
			TypeInstance instance;
			// Throws instead of returning null, so callers need not check the result but must be
			// sure the table and id are in the package.
			if (!_package.TryGetTypeInstanceForSourceId(tableName, id, out instance))
			{
				throw new ArgumentException($"No TypeInstance found for table: {tableName}, id: {id}");
			}
			return instance;
		}

		public IEnumerable<TypeInstance> GetMatchingInstances(string tableName, string columnName, string columnValue)
		{
			return _package.GetMatchingInstances(tableName, columnName, columnValue);
		}

		public IEnumerable<TypeInstance> GetMatchingInstances(ObjectIdentifier identifier)
		{
			return _package.GetMatchingInstances(identifier);
		}

		public IEnumerable<PackageRow> GetMatchingObjects(ObjectIdentifier identifier)
		{
			return _package.GetMatchingObjects(identifier);
		}

		public PackageRow GetMatchingObject(Guid objectGuid)
		{
			return _package.GetMatchingObject(objectGuid);
		}

		public IEnumerable<PackageRow> GetMatchingObjects(string tableName, string columnName, string columnValue)
		{
			return _package.GetMatchingObjects(tableName, columnName, columnValue);
		}

		public IEnumerable<PackageRow> GetMatchingObjects(string tableName, string columnName, long columnValue)
		{
			// Same conversion as the string overload: a value of 7 is matched as "7".
			return _package.GetMatchingObjects(tableName, columnName, columnValue.ToString());
		}
		
		public bool PackageContainsTable(string tableName)
		{
			// A table counts as present only if it has at least one row; a table with no rows
			// reports false.
			return _package.GetTable(tableName).Any();
		}

		public Maybe<PackageDocumentInstance> GetDocumentInfo(long docId)
		{
			return _package.GetDocumentInfo(docId);
		}

		public IEnumerable<DocumentMapTarget> GetDocumentMapTargets(long docTypeID)
		{
			// Reads document targets through the document data access rather than the package.
			return _docDataAccess.GetDocumentTargets(docTypeID);
		}
	}
}

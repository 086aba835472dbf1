using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	class ImportBlobHelper
	{
		/// <summary>
		/// This column is used both to find the package blob rows and to receive the new key.
		/// </summary>
		private const string BlobNumColumn = "obblobnum";

		public ImportBlobHelper()
		{
		}

		/// <summary>
		/// Yields nothing when the source blob column holds zero or a negative number; otherwise
		/// every matching blob row becomes a Create that points at one newly generated blob number.
		/// </summary>
		public IEnumerable<RowDecision> GetActionsForBlobTable(RowDecision decisionedRow,
			string blobTableName,
			string sourceBlobColumnName,
			PackageDecisionInformation decisionInformation)
		{
			long targetBlobID = decisionedRow.Row.Data.GetColumnAsLong(sourceBlobColumnName);

			if (targetBlobID > 0)
			{
				// One key is generated per call, so all matching blob rows share the same new blob
				// number.
				long importBlobNum = GetImportingBlobId(decisionInformation);

				IEnumerable<PackageRow> matchingRows = decisionInformation.GetMatchingObjects(blobTableName, BlobNumColumn,
					targetBlobID.ToString());
				foreach (PackageRow row in matchingRows)
				{
					// The result is lazy, so the key is generated only when enumeration starts,
					// and again on each re-enumeration.
					yield return RowDecision.CreateAndSetValues(row,
						new[] { new ImportValueSetter(BlobNumColumn, importBlobNum) });
				}
			}
		}


		/// <summary>
		///     Using the key-generation and session architecture of ChangeControl, we generate a key into the
		///     revision blob table that we can reference when creating a revision.
		/// </summary>
		private long GetImportingBlobId(PackageDecisionInformation decisionInformation)
		{
			return KeyGenerator.GenerateLegacyKey(decisionInformation.Session.DataSourceName, LegacyKeys.Unknown);
		}
	}
}

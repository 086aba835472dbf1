/*
 * Tracks a file referenced by an import row: its current path, the row's id, and a callback that
 * computes the destination path on every read, which UpdateReference writes into the row's path
 * column.
 */
using System;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Import
{
	public class ExternalFile
	{
		private readonly Func<string> _getNewFilePath;
		private string _filePathColumn;

		public ExternalFile(string originalFilePath, Func<string> getNewFilePath, string filePathColumn, Guid rowGuid)
		{
			CurrentFilePath = originalFilePath;
			_getNewFilePath = getNewFilePath;
			_filePathColumn = filePathColumn;
			RowGuid = rowGuid;
		}

		public string CurrentFilePath { get; }
		public string NewFilePath => _getNewFilePath();
		public Guid RowGuid { get; }

		public void UpdateReference(IEGenericDataObject importRow)
		{
			importRow[_filePathColumn ] = _getNewFilePath();
		}
	}
}

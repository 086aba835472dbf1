using System.IO;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Import
{
	public class FilePathColumn
	{
		/// <summary>
		/// FileID values above zero are real ids, taken from a counter that starts at 1.
		/// </summary>
		private const int NOT_CONFIGURED = 0;
		private const int NOT_IN_PACKAGE = -1;

		/// <summary>
		/// Creates a file path column metadata for import/export.
		/// <param name="columnName">The column which this path is stored in</param>
		/// <param name="dataObject">The object which this filepath belongs to</param>
		/// <param name="filePath">The (possibly null or empty) path to verify the existence of.</param>
		/// </summary>
		public static FilePathColumn Create(string columnName, IEGenericDataObject dataObject, string filePath)
		{
			// 0 if no filepath, -1 if it doesn't exist in the package, otherwise the file ID
			long fileId = StringUtils.IsNullOrEmpty(filePath) ? NOT_CONFIGURED : NOT_IN_PACKAGE;
			// A null or empty path makes File.Exists return false, so fileId stays NOT_CONFIGURED.
			if (File.Exists(filePath))
			{
				// The counter is static and not synchronised, and it is shared by every instance
				// in the process.
				fileId = _nextId++;
			}

			return new FilePathColumn(dataObject, columnName, fileId, filePath);
		}

		private static long _nextId = 1;

		public FilePathColumn(IEGenericDataObject row, string column, long fileId, string filePath)
		{
			DataObject = row;
			Column = column;
			FileID = fileId;
			FilePath = filePath;
		}

        public IEGenericDataObject DataObject { get; }
        public string Column { get; }
        public long FileID { get; }
        public string FilePath { get; }
        public bool IsFileIDValid => FileID > 0;
    }
}

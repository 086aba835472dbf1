namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     Immutable result of an export operation.
	/// </summary>
	public class ExportResult
	{
		/// <summary>
		/// Success and FileWritten are separate: success without a file occurs in per-object mode,
		/// where no combined file is written.
		/// </summary>
		public ExportResult( bool success, bool fileWritten )
		{
			FileWritten = fileWritten;
			Success = success;
		}

		/// <summary>
		///     True if the export operation resulted in a file being written.
		/// </summary>
		public bool FileWritten { get; private set; }

		/// <summary>
		///     True if the operation succeeded.
		/// </summary>
		public bool Success { get; private set; }
	}
}

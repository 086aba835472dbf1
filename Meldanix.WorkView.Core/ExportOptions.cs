namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     Immutable class definition for representing constraints on the export behavior
	///     For example, this can signal that there should be a separate export file for each object
	///     that is exported (for the TopLevelInstance).
	///     It can also signal the existing of additional metadata, such as the filename.
	/// </summary>
	public class ExportOptions
	{
		/// <summary>
		///     Indicates that the exporter should create a new file per TopLevelInstanceMapping.
		/// </summary>
		public bool CreateNewFilePerTopLevelInstanceMapping { get; set; }

		/// <summary>
		///     The destination folder path for the exported object.
		/// </summary>
		public string ExportDestinationPath { get; set; }

		/// <summary>
		///     Filename to export the instance map to if one file per instance mapping is used
		/// </summary>
		public string ExportDestinationFilename { get; set; }
	}
}

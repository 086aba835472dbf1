namespace Meldanix.Unity
{
	/// <summary>
	/// Represents the scan file settings that can be changed after the <see cref="ScanQueue.PreScan">ScanQueue.PreScan</see> event is fired.
	/// </summary>
	public class ScanSettingUpdates
	{
		#region Private Fields

		/// <summary>
		/// Shared with the results object, so clearing the document type here shows up in the same
		/// updates the script sees.
		/// </summary>
		private readonly IndexKeywordPanelUpdates _keywordPanelUpdate;
		#endregion

		#region Internal Properties

		/// <summary>
		/// Set only by the setters below. It stays false when a script reads the settings but
		/// changes nothing.
		/// </summary>
		internal bool IsModified { get; private set; }
		internal ScanFormat ScanFormat { get; private set; }
		internal ScanMode ScanMode { get; private set; }

		#endregion

		#region Internal ctors

		internal ScanSettingUpdates(ScanMode scanMode, ScanFormat scanFormat, IndexKeywordPanelUpdates keywordPanelUpdate)
		{
			this.ScanMode = scanMode;
			this.ScanFormat = scanFormat;
			this._keywordPanelUpdate = keywordPanelUpdate;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the scan queue scan file format.
		/// </summary>
		/// <param name="scanFormat">A <see cref="ScanFormat">ScanFormat</see> to be set as the file format.</param>
		public void SetScanFormat(ScanFormat scanFormat)
		{
			this.ScanFormat = scanFormat;
			// Marked modified even if the new format equals the old one.
			this.IsModified = true;
		}

		/// <summary>
		/// Sets the scan queue current <see cref="ScanMode"/>.
		/// </summary>
		/// <param name="scanMode">A <see cref="ScanMode">ScanMode</see> to be set as the queue scan mode.</param>
		public void SetScanMode(ScanMode scanMode)
		{
			this.ScanMode = scanMode;
			// Checked after assignment. Switching to NoIndex clears the document type in the
			// shared keyword panel updates.
			if (this.ScanMode == ScanMode.NoIndex)
			{
				this._keywordPanelUpdate.SetDocumentType(null);
			}

			// Set last, after any document type change has been made.
			this.IsModified = true;
		}
		#endregion
	}
}

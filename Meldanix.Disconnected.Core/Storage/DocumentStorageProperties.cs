using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Storage
{
	/// <summary>
	/// contains properties used to help store new documents.  
	/// </summary>
	internal class DocumentStorageProperties
	{
		/// <summary>
		/// Passed to the archiver when a new document is created, and to GetPages and GetKeywords.
		/// </summary>
		public DocumentType DocumentType
		{
			get;
			set;
		}

		/// <summary>
		/// Must be set. Its extension, command line, MIME type and ID feed every new page, and
		/// overwrite reads its DisplayType.
		/// </summary>
		public FileTypeDataObject FileType
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the we should prevent the creation of update events
		/// </summary>
		public bool PreventUpdateEventCreation { get; set; }

		/// <summary>
		/// Gets or sets the keyword records to properly index this record.
		/// </summary>
		/// <value>The keyword records to properly index this record,
		/// or <b>null</b> if the handler does not handle keyword records.</value>
		/// <remarks>This must be set by the document storage handler.</remarks>
		public KeywordRecordList KeywordRecords { get; set; }

		/// <summary>
		/// Gets or sets the document that should be passed to a plugin.
		/// </summary>
		public Document Document { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or not the a plugin should copy pages from the associated document.
		/// </summary>
		public bool CopyPagesFromDocument { get; set; }
	}
}

using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// Implementation of <see cref="ISourceFileInfo"/>.
	/// </summary>
	internal class SourceFileInfo : ISourceFileInfo
	{
		/// <summary>
		/// Maps document and revision IDs onto the plugin's ItemNum and DocRevNum names.
		/// </summary>
		internal SourceFileInfo(long documentId, long revisionId, long itemPageNum, string fileIdentifier)
		{
			ItemNum = documentId;
			DocRevNum = revisionId;
			ItemPageNum = itemPageNum;
			FileIdentifier = fileIdentifier;
		}

		internal SourceFileInfo(DocumentPage page)
		{
			ItemNum = page.DocumentID;
			DocRevNum = page.RevisionID;
			ItemPageNum = page.Page;
			// For a page, the relative path becomes the identifier the file access plugin uses to
			// reach the file.
			FileIdentifier = page.RelativePath;
		}

		internal SourceFileInfo(FileIdentifier fileIdentifier)
		{
			ItemNum = fileIdentifier.ItemNum;
			DocRevNum = fileIdentifier.DocRevNum;
			ItemPageNum = fileIdentifier.ItemPageNum;
			FileIdentifier = fileIdentifier.FilePath;
		}

		/// <summary>
		/// Gets the document id of the document the file belongs to.
		/// </summary>
		public long ItemNum { get; }

		/// <summary>
		/// Gets the revision id of the document revision the file belongs to.
		/// </summary>
		public long DocRevNum { get; }

		/// <summary>
		/// Gets the position of the file within its document revision.
		/// </summary>
		public long ItemPageNum { get; }

		/// <summary>
		/// Gets the information that the IF3FileAccess plugin can use to access this file.
		/// If this source file's plugin is (null or is) the built-in platter plugin, this will represent a file path in
		/// FT_IN_PR format.
		/// </summary>
		public string FileIdentifier { get; }
	}
}

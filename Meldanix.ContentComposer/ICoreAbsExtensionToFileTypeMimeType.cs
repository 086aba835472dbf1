/*
 * One mapping from a file extension to a file type ID and a MIME type.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsExtensionToFileTypeMimeType
	{
		string Extension { get; }

		long FileTypeID { get; }

		string MimeType { get; }
	}
}

/*
 * Message content that writes its data through a format writer.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsIMessageContent
	{
		void FormatData( ICoreAbsIFormatWriter writer );
	}
}

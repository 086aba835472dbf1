/*
 * Wraps message content so it can be written through a wrapped format writer, by unwrapping that
 * writer and handing it to the content's own FormatData.
 */
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsIMessageContent : ICoreAbsIMessageContent
	{
		private readonly IMessageContent _content;

		public CoreAbsIMessageContent( IMessageContent content )
		{
			_content = content;
		}

		public void FormatData( ICoreAbsIFormatWriter writer )
		{
			// The writer must be a CoreAbsIFormatWriter, or the cast throws.
			IFormatWriter eisFormatWriter = ( ( CoreAbsIFormatWriter )writer ).WrappedObject;

			_content.FormatData( eisFormatWriter );
		}
	}
}

/*
 * Lets a content object serialize itself through a supplied format writer.
 */
namespace Meldanix.Integrations.Server
{
    public interface IMessageContent
    {
        void FormatData(IFormatWriter formatWriter);
    }
}

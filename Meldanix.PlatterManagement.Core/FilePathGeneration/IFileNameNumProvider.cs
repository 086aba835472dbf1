/*
 * Declares a source of long file-name numbers, with a settable BufferKeys switch.
 */
namespace Meldanix.PlatterManagement.Core.FilePathGeneration
{
    internal interface IFileNameNumProvider
    {
        bool BufferKeys { get; set; }

        long GetFileNameNum();
    }
}

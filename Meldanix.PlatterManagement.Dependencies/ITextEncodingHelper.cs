/*
 * fileType is passed by ref, so encoding detection may replace the caller's file type.
 */
using System.IO;
using System.Text;

namespace Meldanix.PlatterManagement.Dependencies
{
    public interface ITextEncodingHelper
    {
        bool ShouldUseTextEncoding(IFileType fileType);
        Encoding GetStreamTextEncoding(ref IFileType fileType, Stream stream);
    }
}

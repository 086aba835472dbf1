/*
 * Answers text-encoding questions for one data source: whether a file type's display type is in
 * the text-encoded set, and which encoding a stream uses. When the display type is str and the
 * system properties disable Unicode, a detected UTF-8 or UTF-16 encoding replaces the caller's
 * file type with the ASCII file type through the ref parameter. The detected encoding is still
 * returned.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.IO;
using System.Text;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    class TextEncodingHelper : ITextEncodingHelper
    {
        string _dataSourceName;

        public TextEncodingHelper( string dataSourceName ) {
            _dataSourceName = dataSourceName;
        }

        public bool ShouldUseTextEncoding( IFileType fileType ) {
            return StreamUtils.TextEncodedTypes.Contains( fileType.DisplayType );
        }

        public Encoding GetStreamTextEncoding( ref IFileType fileType, Stream stream ) {
            Encoding encoding = null;
            encoding = StreamUtils.GetEncodingForSystem( _dataSourceName, stream, fileType.DisplayType );
            if( fileType.DisplayType == DisplayType.str && !SystemProperties.GetSystemProperties( _dataSourceName ).UseUnicode ) {
                if( encoding == Encoding.UTF8 || encoding == Encoding.Unicode ) {
                    fileType = FileType.FromID( _dataSourceName, FileTypes.ASCII );
                }
            }
            return encoding;
        }
    }
}

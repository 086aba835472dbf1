/*
 * Wraps rendered page data as a named, typed e-mail attachment. The internal constructor derives
 * the extension, file name and MIME type once, and the properties only return those values and the
 * page data stream. The object owns the page data and disposes it, after which Stream returns
 * null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;

namespace Meldanix.Core.Distribution
{
    [System.Diagnostics.DebuggerDisplay( "{_fileName}" )]
    public class AttachmentInfo : IDisposable
    {
        #region Private Members
        private string _mimeType = string.Empty;
        private string _fileName = string.Empty;
        private string _extension = string.Empty;
        private PageData _pageData;
        private bool _isDisposed = false;
        #endregion

        #region Constructor
        public AttachmentInfo() { }
        internal AttachmentInfo( string datasourceName, PageData pageData, string name, string overrideMimeType = "" )
        {
            _pageData = pageData;
            _extension = pageData.GeneralProperties.Extension;

            // A leading dot is removed, so ".pdf" and "pdf" both give "pdf"; an empty extension
            // then becomes "att". With name "Report" and extension ".pdf", the file name is
            // "Report.pdf".
            if( _extension.StartsWith( ".", StringComparison.OrdinalIgnoreCase ) )
            {
                _extension = _extension.Substring( 1 );
            }

            if( string.IsNullOrEmpty( _extension ) )
            {
                _extension = "att";
            }

            _fileName = string.Format( CultureInfo.InvariantCulture, "{0}.{1}", name, _extension );

            // MIME type order: a non-empty override, then the page data content type, then the
            // data source's extension map, and finally "application/octet-stream" with a warning.
            // With no override, no content type and "att" absent from the map, the result is
            // application/octet-stream.
            if( !string.IsNullOrEmpty( overrideMimeType ) )
            {
                _mimeType = overrideMimeType;
            }
            else
            {
                //set MimeType from the page data content type, or else from the extension
                if( !string.IsNullOrEmpty( pageData.GeneralProperties.ContentType ) )
                {
                    _mimeType = pageData.GeneralProperties.ContentType;
                }
                else
                {
                    WarningLogWriter.Write( "Content type not set on page data with extension {0}", pageData.GeneralProperties.Extension );
                }

                if( string.IsNullOrEmpty( _mimeType ) )
                {
                    ExtensionToFileTypeMimeType ext;
                    if( !ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap( datasourceName ).TryGetValue( _extension, out ext ) )
                    {
                        _mimeType = "application/octet-stream";
                        WarningLogWriter.Write( "No content type found, defaulting to 'application/octet-stream'" );
                    }
                    else
                    {
                        _mimeType = ext.MimeType;
                    }
                }
            }
        }
        #endregion

        #region Public Properties
        public string MimeType
        {
            get { return _mimeType; }
        }

        public Stream Stream
        {
            get { return _pageData?.Stream; }
        }

        public string FileName
        {
            get { return _fileName; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Calls after the first do nothing. Page data is released only when disposing is true,
        /// which the public Dispose always passes.
        /// </summary>
        protected void Dispose( bool disposing )
        {
            if( !_isDisposed )
            {
                if( disposing )
                {
                    if( _pageData != null )
                    {
                        _pageData.Dispose();
                        _pageData = null;
                    }
                }

                _isDisposed = true;
            }
        }

        #endregion
    }
}

using System;
using Meldanix;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>
    /// StartEmailAttachment is an action that zero or more times separates an e-mail report generation.
    /// 
	/// StartEMailAttachment uses two parameters to specify the content type, and name:
	/// the content line in the message body is suffixed by "text/plain; ", followed by a filename.
    /// </summary>
    internal class StartEmailAttachment : TemplateBlock
    {
        internal StartEmailAttachment( TemplateBlock parent, string macro, string blockParameters )
            : base( parent, MacroType.StartEmailAttachment, blockParameters )
            {
                parseForParameters( macro );
				_blockDetail = _blockDetail.Trim();
            }

        protected internal override void Execute( object sourceObject )
        {

            if ( !_rptProcessor.ForEmail ) { return; }
			_rptProcessor.InAnEMailAttachment = true;
			string sectionTag = _rptProcessor.GetMimeSectionMarker();
			string contentType = ( _valueParts.Length >= 1 ? _valueParts[ 0 ] : null ) ?? "text/plain";
			sbCurrent.Append( "\r\n--" + sectionTag + "\r\n" );
			sbCurrent.AppendFormat( "Content-Type: {0}; ", contentType );
			if ( _valueParts.Length >= 2 && StringUtils.IsNotNullOrEmpty( _valueParts[ 1 ] ) )
			    sbCurrent.AppendFormat( "name=\"{0}\";", _valueParts[ 1 ] );
			sbCurrent.Append( "\r\nContent-Transfer-Encoding: 7bit\r\n\r\n" );
        }
	}
}

using Meldanix.Types;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Content returned by an action, with its format, disposition and UI actions. The default
    /// constructor yields empty strings, an empty UI action list and the default ContentType.
    /// </summary>
    public class DisplayData : IDisplayData
    {
        //Content-types are http:// includable so the client can specify the correct type using
        //two shortcut tags (<hpu> <hpd>) in the following lines.
        //E.g.
        //need HTML
        //<hpu contenttype="<hpd literal="CONTENT_TYPE_LITERAL_HTML"/>">
        //this is how a person would specifically tell it what type of data to expect

        public const string CONTENT_TYPE_LITERAL_HTML = "text/html";
        public const string CONTENT_TYPE_LITERAL_RICH_TEXT_FORMAT = "application/msword";
        public const string CONTENT_TYPE_LITERAL_EXCEL = "application/vnd.ms-excel";
        public const string CONTENT_TYPE_LITERAL_TEXT = "text/plain";
        public const string CONTENT_TYPE_LITERAL_PDF = "application/pdf";
        public const string CONTENT_TYPE_LITERAL_MSWORD_FORMAT = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";

        public DisplayData()
        {
            this._contentTypeLiteral = string.Empty;
            this._data = string.Empty;
            this._contentDispostion = string.Empty;
            this._uiActions = new CoreObjectList<IUIAction>();
        }

        /// <summary>
        /// Values are stored as given, including null. Setting the literal here does not update
        /// ContentType, unlike the property setter.
        /// </summary>
        public DisplayData( string contentType, string data, string contentDisposition, ICoreObjectList<IUIAction> uiActions )
        {
            this._contentTypeLiteral = contentType;
            this._data = data;
            this._contentDispostion = contentDisposition;
            this._uiActions = uiActions;
        }
        #region IDisplayData Members


        /// <summary>
        /// Returns the text content type string.
        /// Not intended to replace ContentType, just to give external callers something to use for http headers
        /// ContentTypes are http:// includable so the client can specify the correct type using
        /// two shortcut tags (<hpu> <hpd>) in the following lines.
        /// E.g.
        /// need HTML
        /// <hpu contenttype="<hpd literal="CONTENT_TYPE_LITERAL_HTML"/>">
        /// this is how a person would specifically tell it what type of data to expect
        /// </summary>
        /// <remarks>Will not set ContentType, because DisplayDataContentType has been decommissioned with details going away in w/12.</remarks>
        public string ContentTypeLiteral
        {
            // The derived literal is cached on first read. A later ContentType change does not
            // update it unless the literal is set again.
            get
            {
                //If a content type literal hasn't been explicitly set base it off the ContentType enum
                if( string.IsNullOrEmpty( this._contentTypeLiteral ) )
                {
                    // Types without their own literal, such as the image types, report
                    // "text/plain".
                    switch( ContentType )
                    {
                        case DisplayDataContentType.PDF:
                            this._contentTypeLiteral = DisplayData.CONTENT_TYPE_LITERAL_PDF;
                            break;
                        case DisplayDataContentType.HTML:
                            this._contentTypeLiteral = CONTENT_TYPE_LITERAL_HTML;
                            break;
                        case DisplayDataContentType.RTF:
                            this._contentTypeLiteral = CONTENT_TYPE_LITERAL_RICH_TEXT_FORMAT;
                            break;
                        case DisplayDataContentType.MSWordFormat:
                            this._contentTypeLiteral = CONTENT_TYPE_LITERAL_MSWORD_FORMAT;
                            break;
                        case DisplayDataContentType.Excel:
                            this._contentTypeLiteral = CONTENT_TYPE_LITERAL_EXCEL;
                            break;
                        case DisplayDataContentType.Text:
                        default:
                            this._contentTypeLiteral = CONTENT_TYPE_LITERAL_TEXT;
                            break;
                    }
                }
                return this._contentTypeLiteral;
            }
            set
            {
                // An unrecognised literal is kept as given, but ContentType is left at its
                // previous value.
                this._contentTypeLiteral = value;

                //Setting the ContentTypeLiteral causes the ContentType to be set.
                //This is a backwords compatibilty mechanism.
                switch( this._contentTypeLiteral )
                {
                    case CONTENT_TYPE_LITERAL_HTML:
                        this.ContentType = DisplayDataContentType.HTML;
                        break;
                    case CONTENT_TYPE_LITERAL_RICH_TEXT_FORMAT:
                        this.ContentType = DisplayDataContentType.RTF;
                        break;
                    case CONTENT_TYPE_LITERAL_MSWORD_FORMAT:
                        this.ContentType = DisplayDataContentType.MSWordFormat;
                        break;

                    case CONTENT_TYPE_LITERAL_EXCEL:
                        this.ContentType = DisplayDataContentType.Excel;
                        break;

                    case CONTENT_TYPE_LITERAL_TEXT:
                        this.ContentType = DisplayDataContentType.Text;
                        break;

                    case CONTENT_TYPE_LITERAL_PDF:
                        this.ContentType = DisplayDataContentType.PDF;
                        break;

                    default:
                        //We don't explicity handle other ContentTypeLiterals that don't have a matching
                        //DisplayDataContentType enum.
                        break;
                }
            }
        }
        /// <summary>
        /// The DisplayDataContentType specifies the format of the displayData.
        /// </summary>
        public DisplayDataContentType ContentType
        {
            get { return this._contentType; }
            set { this._contentType = value; }
        }

        public string ContentDispostion
        {
            get { return this._contentDispostion; }
            set { this._contentDispostion = value; }
        }

        public string Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        public ICoreObjectList<IUIAction> UIActions
        {
            get { return this._uiActions; }
            set { this._uiActions = value; }
        }

        #endregion

        #region private variables
        private string _contentTypeLiteral;
        private DisplayDataContentType _contentType;
        private string _data;
        private string _contentDispostion;
        private ICoreObjectList<IUIAction> _uiActions;
		#endregion
	}
}

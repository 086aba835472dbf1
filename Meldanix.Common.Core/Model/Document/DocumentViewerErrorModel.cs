/*
 * Keeps an error code and a message as two string keys, filled either one at a time or through the
 * two-argument constructor.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// An error the viewer shows instead of a document.
    /// </summary>
    public class DocumentViewerErrorModel : ModelBase
    {
        public DocumentViewerErrorModel()
        {
        }
        public DocumentViewerErrorModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        /// <summary>
        /// Sets both values through the property setters, so they are stored under the ErrorCode
        /// and Message keys just like any later change.
        /// </summary>
        public DocumentViewerErrorModel(string errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }
        public string ErrorCode
        {
            get { return GetValue<string>("ErrorCode"); }
            set { SetValue("ErrorCode", value); }
        }
        public string Message
        {
            get { return GetValue<string>("Message"); }
            set { SetValue("Message", value); }
        }
    }
}

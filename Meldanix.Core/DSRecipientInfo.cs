/*
 * Holds one recipient's details as plain settable values, with no validation, defaults or behavior
 * of its own; every property reads and writes its own backing field directly.
 */
namespace Meldanix.Core
{
    /// <summary>
    /// Summary description for DSRecipientInfo.
    /// </summary>
    public class DSRecipientInfo
    {
        /// <summary>
        /// Until a setter runs, the string fields stay null and the long fields stay 0, so readers
        /// cannot tell an unset value from a real 0.
        /// </summary>
        private string _roleName;
        private string _recipientName;
        private string _recipientEmail;
        private long _recipientType;
        private string _recipientID;
        private long _routingOrder;
        /// <summary>
        /// TemplateID and TemplateDocID are strings, while TemplateNum and DocumentID are longs; no
        /// conversion or cross-check between them happens in this class.
        /// </summary>
        private string _templateID;
        private long _documentID;
        private string _documentName;
        private long _templateNum;
        private string _templateDocID;

        public string RoleName
        {
            get
            {
                return _roleName;
            }
            set
            {
                // Setters store whatever they are given, including null or empty strings, so any
                // checks on these values must happen wherever they are set or read.
                _roleName = value;
            }
        }
        public string RecipientName
        {
            get
            {
                return _recipientName;
            }
            set
            {
                _recipientName = value;
            }
        }
        public string RecipientEmail
        {
            get
            {
                return _recipientEmail;
            }
            set
            {
                _recipientEmail = value;
            }
        }

        /// <summary>
        /// RecipientType and RoutingOrder accept any long value, including negatives, because
        /// nothing here limits their range.
        /// </summary>
        public long RecipientType
        {
            get
            {
                return _recipientType;
            }
            set
            {
                _recipientType = value;
            }
        }
        public string RecipientID
        {
            get
            {
                return _recipientID;
            }
            set
            {
                _recipientID = value;
            }
        }
        public long RoutingOrder
        {
            get
            {
                return _routingOrder;
            }
            set
            {
                _routingOrder = value;
            }
        }
        public string TemplateID
        {
            get
            {
                return _templateID;
            }
            set
            {
                _templateID = value;
            }
        }
        public long DocumentID
        {
            get
            {
                return _documentID;
            }
            set
            {
                _documentID = value;
            }
        }
        public string DocumentName
        {
            get
            {
                return _documentName;
            }
            set
            {
                _documentName = value;
            }
        }
        public long TemplateNum
        {
            get
            {
                return _templateNum;
            }
            set
            {
                _templateNum = value;
            }
        }
        public string TemplateDocID
        {
            get
            {
                return _templateDocID;
            }
            set
            {
                _templateDocID = value;
            }
        }

    }
}

// Stand-in for RFCOMAPILib.FaxServerClass, the RightFax COM API's server object. No RightFax server
// is reachable here: the connection settings are kept, and every member that needs the server
// throws.
using System;

namespace RFCOMAPILib
{
    public class FaxServerClass : FaxServer
    {
        public CommunicationProtocolType Protocol { get; set; }
        public string ServerName { get; set; }
        public string AuthorizationUserID { get; set; }
        public string AuthorizationUserPassword { get; set; }
        public BoolType UseNTAuthentication { get; set; }
        public BoolType ADSIEnabled { get; set; }

        public User AuthorizationUser { get { throw NoServer(); } }
        public BillingCodes BillingCodes { get { throw NoServer(); } }
        public CoverSheets CoverSheets { get { throw NoServer(); } }
        public Groups Groups { get { throw NoServer(); } }
        public Users Users { get { throw NoServer(); } }
        public IndexedProperty<object, Fax> Fax { get { throw NoServer(); } }
        public IndexedProperty<string, Group> Group { get { throw NoServer(); } }
        public IndexedProperty<string, User> User { get { throw NoServer(); } }

        public void OpenServer()
        {
            throw NoServer();
        }

        /// <summary>Nothing is open, so there is nothing to close.</summary>
        public void CloseServer()
        {
        }

        private Exception NoServer()
        {
            return new InvalidOperationException(string.Format(
                "The RightFax server '{0}' cannot be reached: the RightFax COM API is not installed.", ServerName));
        }
    }
}

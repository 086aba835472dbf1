/*
 * Wraps a row linking a user and an access token to an edited item. The edit-session code lists
 * these rows, removes them for each co-author after a save, and deletes them all for an item when
 * a session is cleaned up.
 */
using System;using Meldanix.Data.Legacy;
    
namespace Meldanix.Core {
    
    public class UserXEditSession : Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.userxeditsession>{
    

        
        Session session;
        String dataSourceName;

        /// <summary>
        /// The compile-time obsolete error forces construction with a Session.
        /// </summary>
        [Obsolete( "Do not use", true )]
        public UserXEditSession() {
        }

        public UserXEditSession( Session _session ) {
            session = _session;
            dataSourceName = _session.DataSourceName;
        }

        public Int64 ItemNum {
            get {
                return dataObject.itemnum;
        }
            set {
                dataObject.itemnum = value;
        }
    }

        public Int64 UserNum {
            get {
                return dataObject.usernum;
            }
            set {
                dataObject.usernum = value;
            }
        }

        public String AccessToken {
            get {
                return dataObject.accesstoken;
            }
            set {
                dataObject.accesstoken = value;
            }
        }
    }
    
    /// <summary>
    /// Collection type for several user-to-edit-session rows.
    /// </summary>
    public class UserXEditSessionList : Meldanix.Data.Legacy.DataObjectList<UserXEditSession> {
        public UserXEditSessionList() {
        }
    }
    
}

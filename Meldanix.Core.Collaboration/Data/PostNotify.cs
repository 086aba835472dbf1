/*
 * Maps a user's notification row, tying a user ID and a NotificationType to a thread ID and a
 * discussion group ID. The type is stored in the threadorgroup column.
 */
namespace Meldanix.Core.Collaboration.Data {

    public class PostNotify
        : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.cbpostnotify> {

        /// <summary>Initializes a new instance of the PostNotify class</summary>
        public PostNotify() : 
                base() {
        }

        public long UserID {
            get {
                return base.dataObject.usernum;
            }
            set {
                base.dataObject.usernum = value;
            }
        }
        
        public NotificationType Type {
            get {
                // The integer in threadorgroup is cast to NotificationType without any check, so
                // an undefined value passes through unchanged.
                return ((NotificationType)(base.dataObject.threadorgroup));
            }
            set {
                base.dataObject.threadorgroup = System.Convert.ToInt64(value);
            }
        }
        
        public long ThreadID {
            get {
                return base.dataObject.threadid;
            }
            set {
                base.dataObject.threadid = value;
            }
        }
        
        public long DiscussionGroupID {
            get {
                return base.dataObject.groupid;
            }
            set {
                base.dataObject.groupid = value;
            }
        }
    }

}

/*
 * Maps a read-post row, tying a user ID to a thread ID and a post ID. Each property reads and
 * writes one column of the row.
 */
namespace Meldanix.Core.Collaboration.Data {

    internal class ReadPost
        : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.cbreadpost> {

        /// <summary>Initializes a new instance of the ReadPost class</summary>
        public ReadPost() : 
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
        
        public long ThreadID {
            get {
                // ThreadID is stored in the postthreadid column.
                return base.dataObject.postthreadid;
            }
            set {
                base.dataObject.postthreadid = value;
            }
        }
        
        public long PostID {
            get {
                return base.dataObject.postid;
            }
            set {
                base.dataObject.postid = value;
            }
        }
    }

}

/*
 * Maps a folder row, whose cbfoldernum and cbfoldername columns serve as ID and Name. These two
 * properties back the indexed-by-ID and indexed-by-name interfaces that the class declares.
 */
namespace Meldanix.Core.Collaboration.Data {

    internal class WorkspaceFolder
        : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.cbwksfolder>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed {

        /// <summary>Initializes a new instance of the WorkspaceFolder class</summary>
        public WorkspaceFolder() : 
                base() {
        }

        public long ID {
            get {
                // The ID is stored in the cbfoldernum column.
                return base.dataObject.cbfoldernum;
            }
            set {
                base.dataObject.cbfoldernum = value;
            }
        }
        
        public string Name {
            get {
                return base.dataObject.cbfoldername;
            }
            set {
                base.dataObject.cbfoldername = value;
            }
        }
    }

}

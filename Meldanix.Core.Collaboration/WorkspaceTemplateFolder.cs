using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Encapsulates the Collaboration "Workspace Template Folder" module.
    /// </summary>
    public class WorkspaceTemplateFolder : DataObjectContainer<cbwkstmplfldr>,
        IDataIndexed,
        IDataIndexedById,
        ICoreObjectIndexedById,
        IDataIndexedByName,
        ICoreObjectIndexedByName,
        ICoreObjectIndexed
    {
        /// <summary>
        /// Property to access the Folder identifier.
        /// </summary>
        public long ID
        {
            get { return dataObject.cbwkstmplfldrnum; }
            set { dataObject.cbwkstmplfldrnum = value; }
        }

        /// <summary>
        /// Property to access the Folder name.
        /// </summary>
        public string Name
        {
            get { return dataObject.cbtmplfoldername; }
            set { dataObject.cbtmplfoldername = value; }
        }

        /// <summary>
        /// Property to access the Workspace Template this folder references.
        /// </summary>
        public long WksTemplateID
        {
            get { return dataObject.wkstemplatenum; }
            set { dataObject.wkstemplatenum = value; }
        }

        /// <summary>
        /// Property to access the Parent folder identifier.
        /// </summary>
        public long InFolderID
        {
            get { return dataObject.incbtmplfldrnum; }
            set { dataObject.incbtmplfldrnum = value; }
        }
    }
}

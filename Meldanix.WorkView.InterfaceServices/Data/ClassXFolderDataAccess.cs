/*
 * Loads every class-to-folder row in a data source and turns each one into a ClassXFolder object.
 * The read goes through the shared command data access, which calls back into CreateClassXFolder
 * once for each aggregate row. The attribute key type map provider and folder type provider given
 * to the constructor are passed on to every ClassXFolder that gets built.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.Data
{
    internal class ClassXFolderDataAccess : IClassXFolderDataAccess
	{
		#region Fields

        private readonly Meldanix.WorkView.Data.IDBCommandDataAccess _dbCommandDataAccess;
        private readonly Meldanix.WorkView.Providers.IAttributeKeyTypeMapProvider _attributeKeyTypeMapProvider;
        private readonly Meldanix.Providers.IFolderTypeProvider _folderTypeProvider;

		#endregion


        #region Constructors

        public ClassXFolderDataAccess(Meldanix.WorkView.Data.IDBCommandDataAccess dbCommandDataAccess, Meldanix.WorkView.Providers.IAttributeKeyTypeMapProvider attributeKeyTypeMapProvider, Meldanix.Providers.IFolderTypeProvider folderTypeProvider)
        {
            _dbCommandDataAccess = dbCommandDataAccess;
            _attributeKeyTypeMapProvider = attributeKeyTypeMapProvider;
            _folderTypeProvider = folderTypeProvider;
        }

        #endregion


		#region Private Methods

        /// <summary>
        /// Takes the rmclassxfolder row out of the aggregate and forwards it to the overload below.
        /// </summary>
        private ClassXFolder CreateClassXFolder(string dataSourceName, AggregateDataObject aggObj)
        {
            return CreateClassXFolder(dataSourceName, aggObj.GetDataObject<rmclassxfolder>());
        }

        private ClassXFolder CreateClassXFolder(string dataSourceName, rmclassxfolder dObj)
        {
            return new ClassXFolder(dataSourceName, dObj, _attributeKeyTypeMapProvider, _folderTypeProvider);
        }

		#endregion


		#region IClassXFolderDataAccess Methods

        public ICoreObjectList<IClassXFolder> GetClassXFolders(string dataSourceName)
        {
            // CLASSID and SEQUENCEID are handed to GetDataObjects along with a factory lambda. The
            // lambda captures dataSourceName, so each object built carries the data source it was
            // read from.
            return _dbCommandDataAccess.GetDataObjects<IClassXFolder, rmclassxfolder>(dataSourceName, aggObj => CreateClassXFolder(dataSourceName, aggObj), 
                rmclassxfolder.Columns.CLASSID, rmclassxfolder.Columns.SEQUENCEID);
        }

		#endregion
    }
}

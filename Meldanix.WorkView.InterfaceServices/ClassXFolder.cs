using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using System;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// A stateful representation of a row in the rmclassxfolder table and thus an XFolder definition. 
    /// </summary>
    internal class ClassXFolder : BasicDataObjectContainer<rmclassxfolder>, IClassXFolder
    {
        private readonly IAttributeKeyTypeMapProvider _attributeKeyTypeMapProvider;
        private readonly IFolderTypeProvider _folderTypeProvider;

        /// <summary>
        /// Creates a new ClassXFolder
        /// </summary>
        /// <param name="datasourceName">The Datasource name of the WorkView system this classxfolder is configured in</param>
        /// <param name="dObj">The underlying Data Object that defines this ClassXFolder</param>
        /// <param name="attributeKeyTypeMapProvider">Provider for getting the KeyTypeMap</param>
        /// <param name="folderTypeProvider">Provider for getting the FolderType</param>
        public ClassXFolder(string datasourceName, rmclassxfolder dObj, IAttributeKeyTypeMapProvider attributeKeyTypeMapProvider, IFolderTypeProvider folderTypeProvider)
            : base(dObj)
        {
            // Unlike the other containers, this constructor does not validate the data source name
            // or the providers, so a null only surfaces when KeyTypeMap or GetFolderType is used.
            DataSourceName = datasourceName;
            _attributeKeyTypeMapProvider = attributeKeyTypeMapProvider;
            _folderTypeProvider = folderTypeProvider;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        public long ID
        {
            get { return DataObject.classxfolderid; }
            set { DataObject.classxfolderid = value; }
        }

        /// <inheritdoc />
        public long ClassID
        {
            get { return DataObject.classid; }
            set { DataObject.classid = value; }
        }

        /// <inheritdoc />
        public long KeyMapID
        {
            get { return DataObject.keymapid; }
            set { DataObject.keymapid = value; }
        }

        /// <inheritdoc />
        public long FolderTypeID
        {
            get { return DataObject.foldertypenum; }
            set { DataObject.foldertypenum = value; }
        }

        /// <inheritdoc />
        public ClassxFolderFlags Flags
        {
            // Flags round-trip through a cast, so bits with no named enum member are still
            // preserved in the stored value.
            get { return (ClassxFolderFlags)DataObject.flags; }
            set { DataObject.flags = (long)value; }
        }

        /// <inheritdoc />
        public long SequenceID
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <summary>
        /// The explicit interface member maps the differently cased KeytypeMap name onto
        /// KeyTypeMap.
        /// </summary>
        IAttributeKeyTypeMap IClassXFolder.KeytypeMap
        {
            get { return KeyTypeMap; }
        }

        /// <inheritdoc />
        public IAttributeKeyTypeMap KeyTypeMap
        {
            get
            {
                // There is no local caching, so each read asks the provider again using the
                // current KeyMapID.
                return _attributeKeyTypeMapProvider.FromID(DataSourceName, KeyMapID);
            }
        }

        /// <inheritdoc />
        public IFolderType GetFolderType(ISession session)
        {
            // Looks up the folder type among those the provider returns for the session, and
            // returns null when the ID is not among them.
            return _folderTypeProvider.GetFolderTypes(session).Find(FolderTypeID);
        }

        /// <inheritdoc />
        public bool UserHasAccessToConfiguredFolderType(ISession session)
        {
            // Access is inferred only from whether the lookup succeeds, so a folder type ID that
            // is missing altogether also reads as no access.
            return GetFolderType(session) != null;
        }
    }
}

using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// Contains RM configurations of a folder type.
    /// </summary>
    internal class RIMFolderTypeExtension
        : DataObjectContainer<fldtypermext>
    {
        /// <summary>
        /// The ID of the folder type
        /// </summary>
        internal long FolderTypeID
        {
            get { return dataObject.foldertypenum; }
        }

        /// <summary>
        /// The ID of the records category the folder type is assigned to
        /// </summary>
        internal long RecordsCategoryID
        {
            get { return dataObject.rimcategoryid; }
        }

        /// <summary>
        /// The ID of the retention plan set to use to dynamically pull the
        /// retention plan for the folder
        /// </summary>
        internal long RIMRetPlanSetNum
        {
            get { return dataObject.rimretplansetnum; }
        }

        /// <summary>
        /// The ID of the event set that applies to folders of this type
        /// </summary>
        internal long EventSetID
        {
            get { return dataObject.eventsetnum; }
        }

        /// <summary>
        /// The ID of the hold reason set that applies to folders of this type
        /// </summary>
        internal long HoldReasonSetID
        {
            get { return dataObject.holdsetnum; }
        }

        /// <summary>
        /// The Institution ID the extension applies to
        /// </summary>
        internal long Institution
        {
            get { return dataObject.institution; }
        }
    }

    /// <summary>
    /// Represents a collection of RIM folder type extensions.
    /// </summary>
    internal class RIMFolderTypeExtensionList 
        : DataObjectList<RIMFolderTypeExtension>, IDatasourceState
    {
        /// <summary>
        /// The default institution ID used in RIMFolderTypeExtension.Institution
        /// </summary>
        private const long DEFAULT_INSTITUTION = 0;

        private string _dataSourceName;

        /// <summary>
        /// Database name that this list belongs to
        /// </summary>
        public string DataSourceName
        {
            get { return _dataSourceName; }
            set { _dataSourceName = value; }
        }

        /// <summary>
        /// Gets the RIMFolderTypeExtension in this list for a given 
        /// folder, taking RM security settings into account
        /// </summary>
        /// <param name="folder">Folder to get RIM folder type extension for</param>
        /// <returns>RIMFolderTypeExtension, if it exists</returns>
        internal RIMFolderTypeExtension GetRIMFolderTypeExtensionForFolder(Folder folder)
        {
            // An institution-specific match is only looked for when institution security goes
            // beyond the document level and the folder carries a positive institution.
            SystemProperties systemProps = SystemProperties.GetSystemProperties(DataSourceName);
            if ((long)systemProps.InstitutionLevel > (long)BaseObjectTypes.Document &&
                folder.Institution > 0)
            {
                //filter for institutions, if enabled
                foreach (RIMFolderTypeExtension rimTypeExt in this)
                {
                    if (rimTypeExt.Institution == folder.Institution)
                    {
                        return rimTypeExt;
                    }
                }
            }
            // Falls back to the default institution entry, which is zero, when there is no
            // specific match or filtering is off.
            foreach (RIMFolderTypeExtension rimTypeExt in this)
            {
                if (rimTypeExt.Institution == DEFAULT_INSTITUTION)
                {
                    return rimTypeExt;
                }
            }
            //throw a helpful exception if none found
            if (Count > 0)
            {
                long folderTypeID = this[0].FolderTypeID;
                throw new InvalidConfigurationException(
                String.Format("No default RIMFolderTypeExtension exists for folder type {0}.",
                    folderTypeID));
            }
            // Reached only for an empty list; the configuration error is raised rather than
            // returning null.
            throw new InvalidConfigurationException(
                "No RIMFolderTypeExtension exists for this folder type.");
        }
    }
}

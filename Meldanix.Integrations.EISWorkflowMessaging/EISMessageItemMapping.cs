/*
 * Represents a configured mapping that belongs to a message item type in one data source. It finds
 * its type by ID through the data source's type list, opens its mapping blob through the message
 * item data access, and reads the keyword and WorkView attribute choices from bits in its stored
 * flags. EISMessageItemType keeps these mappings in a list and skips any with a duplicate ID.
 */
using Meldanix.Common;
using Meldanix.Configuration.Repository;
using Meldanix.Data.Legacy;
using FenteLor;
using System.IO;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class EISMessageItemMapping : 
        CoreDataObjectContainerDataSourceBased<eismsgitemmapping>,
        IDataIndexedById
    {
        #region constructor

        public EISMessageItemMapping()
        {
        }

        public EISMessageItemMapping(eismsgitemmapping data, string datasourcename)
        {
            // MessageItemType and BlobAsStream both use the data source name set here; the
            // parameterless constructor leaves it and the data object unset.
            dataObject = data;
            this.DataSourceName = datasourcename;
        }

        #endregion

        #region properties
        public long ID
        {
            get { return this.dataObject.eismsgitemmapnum; }
        }

        public long MessageItemTypeId
        {
            get
            {
                return dataObject.eismsgitemtypenum;
            }
        }

        public EISMessageItemType MessageItemType
        {
            get
            {
                return EISMessageItemType.FromID(this.DataSourceName, this.MessageItemTypeId);
            }
        }

        public long BlobId
        {
            get
            {
                return dataObject.mapdatablobnum;
            }
        }

        public Stream BlobAsStream
        {
            get
            {
                // Nothing is cached here. Each read asks the data access for the blob by BlobId
                // again, and the caller disposes of the stream it gets.
                EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(this.DataSourceName);
                return eisMessageItemDataAccess.GetConfigurationBlobDataAsStream(this.BlobId);
            }
        }

        /// <summary>
        /// Has Keyword Mappings
        /// </summary>
        public bool HasKeywordMappings
        {
            get
            {
                bool aHasKeywordMappings = false;
                // The flags column is a single number that holds bits. This tests only the keyword
                // bit, and the attribute-group bit below is tested on its own, so both can be set
                // at once.
                if (FlagUtility.IsFlagSet((MappingFlags)dataObject.flags, MappingFlags.KeywordMapping))
                {
                    aHasKeywordMappings = true;
                }
                return aHasKeywordMappings;
            }
        }

        /// <summary>
        /// Has WorkView Attribute Mappings
        /// </summary>
        public bool HasWVAttributeMappings
        {
            get
            {
                bool aHasKeywordMappings = false;
                if (FlagUtility.IsFlagSet((MappingFlags)dataObject.flags, MappingFlags.AttributeGroupMapping))
                {
                    aHasKeywordMappings = true;
                }
                return aHasKeywordMappings;
            }
        }

        #endregion
    }

    /// <summary>
    /// A plain list; duplicates are kept out by EISMessageItemType.AddMapping, not here.
    /// </summary>
    public class EISMessageItemMappingList : DataObjectList<EISMessageItemMapping>
    {
        public EISMessageItemMappingList()
        {
        }


    }
}

using Meldanix.Types;
using System;

namespace Meldanix.Entity
{
    /// <summary>
    /// Describes a sort element on a query.
    /// </summary>
    public class Sort
    {
        private long                _querySortID = 0;
        private long                _queryID = 0;
        private long                _sequence = 0;
        private EntityItem _sourceItem = null;
        private string              _dataAddress = string.Empty;
        private bool                _bAscending = true;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Sort()
        {
        }

        /// <summary>
        /// Constructor from a query sort EntityItem.
        /// </summary>
        public Sort(EntityItem querySort)
        {
            _sourceItem = querySort;
            // Column names here use the stored-record naming; a nonzero "etascending" means
            // ascending.
            ID = querySort.GetLongValue("entityquerysrtnum");
            QueryID = querySort.GetLongValue("entityquerynum");
            Sequence = querySort.GetLongValue("seqnum");
            DataAddress = querySort.GetStringValue("etfieldaddress");
            Ascending = (querySort.GetLongValue("etascending") == 0 ? false : true);
            Flags = querySort.GetLongValue("flags");
        }

        /// <summary>
        /// Constructor from an element.
        /// </summary>
        public Sort(Element source)
        {
            ID = Convert.ToInt64(source["id"]);
            Sequence = Convert.ToInt64(source["seqnum"]);
            Ascending = Convert.ToBoolean(source["ascending"]);
            QueryID = Convert.ToInt64(source["queryid"]);
            DataAddress = source["dataaddress"].ToString();
            Flags = Convert.ToInt64(source["flags"]);
        }

        /// <summary>
        /// Gets and Sets the ID of this Sort Element.
        /// </summary>
        public long ID
        {
            get
            {
                return _querySortID;
            }
            set
            {
                _querySortID = value;
            }
        }

        /// <summary>
        /// Gets and Sets the ID of the EntityQuery on which this sort is applied.
        /// </summary>
        public long QueryID
        {
            get
            {
                return _queryID;
            }
            set
            {
                _queryID = value;
            }
        }

        /// <summary>
        /// Gets and Sets the sequence of this Sort Element.
        /// </summary>
        public long Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                _sequence = value;
            }
        }

        /// <summary>
        /// A collection of flags that provide more control and limitations over the sort element.
        /// </summary>
        public long Flags
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and Sets the address of the field to sort on.
        /// </summary>
        public string DataAddress
        {
            get
            {
                return _dataAddress;
            }
            set
            {
                _dataAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the sort is ascending.
        /// </summary>
        public bool Ascending
        {
            get
            {
                return _bAscending;
            }
            set
            {
                _bAscending = value;
            }
        }

        internal EntityItem SourceItem
        {
            get
            {
                return _sourceItem;
            }
        }

        /// <summary>
        /// Converts Sort to Element.
        /// </summary>
        /// <returns></returns>
        public Element ToElement()
        {
            // Both the new and the stored-record names are written so readers of either form can
            // use this element. PersistAsNew builds its record from the latter.
            return new Element("Column") 
            { 
                ["seqnum"] = Sequence,
                ["id"] = ID,
                ["dataaddress"] = DataAddress,
                ["ascending"] = Ascending ? 1 : 0,
                ["queryid"] = QueryID,  // old column names
                ["entityquerynum"] = QueryID,
                ["etfieldaddress"] = DataAddress,  // old column names
                ["etascending"] = Ascending ? 1 : 0,
                ["flags"] = Flags
            };
        }

        /// <summary>
        /// Converts Sort to a resource.
        /// </summary>
        /// <returns></returns>
        public string ToResource()
        {
            // The first field is the literal "!0" and ID is not written, while FromResource reads
            // field 0 as the ID. Ascending is written as 1 or 0.
            return string.Format("!0|{1}|{2}|{3}\r\n", ID, DataAddress, Ascending ? 1 : 0, Flags);
        }

        /// <summary>
        /// Converts a resource into a Sort.
        /// </summary>
        /// <param name="repo">The repository to use.</param>
        /// <param name="resource">The resource to convert.</param>
        /// <returns></returns>
        public static Sort FromResource(TypeRepository repo, string resource)
        {
            Sort ret = new Sort();
            ResourceEntry entry = new ResourceEntry(resource);
            ret.ID = entry.GetLongAt(0);
            ret.DataAddress = entry.GetStringAt(1);
            ret.Ascending = entry.GetBoolAt(2);
            ret.Flags = entry.GetLongAt(3);

            return ret;    
        }

        internal void PersistAsNew(string dataSourceName)
        {
            EntityDataAccess da = new EntityDataAccess(dataSourceName);
            EntityType typeClass = TypeRepository.GetRepository(dataSourceName).GetType("entityquerysort");

            // The ID is cleared before building the record so the insert creates a new row.
            // Afterwards the ID is replaced with the one returned by Insert.
            this.ID = 0;
            Element element = this.ToElement();
            EntityItem item = typeClass.CreateItem(element);
            this.ID = da.Insert(item);
        }
    }
}

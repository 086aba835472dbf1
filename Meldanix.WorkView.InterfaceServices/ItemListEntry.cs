/*
 * Wraps one rmitemlistentry row, an entry in a per-user item list such as Favorites. Each column
 * maps to a typed property that reads or writes the row in place. Setting a property saves
 * nothing; callers that store changes take a copy of the row through GetDataObjectCopy from the
 * base container. The constructor ties the entry to the data source named at creation.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// A stateful object used to represent an ItemListEntry which are often used to store "Favorites"
    /// </summary>
    internal class ItemListEntry : BasicDataObjectContainer<rmitemlistentry>, IItemListEntry, IDataObjectContainer<rmitemlistentry>
    {
        /// <summary>
        /// The base constructor checks the wrapped row for null before the name check here; a null,
        /// empty or whitespace data source name is then rejected.
        /// </summary>
        internal ItemListEntry(string dataSourceName, rmitemlistentry dataObject) :
            base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DataSourceName = dataSourceName;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        [DatabaseColumn("appid")]
        public long ApplicationID
        {
            get { return DataObject.appid; } 
            set { DataObject.appid = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("classid")]
        public long ClassID 
        {
            get { return DataObject.classid; } 
            set { DataObject.classid = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("entrydate")]
        public DateTime EntryDate 
        {
            get { return DataObject.entrydate; } 
            set { DataObject.entrydate = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("itemid")]
        public long ItemID 
        { 
            get { return DataObject.itemid; } 
            set { DataObject.itemid = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("rmitemtype")]
        public long ItemType 
        {
            // ItemType and ListType are kept as raw longs with no enum cast or value check, so
            // whatever number is stored comes back unchanged.
            get { return DataObject.rmitemtype; } 
            set { DataObject.rmitemtype = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("rmlisttype")]
        public long ListType 
        {
            get { return DataObject.rmlisttype; } 
            set { DataObject.rmlisttype = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("itemname")]
        public string Name 
        { 
            get { return DataObject.itemname; } 
            set { DataObject.itemname = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("sequenceid")]
        public long SequenceID 
        {
            // SequenceID is the value that a result of Updated in CreateFavoriteObjectResult
            // refers to when a favorite that already exists has its sequence id changed.
            get { return DataObject.sequenceid; } 
            set { DataObject.sequenceid = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("usernum")]
        public long UserNum 
        {
            get { return DataObject.usernum; } 
            set { DataObject.usernum = value; } 
        }

        /// <inheritdoc />
        [DatabaseColumn("entryid")]
        public long ID
        {
            get { return DataObject.entryid; }
            set { DataObject.entryid = value; }
        }
    }
}

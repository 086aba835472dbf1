using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Scheduler.Reports
{
    /// <summary>
    /// This is the base for every report element. ItemType is fixed by the constructor and
    /// identifies the element's kind to whatever renders it.
    /// </summary>
    public class ReportItemBase
    {
        internal ReportItemType ItemType
        {
            get;
            private set;
        }

        protected ReportItemBase(ReportItemType itemType)
        {
            ItemType = itemType;
        }
    }

    public class ReportItemBlankLine : ReportItemBase
    {
        /// <summary>
        /// The constructor is private, so instances come only from Create.
        /// </summary>
        private ReportItemBlankLine() 
            : base(ReportItemType.BlankLine)
        {
        }

        public static ReportItemBlankLine Create()
        {
            return new ReportItemBlankLine();
        }
    }

    public class ReportItemGroup : ReportItemBase
    {
        /// <summary>
        /// List of items
        /// </summary>
        private readonly List<ReportItemBase> _items = new List<ReportItemBase>();

        /// <summary>
        /// A null items argument yields an empty group.
        /// </summary>
        private ReportItemGroup(IEnumerable<ReportItemBase> items)
            : this(ReportItemType.Group, items)
        {
        }

        /// <summary>
        /// Subclasses such as ReportItemSection pass their own ItemType while reusing the item
        /// list.
        /// </summary>
        protected ReportItemGroup(ReportItemType itemType, IEnumerable<ReportItemBase> items)
            : base(itemType)
        {
            if (items != null)
            {
                _items.AddRange(items);
            }
        }

        /// <summary> Get/set the items for this group </summary>
        public List<ReportItemBase> Items
        {
            get
            {
                // This returns the live list, so changes through it alter the group itself.
                return _items;
            }
        }

        /// <summary>
        /// Create the report item
        /// </summary>
        /// <returns></returns>
        public static ReportItemGroup Create()
        {
            // Passing null creates an empty group.
            return new ReportItemGroup((IEnumerable<ReportItemBase>)null);
        }

        /// <summary>
        /// Create the report item
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static ReportItemGroup Create(IEnumerable<ReportItemBase> items)
        {
            return new ReportItemGroup(items);
        }

        /// <summary>
        /// Add the item
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public T Add<T>(T item) where T : ReportItemBase
        {
            // Returning the argument lets callers keep a typed reference, as when a nested date
            // range group is added and then filled.
            _items.Add(item);
            return item;
        }
    }

    public class ReportItemList : ReportItemBase
    {
        /// <summary>
        /// Constructor logic
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="items"></param>
        private ReportItemList(string heading, IEnumerable<string> items)
            : base(ReportItemType.List)
        {
            Heading = heading;
            // A null items argument leaves the list empty. The strings are copied into the
            // internal list.
            if (items != null)
            {
                _items.AddRange(items);
            }
        }

        private readonly List<string> _items = new List<string>();

        /// <summary> Get the list's heading </summary>
        public string Heading { get; private set; }

        /// <summary> Get the list's items </summary>
        public List<string> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Create report item list
        /// </summary>
        /// <param name="heading"></param>
        /// <returns></returns>
        public static ReportItemList Create(string heading)
        {
            return new ReportItemList(heading, null);
        }

        /// <summary>
        /// Create report item list
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public static ReportItemList Create(string heading, IEnumerable<string> items)
        {
            return new ReportItemList(heading, items);
        }
    }

    public class ReportItemNameValue : ReportItemBase
    {
        private ReportItemNameValue(string name, string value)
            : base(ReportItemType.NameValuePair)
        {
            Name = name;
            Value = value;
        }

        /// <summary> Get the name to display </summary>
        public string Name { get; private set; }

        /// <summary> Get the value to display </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Create report item name value
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ReportItemNameValue Create(string name, string value)
        {
            return new ReportItemNameValue(name, value);
        }
    }

    /// <summary>
    /// A section is a group with a heading, and its ItemType is Section.
    /// </summary>
    public class ReportItemSection : ReportItemGroup
    {
        /// <summary>
        /// Constructor logic
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="items"></param>
        private ReportItemSection(string heading, IEnumerable<ReportItemBase> items)
            : base(ReportItemType.Section, items)
        {
            Heading = heading;
        }

        /// <summary> Get the heading for the group </summary>
        public string Heading { get; private set; }

        /// <summary>
        /// Create report item section
        /// </summary>
        /// <param name="heading"></param>
        /// <returns></returns>
        public static ReportItemSection Create(string heading)
        {
            return new ReportItemSection(heading, null);
        }

        /// <summary>
        /// Create report item section
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public static ReportItemSection Create(string heading, IEnumerable<ReportItemBase> items)
        {
            return new ReportItemSection(heading, items);
        }
    }

    public class ReportItemTable : ReportItemBase
    {
        /// <summary>
        /// Constructor logic
        /// </summary>
        /// <param name="columnHeadings"></param>
        /// <param name="rows"></param>
        public ReportItemTable(IEnumerable<ReportItemTableColumn> columnHeadings, IEnumerable<object> rows)
            : base(ReportItemType.Table)
        {
            // Both sequences are stored as given, without being copied or enumerated here, so rows
            // are read only when the table is rendered.
            Columns = columnHeadings;
            Rows = rows;
        }

        /// <summary> Get the column definitions for this table </summary>
        public IEnumerable<ReportItemTableColumn> Columns { get; private set; }

        /// <summary> Get the rows for this table </summary>
        public IEnumerable<object> Rows { get; private set; }
    }

    public class ReportItemTableColumn
    {
        /// <summary>
        /// Constructor logic
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="fnGetValue"></param>
        public ReportItemTableColumn(string heading, Func<object, string> fnGetValue)
            : this(heading, fnGetValue, false)
        {
        }

        /// <summary>
        /// Constructor logic
        /// </summary>
        /// <param name="heading"></param>
        /// <param name="fnGetValue"></param>
        /// <param name="rightAligned"></param>
        public ReportItemTableColumn(string heading, Func<object, string> fnGetValue, bool rightAligned)
        {
            Heading = heading;
            // The function receives each row as object and must cast it to the type the rows
            // actually hold.
            GetValueFunc = fnGetValue;
            RightAligned = rightAligned;
        }

        /// <summary> Get the heading of this column </summary>
        public string Heading { get; private set; }

        /// <summary> Get a function to extract the column value from a row's data </summary>
        public Func<object, string> GetValueFunc { get; private set; }

        /// <summary> Get whether this column is right aligned. Default to left aligned. </summary>
        public bool RightAligned { get; private set; }
    }
}

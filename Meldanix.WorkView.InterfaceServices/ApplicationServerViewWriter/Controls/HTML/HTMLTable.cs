/*
 * Defines the table element family: a base table with width and height attributes, a simple table
 * holding rows, rows holding cells, and data or header cells. Rows and cells sit in parent-linked
 * collections and are copied into the children during PreRender, while cells take content straight
 * through Children. Several classes redeclare Class, Data and Styles with private setters, so
 * callers can fill those collections but not swap them out.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLBaseTable
        : HTMLElement
    {
        public HTMLBaseTable()
            : base("table")
        {

        } //constructor

        #region Properties
        /// <summary>
        /// The new modifier hides the base property; the getter returns the same _class collection,
        /// and the private setter blocks replacement from outside.
        /// </summary>
        public new HTMLClassCollection Class
        {
            get
            {
                return _class;
            }
            private set
            {
                _class = value;
            }
        } //new prop Class


        public new HTMLStyleCollection Styles
        {
            get
            {
                return _styles;
            }
            private set
            {
                _styles = value;
            }
        } //new prop Styles


        /// <summary>
        /// Width and Height are stored as plain strings, so values such as "100%" or "300" are kept
        /// as given.
        /// </summary>
        public string Width
        {
            get
            {
                return this.getAttributeValue<string>("width");
            }
            set
            {
                setAttributeValue("width", value);
            }
        } //prop Width

        public string Height
        {
            get
            {
                return this.getAttributeValue<string>("height");
            }
            set
            {
                setAttributeValue("height", value);
            }
        } //prop Height
        #endregion
    } //class HTMLBaseTable


    public class HTMLTable
        : HTMLBaseTable
    {
        /// <summary>
        /// The base constructor already sets the tag to table; this one only adds the rows
        /// collection, parented to this table.
        /// </summary>
        public HTMLTable()
        {
            Rows = new HTMLTableRowCollection(this);
        }

        #region Properties
        public HTMLTableRowCollection Rows
        {
            get;
            set;
        } //prop Rows
        #endregion
        #region Render
        /// <summary>
        /// Rows are added after base.PreRender has run, and only when Rows is not null, since the
        /// public setter lets callers assign null.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            if (Rows != null)
                _children.AddRange(Rows);
        }
        #endregion
    } //class HTMLTable



    public class HTMLTableRow
        : HTMLElement
    {
        /// <summary>
        /// Each row starts with an empty cells collection parented to the row.
        /// </summary>
        public HTMLTableRow()
            : base("tr")
        {
            Cells = new HTMLTableCellCollection(this);
        }

        #region Properties
        public HTMLTableCellCollection Cells
        {
            get;
            set;
        } //prop Cells

        public new HTMLClassCollection Class
        {
            get
            {
                return _class;
            }
            private set
            {
                _class = value;
            }
        } //new prop Class

        public new HTMLDataAttributeCollection Data
        {
            get
            {
                return _data;
            }
            private set
            {
                _data = value;
            }
        } //prop new Data

        public new HTMLStyleCollection Styles
        {
            get
            {
                return _styles;
            }
            private set
            {
                _styles = value;
            }
        } //new prop Styles
        #endregion
        #region Render
        /// <summary>
        /// Cells follow the same order as table rows: base pass first, then cells appended if the
        /// collection is not null.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            if (Cells != null)
                _children.AddRange(Cells);
        }
        #endregion
    } //class HTMLTableRow



    public class HTMLTableRowCollection
        : HTMLElementCollection<HTMLTableRow>
    {
        public HTMLTableRowCollection(HTMLElement parent)
            : base(parent)
        {

        } //constructor
    } //class HTMLTableRowCollection



    public class HTMLTableCell
        : HTMLElement
    {
        public HTMLTableCell()
            : base("td")
        {

        } //constructor

        /// <summary>
        /// Internal so that only types in this assembly, such as the header cell, can choose a
        /// different tag name.
        /// </summary>
        internal HTMLTableCell(string tagname)
            : base(tagname)
        {

        } //constructor

        #region Properties
        /// <summary>
        /// Callers can read and add to the cell's children, but only this assembly can replace the
        /// collection.
        /// </summary>
        public new HTMLElementCollection Children
        {
            get
            {
                return _children;
            }
            internal set
            {
                _children = value;
            }
        } //prop Children

        public new HTMLClassCollection Class
        {
            get
            {
                return _class;
            }
            private set
            {
                _class = value;
            }
        } //prop new Class

        /// <summary>
        /// ColSpan and RowSpan are read back through getAttributeValue as int and written as given.
        /// </summary>
        public int ColSpan
        {
            get
            {
                return this.getAttributeValue<int>("colspan");
            }
            set
            {
                setAttributeValue("colspan", value);
            }
        } //prop ColSpan

        public new HTMLDataAttributeCollection Data
        {
            get
            {
                return _data;
            }
            private set
            {
                _data = value;
            }
        } //prop new Data

        public int RowSpan
        {
            get
            {
                return this.getAttributeValue<int>("rowspan");
            }
            set
            {
                setAttributeValue("rowspan", value);
            }
        } //prop RowSpan

        public new HTMLStyleCollection Styles
        {
            get
            {
                return _styles;
            }
            private set
            {
                _styles = value;
            }
        } //new prop Styles
        #endregion
    } //class HTMLTableCell


    /// <summary>
    /// Reuses every cell property and only swaps the tag from td to th.
    /// </summary>
    public class HTMLTableHeaderCell
        : HTMLTableCell
    {
        public HTMLTableHeaderCell()
            : base("th")
        {

        } //constructor
    } //class HTMLTableHeaderCell
}

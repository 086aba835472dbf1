// Stand-in for the Infragistics ASP.NET controls (see Infragistics.csproj).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.GridControls
{
    public enum CellClickAction { NotSet = 0, Cell = 1, Row = 2, Column = 3 }

    public enum SelectType { None = 0, Single = 1, Multiple = 2 }

    public enum PagerMode { Numeric = 0, NextPrevious = 1, NextPreviousFirstLast = 2, NumericFirstLast = 3 }

    public enum SortingMode { Single = 0, Multi = 1 }

    /// <summary>
    /// A data grid: binds its data source into <see cref="Rows"/> and renders a table with one
    /// column for each visible field of <see cref="Columns"/>, each cell built from the field's
    /// template.
    /// </summary>
    public class WebDataGrid : DataBoundControl, INamingContainer
    {
        private readonly Behaviors _behaviors = new Behaviors();
        private readonly GridFieldCollection _columns = new GridFieldCollection();
        private readonly GridRecordCollection _rows = new GridRecordCollection();
        private readonly GridClientEvents _clientEvents = new GridClientEvents();
        private readonly AjaxIndicator _ajaxIndicator = new AjaxIndicator();
        private readonly List<List<TemplateContainer>> _cells = new List<List<TemplateContainer>>();
        private readonly List<GridRecord> _shown = new List<GridRecord>();

        public Behaviors Behaviors { get { return _behaviors; } }

        public GridFieldCollection Columns { get { return _columns; } }

        public GridRecordCollection Rows { get { return _rows; } }

        public GridClientEvents ClientEvents { get { return _clientEvents; } }

        public AjaxIndicator AjaxIndicator { get { return _ajaxIndicator; } }

        /// <summary>
        /// Never read here: this stub writes no client script, so this flag, ClientEvents,
        /// AjaxIndicator and the client-side behaviors have no effect, unlike Infragistics, whose
        /// grid runs and raises its events in the browser.
        /// </summary>
        public bool EnableAjax { get; set; } = true;

        /// <summary>
        /// Never read in this stub: only the columns added to Columns are shown, unlike
        /// Infragistics, where true makes the grid add a column for each field of the bound data.
        /// </summary>
        public bool AutoGenerateColumns { get; set; } = true;

        /// <summary>
        /// Never read by this stub, so rows are not keyed by these fields as they are in
        /// Infragistics.
        /// </summary>
        public string DataKeyFields { get; set; }

        public string HeaderCaptionCssClass { get; set; }

        public string FooterCaptionCssClass { get; set; }

        public string ItemCssClass { get; set; }

        public string AltItemCssClass { get; set; }

        /// <summary>Drops the bound rows and the row selection.</summary>
        public void ResetToDefault()
        {
            _rows.Clear();
            if (_behaviors.Selection != null)
            {
                _behaviors.Selection.SelectedRows.Clear();
            }
        }

        /// <summary>A data source control set as DataSource is read through its default view.</summary>
        protected override DataSourceView GetData()
        {
            IDataSource dataSource = DataSource as IDataSource;
            if (dataSource != null && string.IsNullOrEmpty(DataSourceID))
            {
                return dataSource.GetView(DataMember);
            }
            return base.GetData();
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            base.PerformDataBinding(data);
            _rows.Clear();
            if (data == null)
            {
                return;
            }
            int index = 0;
            foreach (object item in data)
            {
                _rows.Add(new GridRecord(this, item, index++));
            }
            if (_behaviors.Paging != null && _behaviors.Paging.PageSize > 0)
            {
                _behaviors.Paging.PageCount = Math.Max(1, (_rows.Count + _behaviors.Paging.PageSize - 1) / _behaviors.Paging.PageSize);
            }
        }

        /// <summary>Builds the cells from the columns and rows as they stand after binding.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Controls.Clear();
            _cells.Clear();
            _shown.Clear();
            Paging paging = _behaviors.Paging;
            bool paged = paging != null && paging.Enabled && paging.PageSize > 0;
            foreach (GridRecord row in _rows)
            {
                // With paging on, only the current page's rows are shown.
                if (paged && row.Index / paging.PageSize != paging.PageIndex) continue;
                _shown.Add(row);
                List<TemplateContainer> cells = new List<TemplateContainer>();
                foreach (GridField field in _columns)
                {
                    GridRecordItem item = new GridRecordItem(row, field);
                    TemplateContainer container = new TemplateContainer(row.DataItem, item, row.Index);
                    TemplateDataField templateField = field as TemplateDataField;
                    if (templateField != null && templateField.ItemTemplate != null)
                    {
                        templateField.ItemTemplate.InstantiateIn(container);
                    }
                    Controls.Add(container);
                    container.DataBind();
                    cells.Add(container);
                }
                _cells.Add(cells);
            }
            if (_behaviors.Paging != null && _behaviors.Paging.Enabled && _behaviors.Paging.PagerTemplate != null)
            {
                Control pager = new Control();
                _behaviors.Paging.PagerTemplate.InstantiateIn(pager);
                Controls.Add(pager);
                _behaviors.Paging.PagerControl = pager;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Table; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Thead);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (GridField field in _columns)
            {
                if (field.Hidden) continue;
                string css = (HeaderCaptionCssClass + " " + field.Header.CssClass).Trim();
                if (css.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
                if (!string.IsNullOrEmpty(field.Header.Tooltip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, field.Header.Tooltip);
                if (!field.Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, field.Width.ToString());
                writer.AddAttribute("key", field.Key);
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.Write(field.Header.Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            for (int r = 0; r < _cells.Count; r++)
            {
                GridRecord row = _shown[r];
                string rowCss = r % 2 == 1 && !string.IsNullOrEmpty(AltItemCssClass) ? AltItemCssClass : ItemCssClass;
                if (_behaviors.Selection != null && _behaviors.Selection.SelectedRows.Contains(row))
                {
                    rowCss = (rowCss + " " + _behaviors.Selection.SelectedCellCssClass).Trim();
                }
                rowCss = (rowCss + " " + row.CssClass).Trim();
                if (!string.IsNullOrEmpty(rowCss)) writer.AddAttribute(HtmlTextWriterAttribute.Class, rowCss);
                if (row.Tag != null) writer.AddAttribute("tag", row.Tag);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                for (int c = 0; c < _cells[r].Count; c++)
                {
                    TemplateContainer container = _cells[r][c];
                    GridRecordItem item = (GridRecordItem)container.Item;
                    if (item.Column.Hidden) continue;
                    if (!string.IsNullOrEmpty(item.Column.CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, item.Column.CssClass);
                    if (!string.IsNullOrEmpty(item.Tooltip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, item.Tooltip);
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    container.RenderControl(writer);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            if (_behaviors.Paging != null && _behaviors.Paging.PagerControl != null)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tfoot);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                if (!string.IsNullOrEmpty(_behaviors.Paging.PagerCssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, _behaviors.Paging.PagerCssClass);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                _behaviors.Paging.PagerControl.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }
    }

    /// <summary>Names of the client-side handlers of a grid.</summary>
    public class GridClientEvents
    {
        public string KeyDown { get; set; }
        public string Click { get; set; }
        public string DoubleClick { get; set; }
        public string Initialize { get; set; }
        public string MouseOver { get; set; }
        public string MouseOut { get; set; }
        public string MouseUp { get; set; }
    }

    /// <summary>The indicator shown during a grid's AJAX call.</summary>
    public class AjaxIndicator
    {
        public DefaultableBoolean Enabled { get; set; }
    }

    /// <summary>A column caption.</summary>
    public class FieldCaption
    {
        public string Text { get; set; }
        public string Tooltip { get; set; }
        public string CssClass { get; set; }
    }

    /// <summary>A grid column caption.</summary>
    public class GridFieldCaption : FieldCaption
    {
    }

    /// <summary>A grid column.</summary>
    public class GridField
    {
        private readonly GridFieldCaption _header = new GridFieldCaption();

        public string Key { get; set; }
        public GridFieldCaption Header { get { return _header; } }
        public Unit Width { get; set; }
        public bool Hidden { get; set; }
        public Type Type { get; set; }
        public string CssClass { get; set; }
    }

    /// <summary>A grid column whose cells are built from a template.</summary>
    public class TemplateDataField : GridField
    {
        public ITemplate ItemTemplate { get; set; }
    }

    /// <summary>The columns of a grid, in display order.</summary>
    public class GridFieldCollection : IEnumerable<GridField>
    {
        private readonly List<GridField> _fields = new List<GridField>();

        public int Count { get { return _fields.Count; } }

        public GridField this[int index] { get { return _fields[index]; } }

        public GridField this[string key] { get { return FromKey(key); } }

        public void Add(GridField field) { _fields.Add(field); }

        public void Clear() { _fields.Clear(); }

        /// <summary>The column with this key, or null.</summary>
        public GridField FromKey(string key)
        {
            return _fields.Find(f => f.Key == key);
        }

        public IEnumerator<GridField> GetEnumerator() { return _fields.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A bound row: the data item it shows.</summary>
    public class GridRecord
    {
        internal GridRecord(WebDataGrid grid, object dataItem, int index)
        {
            Grid = grid;
            DataItem = dataItem;
            Index = index;
        }

        public WebDataGrid Grid { get; private set; }
        public object DataItem { get; private set; }
        public int Index { get; private set; }

        /// <summary>CSS classes of the row, after the grid's own row classes.</summary>
        public string CssClass { get; set; }

        /// <summary>A value handed to the client with the row.</summary>
        public string Tag { get; set; }
    }

    /// <summary>One cell: its row and column, and the tooltip it shows.</summary>
    public class GridRecordItem
    {
        internal GridRecordItem(GridRecord row, GridField column)
        {
            Row = row;
            Column = column;
        }

        public GridRecord Row { get; private set; }
        public GridField Column { get; private set; }
        public string Tooltip { get; set; }
    }

    /// <summary>A list of rows.</summary>
    public class GridRecordCollection : IEnumerable<GridRecord>
    {
        private readonly List<GridRecord> _rows = new List<GridRecord>();

        public int Count { get { return _rows.Count; } }
        public GridRecord this[int index] { get { return _rows[index]; } }
        public void Add(GridRecord row) { _rows.Add(row); }
        public void Clear() { _rows.Clear(); }
        public bool Contains(GridRecord row) { return _rows.Contains(row); }
        public IEnumerator<GridRecord> GetEnumerator() { return _rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The selected rows of a grid.</summary>
    public class SelectedRowCollection : GridRecordCollection
    {
    }

    /// <summary>A grid behavior, such as paging or sorting.</summary>
    public abstract class Behavior
    {
        public bool Enabled { get; set; } = true;
    }

    /// <summary>The behaviors of a grid, at most one of each kind.</summary>
    public class Behaviors : IEnumerable<Behavior>
    {
        private readonly List<Behavior> _behaviors = new List<Behavior>();

        /// <summary>Adds a behavior of this kind, unless the grid has one, and returns the grid's one.</summary>
        public T CreateBehavior<T>() where T : Behavior, new()
        {
            T behavior = Get<T>();
            if (behavior == null)
            {
                behavior = new T();
                _behaviors.Add(behavior);
            }
            return behavior;
        }

        public void Add(Behavior behavior)
        {
            if (!_behaviors.Contains(behavior))
            {
                _behaviors.RemoveAll(b => b.GetType() == behavior.GetType());
                _behaviors.Add(behavior);
            }
        }

        private T Get<T>() where T : Behavior
        {
            foreach (Behavior b in _behaviors)
            {
                if (b is T) return (T)b;
            }
            return null;
        }

        public Selection Selection { get { return Get<Selection>(); } }
        public Paging Paging { get { return Get<Paging>(); } }
        public Sorting Sorting { get { return Get<Sorting>(); } }
        public ColumnResizing ColumnResizing { get { return Get<ColumnResizing>(); } }
        public Activation Activation { get { return Get<Activation>(); } }

        public IEnumerator<Behavior> GetEnumerator() { return _behaviors.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Row and cell selection.</summary>
    public class Selection : Behavior
    {
        private readonly SelectedRowCollection _selectedRows = new SelectedRowCollection();

        public CellClickAction CellClickAction { get; set; }
        public SelectType RowSelectType { get; set; } = SelectType.Single;
        public SelectedRowCollection SelectedRows { get { return _selectedRows; } }
        public string SelectedCellCssClass { get; set; }
    }

    /// <summary>Names of the client-side handlers of paging.</summary>
    public class PagingClientEvents
    {
        public string PageIndexChanged { get; set; }
    }

    /// <summary>Paging of the grid's rows.</summary>
    public class Paging : Behavior
    {
        private readonly PagingClientEvents _clientEvents = new PagingClientEvents();

        public int PageIndex { get; set; }
        public int PageSize { get; set; } = 10;
        public PagerMode PagerMode { get; set; }
        public int QuickPages { get; set; }
        public string NextPageText { get; set; }
        public string PreviousPageText { get; set; }
        public string PagerCssClass { get; set; }
        public ITemplate PagerTemplate { get; set; }
        public PagingClientEvents PagingClientEvents { get { return _clientEvents; } }

        internal Control PagerControl { get; set; }

        /// <summary>The number of pages the grid's data source fills, at least one.</summary>
        public int PageCount { get; internal set; } = 1;
    }

    /// <summary>How one column sorts.</summary>
    public class SortingColumnSetting
    {
        public string ColumnKey { get; set; }
        public bool Sortable { get; set; } = true;
    }

    /// <summary>Column sorting.</summary>
    public class Sorting : Behavior
    {
        private readonly List<SortingColumnSetting> _columnSettings = new List<SortingColumnSetting>();
        private readonly List<string> _sortedColumns = new List<string>();

        public SortingMode SortingMode { get; set; }
        public string AscendingImageUrl { get; set; }
        public string DescendingImageUrl { get; set; }
        public string AscendingImageAltText { get; set; }
        public string DescendingImageAltText { get; set; }

        /// <summary>The sort expression, e.g. "[Name] DESC".</summary>
        public string Sort { get; set; }

        public List<SortingColumnSetting> ColumnSettings { get { return _columnSettings; } }

        /// <summary>The keys of the sorted columns.</summary>
        public List<string> SortedColumns { get { return _sortedColumns; } }
    }

    /// <summary>Names of the client-side handlers of column resizing.</summary>
    public class ColumnResizingClientEvents
    {
        public string ColumnResized { get; set; }
    }

    /// <summary>Column resizing by the user.</summary>
    public class ColumnResizing : Behavior
    {
        private readonly ColumnResizingClientEvents _clientEvents = new ColumnResizingClientEvents();

        public string ResizeIndicatorCssClass { get; set; }
        public ColumnResizingClientEvents ColumnResizingClientEvents { get { return _clientEvents; } }
    }

    /// <summary>Cell activation by click or keyboard.</summary>
    public class Activation : Behavior
    {
    }
}

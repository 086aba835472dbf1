/*
 * Web control that lays out registered child controls as a toolbar of nested tables: a left edge
 * image, a middle area of one or more rows, and an optional right edge image. AddItem wraps each
 * control in a ToolbarItem that carries its alignment, row and cell style. CreateChildControls
 * adds those controls as children in list order. Rendering walks the item list for each row and
 * alignment and fetches the child at the same index. Row 1 also carries the header, an optional
 * icon plus text. Since items and children are matched by index, every AddItem call belongs before
 * child controls are created.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.Toolbar {
  [
  ToolboxData("<{0}:Toolbar runat=server></{0}:Toolbar>")
  ]
  public class Toolbar : MeldanixWebControl, INamingContainer {
    public Toolbar() {
      _controlsList = new ArrayList();
    }

    public string BackgroundImagePath {
      get { return _backgroundImagePath; }
      set { _backgroundImagePath = value; }
    }

    /// <summary>
    /// Indexed by row number starting at 1, so index 0 is never read; RenderToolbarRows fills null
    /// entries with "100%" in place.
    /// </summary>
    public string[] CenterAlignCellWidth {
      get { return _centerAlignCellWidth; }
      set { _centerAlignCellWidth = value; }
    }

    public string DmsVirtualRoot {
      get { return _dmsVirtualRoot; }
      set { _dmsVirtualRoot = value; }
    }

    public string HeaderCssClass {
      get { return _headerCssClass; }
      set { _headerCssClass = value; }
    }

    public string HeaderIconHeight {
      get { return _headerIconHeight; }
      set { _headerIconHeight = value; }
    }

    public string HeaderIconPath {
      get { return _headerIconPath; }
      set { _headerIconPath = value; }
    }

    public string HeaderIconWidth {
      get { return _headerIconWidth; }
      set { _headerIconWidth = value; }
    }

    public string HeaderStyle {
      get { return _headerStyle; }
      set { _headerStyle = value; }
    }

    public string HeaderText {
      get { return _headerText; }
      set { _headerText = value; }
    }

    public string LeftImagePath {
      get { return _leftImagePath; }
      set { _leftImagePath = value; }
    }

    public string LeftImageWidth {
      get { return _leftImageWidth; }
      set { _leftImageWidth = value; }
    }

    public string RightImagePath {
      get { return _rightImagePath; }
      set { _rightImagePath = value; }
    }

    public string RightImageWidth {
      get { return _rightImageWidth; }
      set { _rightImageWidth = value; }
    }

    public string RowHeight {
      get { return _rowHeight; }
      set { _rowHeight = value; }
    }

    /// <summary>
    /// Only rows 1 through Rows are rendered. A value of 0 or below renders no rows, and items
    /// placed in a higher row are never drawn.
    /// </summary>
    public int Rows {
      get { return _rows; }
      set { _rows = value; }
    }

    public string Style {
      get { return _style; }
      set { _style = value; }
    }

    public string TotalHeight {
      get { return _totalHeight; }
      set { _totalHeight = value; }
    }

    public string Width {
      get { return _width; }
      set { _width = value; }
    }

    /// <summary>
    /// Each overload appends one item, and any omitted arguments keep ToolbarItem's defaults: left
    /// alignment, row 1 and no style.
    /// </summary>
    public virtual void AddItem(Control control) {
      var item = new ToolbarItem(control);
      _controlsList.Add(item);
    }

    public virtual void AddItem(Control control, Align align) {
      var item = new ToolbarItem(control, align);
      _controlsList.Add(item);
    }

    public virtual void AddItem(Control control, Align align, int row) {
      var item = new ToolbarItem(control, align, row);
      _controlsList.Add(item);
    }

    public virtual void AddItem(Control control, Align align, int row, string style) {
      var item = new ToolbarItem(control, align, row, style);
      _controlsList.Add(item);
    }

    public void EnsureControls() {
      EnsureChildControls();
    }

    /// <summary>
    /// Index is a position in Controls, and child creation is forced first so the lookup works even
    /// before PreRender. An out-of-range index returns null instead of throwing.
    /// </summary>
    public Control GetControl(int index) {
      EnsureChildControls();
      Control control = null;

      if ((index >= 0) && (index < Controls.Count)) {
        control = Controls[index];
      }

      return control;
    }

    /// <summary>
    /// Same bounds rule as GetControl, except that an out-of-range index yields an empty string.
    /// </summary>
    public string GetControlClientID(int index) {
      EnsureChildControls();
      string clientID = "";
      if ((index >= 0) && (index < Controls.Count)) {
        clientID = Controls[index].ClientID;
      }

      return clientID;
    }

    protected override void CreateChildControls() {
      // Clearing first keeps a repeated call from adding the item controls twice.
      Controls.Clear();
      base.CreateChildControls();
      AddControls();
      ChildControlsCreated = true;
    }

    protected override void OnPreRender(EventArgs e) {
      // Creates the children here if nothing has yet, so Controls holds the items before rendering
      // indexes into it.
      if (!ChildControlsCreated) {
        CreateChildControls();
      }
      base.OnPreRender(e);
    }

    /// <summary>
    /// HtmlTextWriter applies queued AddAttribute and AddStyleAttribute calls to the next
    /// RenderBeginTag, so each group of attribute calls must sit directly before the tag it belongs
    /// to.
    /// </summary>
    protected override void RenderContents(HtmlTextWriter writer) {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Style, _style);
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      // The outer layout is a single row of three cells: the left image, the toolbar rows and the
      // right image.
      RenderLeftCell(writer);
      RenderMiddleCell(writer);
      RenderRightCell(writer);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void RenderMiddleCell(HtmlTextWriter writer) {
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      // These attributes are queued after the cell has opened, so they land on the inner table
      // rather than on the cell.
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      RenderToolbarRows(writer);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void RenderToolbarRows(HtmlTextWriter writer) {
      for (int row = 1; row <= _rows; row++) {
        // With the default four-entry width array, Rows can be at most 3, since row 4 would index
        // past the end.
        if (CenterAlignCellWidth[row] == null) {
          CenterAlignCellWidth[row] = "100%";
        }

        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
        writer.RenderBeginTag(HtmlTextWriterTag.Td);
        RenderToolbarRow(writer, row);
        writer.RenderEndTag();
        writer.RenderEndTag();
      }
    }

    private void RenderToolbarRow(HtmlTextWriter writer, int row) {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      // The header cell comes before the three alignment cells, and only in the first row.
      if (row == 1) {
        RenderHeader(writer);
      }
      RenderLeftAlignCell(writer, row);
      RenderCenterAlignCell(writer, row);
      RenderRightAlignCell(writer, row);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void RenderLeftAlignCell(HtmlTextWriter writer, int row) {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddStyleAttribute("background", "url(" + _dmsVirtualRoot + _backgroundImagePath + ")");
      writer.AddStyleAttribute("background-repeat:", "repeat-x");
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      RenderControls(writer, Align.Left, row);

      writer.RenderEndTag();
    }

    private void RenderCenterAlignCell(HtmlTextWriter writer, int row) {
      // Only the center cell takes a width, read from the entry for its row; for example, row 2
      // uses CenterAlignCellWidth[2].
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _centerAlignCellWidth[row]);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddStyleAttribute("background", "url(" + _dmsVirtualRoot + _backgroundImagePath + ")");
      writer.AddStyleAttribute("background-repeat:", "repeat-x");
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      RenderControls(writer, Align.Center, row);

      writer.RenderEndTag();
    }

    private void RenderRightAlignCell(HtmlTextWriter writer, int row) {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddStyleAttribute("background", "url(" + _dmsVirtualRoot + _backgroundImagePath + ")");
      writer.AddStyleAttribute("background-repeat:", "repeat-x");
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      RenderControls(writer, Align.Right, row);

      writer.RenderEndTag();
    }

    /// <summary>
    /// Each alignment cell holds its own single-row table, with one cell per matching item in
    /// AddItem order.
    /// </summary>
    private void RenderControls(HtmlTextWriter writer, Align align, int row) {
      bool isEmpty = true;
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);

      // The loop index i serves both the item list here and Controls in RenderControl, so the two
      // must stay in the same order.
      for (int i = 0; i < _controlsList.Count; i++) {
        var item = (ToolbarItem)_controlsList[i];

        if ((item.Align == align) && (item.Row == row)) {
          string style = item.Style;
          RenderControl(writer, i, align, style);
          isEmpty = false;
        }
      }

      // An alignment with no matching items still gets one cell, holding a non-breaking space.
      if (isEmpty) {
        writer.RenderBeginTag(HtmlTextWriterTag.Td);
        writer.InnerWriter.Write("&nbsp;");
        writer.RenderEndTag();
      }

      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void RenderControl(HtmlTextWriter writer, int index, Align align, string style) {
      Control control = Controls[index];

      // This is an exact type match: only a plain Label gets nowrap, and a class derived from
      // Label does not.
      if (typeof(Label) == control.GetType()) {
        writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, "true");
      }

      if (align == Align.Center) {
        writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
      }

      // An empty style adds no style attribute, and ToolbarItem defaults Style to an empty string.
      if (style != "") {
        writer.AddAttribute(HtmlTextWriterAttribute.Style, style);
      }

      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      control.RenderControl(writer);
      writer.RenderEndTag();
    }

    private void RenderHeader(HtmlTextWriter writer) {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddStyleAttribute("background", "url(" + _dmsVirtualRoot + _backgroundImagePath + ")");
      writer.AddStyleAttribute("background-repeat:", "repeat-x");
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      // The icon cell is rendered only when HeaderIconPath is set, while the text cell is always
      // rendered, even with empty HeaderText.
      if (StringUtils.IsNotNullOrEmpty(_headerIconPath)) {
        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
        writer.RenderBeginTag(HtmlTextWriterTag.Td);
        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _headerIconWidth);
        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _headerIconHeight);
        writer.AddAttribute(HtmlTextWriterAttribute.Src, _dmsVirtualRoot + _headerIconPath);
        writer.RenderBeginTag(HtmlTextWriterTag.Img);
        writer.RenderEndTag();
        writer.RenderEndTag();
      }
      writer.AddAttribute("class", _headerCssClass);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _rowHeight);
      writer.AddAttribute("style", _headerStyle);
      writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, "true");
      // The id is "HeaderText" followed by the ClientID; for example, ClientID Toolbar1 gives
      // "HeaderTextToolbar1", so each toolbar on a page gets its own id.
      writer.AddAttribute("id", "HeaderText" + ClientID);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      // The header text is written straight to the inner writer, bypassing the HtmlTextWriter's
      // tag and attribute handling.
      writer.InnerWriter.Write(_headerText);
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void AddControls() {
      for (int i = 0; i < _controlsList.Count; i++) {
        // Children are appended in item order, which is the correspondence RenderControl,
        // GetControl and GetControlClientID rely on.
        Control control = ((ToolbarItem)_controlsList[i]).Control;
        Controls.Add(control);
      }
    }

    private void RenderLeftCell(HtmlTextWriter writer) {
      // The first width and height pair goes to the cell and the second pair to the image inside
      // it. The left cell is always rendered, even when LeftImagePath is empty.
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _leftImageWidth);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _leftImageWidth);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
      writer.AddAttribute(HtmlTextWriterAttribute.Src, _dmsVirtualRoot + _leftImagePath);
      writer.RenderBeginTag(HtmlTextWriterTag.Img);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    private void RenderRightCell(HtmlTextWriter writer) {
      // Unlike the left cell, the right cell is left out entirely when RightImagePath is null or
      // empty.
      if (!string.IsNullOrEmpty(_rightImagePath)) {
        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _rightImageWidth);
        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
        writer.RenderBeginTag(HtmlTextWriterTag.Td);
        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, _rightImageWidth);
        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, _totalHeight);
        writer.AddAttribute(HtmlTextWriterAttribute.Src, _dmsVirtualRoot + _rightImagePath);
        writer.RenderBeginTag(HtmlTextWriterTag.Img);
        writer.RenderEndTag();
        writer.RenderEndTag();
      }
    }

    /// <summary>
    /// Holds ToolbarItem objects in the order AddItem was called; it is assigned once, in the
    /// constructor.
    /// </summary>
    private readonly ArrayList _controlsList;
    private int _rows = 1;
    private string _backgroundImagePath = "";
    private string[] _centerAlignCellWidth = new[] { "100%", "100%", "100%", "100%" };
    private string _dmsVirtualRoot = "";

    private string _headerCssClass = "";
    /// <summary>
    /// Size values are CSS strings passed unchanged into style attributes, such as "0px" or "100%".
    /// </summary>
    private string _headerIconHeight = "0px";

    private string _headerIconPath = "";
    private string _headerIconWidth = "0px";
    private string _headerStyle = "";
    private string _headerText = "";
    private string _leftImagePath = "";
    private string _leftImageWidth = "0px";
    private string _rightImagePath = "";
    private string _rightImageWidth = "0px";
    private string _rowHeight = "0px";
    private string _style = "";

    private string _totalHeight = "0px";
    private string _width = "100%";
  }

  /// <summary>
  /// Pairs a control with its placement: the alignment cell, a row number starting at 1, and an
  /// optional inline style for the cell around it.
  /// </summary>
  public class ToolbarItem {
    public ToolbarItem() { }

    public ToolbarItem(Control control) {
      _control = control;
    }

    public ToolbarItem(Control control, Align align) {
      _control = control;
      _align = align;
    }

    public ToolbarItem(Control control, Align align, int row) {
      _control = control;
      _align = align;
      _row = row;
    }

    public ToolbarItem(Control control, Align align, int row, string style) {
      _control = control;
      _align = align;
      _row = row;
      _style = style;
    }

    public Control Control {
      get { return _control; }
      set { _control = value; }
    }

    public Align Align {
      get { return _align; }
      set { _align = value; }
    }

    public int Row {
      get { return _row; }
      set { _row = value; }
    }

    public string Style {
      get { return _style; }
      set { _style = value; }
    }

    private Align _align = Align.Left;
    private Control _control;
    /// <summary>
    /// Row numbering starts at 1, matching the rows RenderToolbarRows draws.
    /// </summary>
    private int _row = 1;
    private string _style = "";
  }
}

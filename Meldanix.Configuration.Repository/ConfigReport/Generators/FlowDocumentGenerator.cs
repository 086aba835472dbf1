/*
 * Builds a WPF FlowDocument report from IGenerator callbacks. Initialize must run first, because
 * it creates the document and a fresh table stack. Heading calls write the document title once for
 * the root item and numbered headings for the others. Setting calls add name/value rows to the
 * table on top of _tableStack, and GetCurrentTable creates and appends a new top-level table when
 * the stack is empty. Sections push a nested table and their end pops it, while item footers and
 * custom placeholders clear the stack so that later settings start a new table.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Meldanix.Configuration.Repository.ConfigReport.Generators
{
  public class FlowDocumentGenerator : IGenerator
  {
    #region Private Variables

    private FlowDocument _document = null;
    /// <summary>
    /// True once the title block has been written, or from the start when headers are off, in which
    /// case the root item falls through to the ordinary numbered heading.
    /// </summary>
    private bool _docHeadingWritten = false;
    private Func<long, byte[]> _fnGetImageData = null;
    private Func<byte[]> _fnHeadingImage = null;
    /// <summary>
    /// The top entry is the table that receives setting rows. The bottom entry is a table already
    /// added to the document's blocks, and each entry above it sits inside a cell of the one below.
    /// </summary>
    private Stack<Table> _tableStack = new Stack<Table>();
    private ConfigReportOptions _options = null;
    private IConfigReportItem _rootItem = null;

    #endregion

    #region Constructors

    /// <summary>
    /// Without image delegates, headings get no icons and the title gets no picture.
    /// </summary>
    public FlowDocumentGenerator() : this(null, null)
    {
    }

    public FlowDocumentGenerator(Func<long, byte[]> fnGetImageData, Func<byte[]> fnHeadingImage)
    {
      _fnGetImageData = fnGetImageData;
      _fnHeadingImage = fnHeadingImage;
    }

    #endregion

    #region Public Properties

    public FlowDocument Report => _document;

    #endregion

    #region IGenerator Members

    /// <summary>
    /// Every other IGenerator member uses _document or _options, so this must be called before
    /// them; calling it again discards the previous report.
    /// </summary>
    void IGenerator.Initialize(ConfigReportOptions options, IConfigReportItem rootItem)
    {
      _options = options;
      _rootItem = rootItem;

      _document = new FlowDocument();
      _document.ColumnGap = 0;
      // An infinite column width leaves the document as a single column spanning the page.
      _document.ColumnWidth = Double.PositiveInfinity;
      _document.FontFamily = new FontFamily("Global User Interface");

      _docHeadingWritten = !options.IncludeHeader;
      _tableStack = new Stack<Table>();
    }

    void IGenerator.ReportFinished()
    {
    }

    void IGenerator.ProcessItemHeading(ReportItemInfo itemInfo)
    {
      // Reference equality means only the exact root instance triggers the title, not an equal
      // copy.
      if (!_docHeadingWritten && ReferenceEquals(_rootItem, itemInfo.Item))
      {
        _document.Blocks.Add(CreateDocumentHeading1Paragraph(_rootItem.DisplayName, Strings.GetString("STR_CONFIGURATION_REPORT")));
        _document.Blocks.Add(CreateDocumentHeading2Paragraph(DateTime.Now.ToString()));
        if (_fnHeadingImage is object)
        {
          var picBytes = _fnHeadingImage();
          if (picBytes is object && picBytes.Length > 0)
          {
            using (var stream = new MemoryStream(picBytes))
            {
              // OnLoad decodes the whole stream before the using block disposes it, and freezing
              // makes the bitmap read-only and shareable across threads.
              var bitmap = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
              if (bitmap.CanFreeze)
                bitmap.Freeze();
              var p = new Paragraph(new InlineUIContainer(new Image()
              {
                Source = bitmap,
                HorizontalAlignment = HorizontalAlignment.Center,
                Stretch = Stretch.Uniform,
                MaxWidth = bitmap.Width,
                MaxHeight = bitmap.Height,
              }));
              p.TextAlignment = TextAlignment.Center;
              _document.Blocks.Add(p);
            }
          }
        }
        _docHeadingWritten = true;
      }
      else
      {
        if (_options.IncludeChildHeaders)
        {
          // HeadingNumber is rendered without its first level, and the icon is added only if
          // IncludeItemsIcons is set and the image resolves.
          _document.Blocks.Add(CreateHeading1Paragraph(BuildHeadingNumber(itemInfo.HeadingNumber), itemInfo.Item.ItemType, itemInfo.Item as ISmallImage, itemInfo.Item.DisplayName));
        }
      }
    }

    void IGenerator.ProcessItemFooter(ReportItemInfo itemInfo)
    {
      // Clearing the stack makes the next item's settings open a new table below its heading
      // instead of appending to this item's table.
      _tableStack.Clear();
    }

    void IGenerator.ProcessNestedItem(ReportItemInfo nestedItemInfo)
    {
      // Takes HeadingNumber up to the item's position in ParentItems. For example, parents [A, B,
      // C] with Item B (index 1) and HeadingNumber [1, 3, 2] give [1, 3], which renders as "3. ".
      // If the item is not in the list, IndexOf returns -1 and the text is just " ".
      var items = nestedItemInfo.ParentItems.ToList();

      List<long> numbers = new List<long>();
      for (int i = 0; i <= items.IndexOf(nestedItemInfo.Item); i++)
      {
        numbers.Add(nestedItemInfo.HeadingNumber.ElementAt(i));
      }
      var p = CreateNormalParagraph(Strings.GetString("STR_ITEM_IS_NESTED"), Strings.GetString("STR_SEE_PARAM_TO_VIEW_CONFIG", BuildHeadingNumber(numbers)));
      _document.Blocks.Add(p);
    }

    /// <summary>
    /// Check boxes are shown as a localized yes/no text in the value column.
    /// </summary>
    void IGenerator.ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting, ConfigReportSetting[] settingList)
    {
      var tableRowGroup = GetCurrentTable().RowGroups.First();
      var tr = new TableRow();
      tr.Cells.Add(new TableCell(CreateNormalParagraph(setting.Name)));
      tr.Cells.Add(new TableCell(CreateNormalParagraph(setting.IsChecked ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"))));
      tableRowGroup.Rows.Add(tr);
    }

    void IGenerator.ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting, ConfigReportSetting[] settingList)
    {
      var tableRowGroup = GetCurrentTable().RowGroups.First();
      var tr = new TableRow();
      tr.Cells.Add(new TableCell(CreateNormalParagraph(setting.Name)));
      tr.Cells.Add(new TableCell(CreateNormalParagraph(setting.Value)));
      tableRowGroup.Rows.Add(tr);
    }

    void IGenerator.ProcessListSetting(ConfigReportSettingList setting, ConfigReportSetting[] settingList)
    {
      var list = new List();
      foreach (var item in setting.Items)
      {
        list.ListItems.Add(new ListItem(CreateNormalParagraph(item)));
      }

      var tableRowGroup = GetCurrentTable().RowGroups.First();
      var tr = new TableRow();
      tr.Cells.Add(new TableCell(CreateNormalParagraph(setting.Name)));
      tr.Cells.Add(new TableCell(list));
      tableRowGroup.Rows.Add(tr);
    }

    /// <summary>
    /// Builds a standalone table with a bold header row group and one value row per ColumnValues
    /// entry, then nests it in the value cell of the current table. Each value row gets as many
    /// cells as its entry has values.
    /// </summary>
    void IGenerator.ProcessTableSetting(ConfigReportSettingTable setting, ConfigReportSetting[] settingList)
    {
      var dataTable = new Table();

      var trgHeader = new TableRowGroup();
      dataTable.RowGroups.Add(trgHeader);
      var trHeader = new TableRow();
      trgHeader.Rows.Add(trHeader);

      foreach (var columnName in setting.ColumnNames)
      {
        dataTable.Columns.Add(new TableColumn());

        var p = CreateNormalParagraph(columnName);
        p.FontWeight = FontWeights.Bold;

        trHeader.Cells.Add(new TableCell(p));
      }

      var trgValues = new TableRowGroup();
      dataTable.RowGroups.Add(trgValues);

      foreach (var columnData in setting.ColumnValues)
      {
        var tr = new TableRow();
        trgValues.Rows.Add(tr);
        foreach (var columnValue in columnData)
        {
          tr.Cells.Add(new TableCell(CreateNormalParagraph(columnValue)));
        }

      }

      var tableRowGroup = GetCurrentTable().RowGroups.First();
      var tr2 = new TableRow();
      tr2.Cells.Add(new TableCell(CreateNormalParagraph(setting.Name)));
      tr2.Cells.Add(new TableCell(dataTable));
      tableRowGroup.Rows.Add(tr2);
    }

    /// <summary>
    /// The row is added to the enclosing table before the push, so the section appears there and
    /// the following settings go inside innerTable until the matching end call.
    /// </summary>
    void IGenerator.ProcessSectionSettingBegin(ConfigReportSettingSection setting, ConfigReportSetting[] settingList)
    {
      var innerTable = CreateTableWithTwoColumns();

      var tableRowGroup = GetCurrentTable().RowGroups.First();
      var trSection = new TableRow();
      trSection.Cells.Add(new TableCell(CreateNormalParagraph(setting.Name)));
      trSection.Cells.Add(new TableCell(innerTable));
      tableRowGroup.Rows.Add(trSection);
      _tableStack.Push(innerTable);
    }

    void IGenerator.ProcessSectionSettingEnd(ConfigReportSettingSection setting, ConfigReportSetting[] settingList)
    {
      // Only pops when there is something to pop, so an unmatched end is ignored.
      if (_tableStack.Count > 0)
        _tableStack.Pop();
    }

    void IGenerator.ProcessCustomPlaceholder(IConfigReportItem reportItem, ConfigReportSettingCustomPlaceholder setting, ConfigReportSetting[] settingList)
    {
      if (_options.CustomPlaceholderCallback != null)
      {
        var images = _options.CustomPlaceholderCallback(reportItem, setting).ToArray();
        if (images.Length > 0)
        {
          var p = new Paragraph();
          p.TextAlignment = TextAlignment.Left;

          foreach (var image in images)
          {
            var imgCustom = new Image();
            imgCustom.Source = image;
            imgCustom.Width = image.Width;
            imgCustom.Height = image.Height;
            p.Inlines.Add(imgCustom);
          }

          // Clearing places the images after the current table and makes later settings open a new
          // table below them.
          _tableStack.Clear();
          _document.Blocks.Add(p);
        }
      }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Gives null for a null item, otherwise a 16x16 image.
    /// </summary>
    private Image CreateImageContainer(ISmallImage smallImage) => smallImage is null ? null : CreateImage(smallImage.SmallImageID, new Size(16, 16));

    /// <summary>
    /// Gives null for a null item, otherwise a 32x32 image.
    /// </summary>
    private Image CreateImageContainer(ILargeImage largeImage) => largeImage is null ? null : CreateImage(largeImage.LargeImageID, new Size(32, 32));

    private Image CreateImage(long id, Size size)
    {
      // An ID of zero, or no data delegate, means no image at all.
      if (id == 0 || _fnGetImageData is null)
      {
        return null;
      }
      var picBytes = _fnGetImageData(id);
      // Any decoding failure yields null, and callers then leave the icon out.
      try
      {
        using (var stream = new MemoryStream(picBytes))
        {
          var bitmap = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
          if (bitmap.CanFreeze)
            bitmap.Freeze();
          return new Image()
          {
            Source = bitmap,
            Width = size.Width,
            Height = size.Height,
          };
        }
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Drops the first level and joins the rest with trailing dots. For example, [1, 2, 5] gives
    /// "2.5. ", and the final space separates the number from the item type.
    /// </summary>
    private string BuildHeadingNumber(IEnumerable<long> headings)
    {
      var sbHeadings = new StringBuilder();
      foreach (var h in headings.Skip(1))
      {
        sbHeadings.AppendFormat("{0}.", h);
      }

      sbHeadings.Append(" ");
      return sbHeadings.ToString();
    }

    private Paragraph CreateDocumentHeading1Paragraph(params string[] headings)
    {
      var p = new Paragraph();
      p.FontWeight = FontWeights.Bold;
      p.FontSize = 22;
      p.TextAlignment = TextAlignment.Center;

      foreach (var h in headings)
      {
        p.Inlines.Add(new Run(h));
        // A line break goes between entries, with none after the last one.
        if (headings.Last() != h)
          p.Inlines.Add(new LineBreak());
      }

      return p;
    }

    private Paragraph CreateDocumentHeading2Paragraph(string heading)
    {
      // Used for the timestamp line under the title, at a smaller size than the 22-point title.
      return new Paragraph()
      {
        FontWeight = FontWeights.Bold,
        FontSize = 18,
        TextAlignment = TextAlignment.Center,
        Inlines = { heading },
      };
    }

    private Paragraph CreateHeading1Paragraph(params string[] headings)
    {
      var p = new Paragraph();
      p.FontWeight = FontWeights.Bold;

      foreach (var h in headings)
      {
        p.Inlines.Add(new Run(h));

        if (headings.Last() != h)
          p.Inlines.Add(new LineBreak());
      }

      return p;
    }

    private Paragraph CreateHeading1Paragraph(string headingNumber, string itemType, ISmallImage smallImage, string heading)
    {
      var p = new Paragraph();
      p.FontWeight = FontWeights.Bold;
      p.Inlines.Add(headingNumber);
      p.Inlines.Add(itemType + ": ");

      if (_options.IncludeItemsIcons && smallImage != null)
      {
        // Heading icons are drawn at 20x20, with a 5-unit right margin before the name.
        var d = CreateImage(smallImage.SmallImageID, new Size(20, 20));
        if (d is object)
        {
          d.Margin = new Thickness(0, 0, 5, 0);
          p.Inlines.Add(d);
        }
      }

      p.Inlines.Add(heading);

      return p;
    }

    /// <summary>
    /// Each string becomes its own line within a single left-aligned paragraph.
    /// </summary>
    private Paragraph CreateNormalParagraph(params string[] text)
    {
      var p = new Paragraph();
      p.TextAlignment = TextAlignment.Left;

      foreach (var t in text)
      {
        p.Inlines.Add(new Run(t));
        if (text.Last() != t)
          p.Inlines.Add(new LineBreak());
      }

      return p;
    }

    #endregion

    #region Setting Output Contexts

    /// <summary>
    /// Lazily opens a top-level table the first time a setting arrives with an empty stack, and
    /// reuses that table until the stack is cleared.
    /// </summary>
    private Table GetCurrentTable()
    {
      if (_tableStack.Count > 0)
      {
        return _tableStack.Peek();
      }

      var table = CreateTableWithTwoColumns();
      _document.Blocks.Add(table);
      _tableStack.Push(table);
      return table;
    }

    /// <summary>
    /// The 200-unit first column holds setting names and the second takes the remaining width. The
    /// single empty row group is what the RowGroups.First() calls in the setting handlers rely on.
    /// </summary>
    private Table CreateTableWithTwoColumns()
    {
      var table = new Table()
      {
        Columns =
        {
          new TableColumn { Width = new GridLength(200) },
          new TableColumn()
        },
      };

      var oTableRows = new TableRowGroup();
      table.RowGroups.Add(oTableRows);

      return table;
    }

    #endregion
  }
}

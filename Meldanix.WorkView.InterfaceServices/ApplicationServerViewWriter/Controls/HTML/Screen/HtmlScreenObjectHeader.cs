/*
 * Builds the object header as a div around a two-row, four-column table filled from configured or
 * default header cell definitions. PreRender checks Settings and Header, creates the empty grid
 * and hands it to processHeaderConfiguration. That method places each cell by its one-based row
 * and column, applies spans by removing covered cells, and fills cells with macro-resolved text.
 * RenderTo writes the element tree to a string, and GetGradientStyleSheet separately builds the
 * background CSS rule.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Web.UI;
  using Meldanix.Common.Core;
  using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
  using Meldanix.WorkView.Internal;
  using Meldanix.WorkView.Providers;

  internal class HtmlScreenObjectHeader : HTMLElement {
    public HtmlScreenObjectHeader(IObjectHeaderFooter header) : base("div") {
      Header = header;
    }

    private IWorkViewScreenSettings _settings;

    public IWorkViewScreenSettings Settings {
      protected get { return _settings; }

      set {
        if (_settings != value) {
          _settings = value;
        }
      }
    }

    public IObjectHeaderFooter Header { get; private set; }

    /// <summary>
    /// Writes the element into an HTML string returned through renderedcontrol, with timing logged
    /// only when Settings is an HtmlScreenControlSettings.
    /// </summary>
    public void RenderTo(ref object renderedcontrol) {
      DateTime start = DateTime.Now;
      (Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(1,
        () => string.Format("Rendering Object Header {0} ({1})",
          Header.Name, Header.ID));

      using (var sw = new StringWriter()) {
        using (var htw = new HtmlTextWriter(sw, Settings.Debugging ? "    " : string.Empty)) {
          // Outside debugging, an empty newline and zero indent keep the markup on one line; in
          // debugging the four-space indent string lays it out readably.
          if (!Settings.Debugging) {
            htw.NewLine = string.Empty;
            htw.Indent = 0;
          }

          Render(htw);
          renderedcontrol = sw.ToString();
        }
      }

      (Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(1,
        () => string.Format("Rendering finished for Object Header {0} ({1}) in {2}ms.",
          Header.Name, Header.ID, (DateTime.Now - start).TotalMilliseconds));
    }

    /// <summary>
    /// Processes the object's header configuration and applies any properties which need to be applied to the HTML table.
    /// </summary>
    private void processHeaderConfiguration(HTMLTable table) {
      // Cells hidden by a span are collected here with their zero-based row and removed only after
      // the loop, because removing them earlier would shift the Cells positions that later
      // ElementAt lookups rely on.
      var columnsToRemove = new Dictionary<HTMLTableCell, int>();
      ICoreObjectList<IObjectHeaderFooterCell> cells;
      // Header ID 0 selects the default cells for the class and screen; a header whose own cell
      // list is empty falls back to the same defaults.
      if (Header.ID == 0) {
        cells = ServiceProvider.GetRequiredService<IObjectHeaderFooterCellProvider>()
          .GetDefaultHeaderCells(_settings.Session.DataSourceName, _settings.wvClass, _settings.Screen);
      } else {
        cells = ServiceProvider.GetRequiredService<IObjectHeaderFooterCellProvider>()
          .GetObjectHeaderFooterCells(_settings.Session.DataSourceName, Header.ID);
        if (cells.Count == 0) {
          cells = ServiceProvider.GetRequiredService<IObjectHeaderFooterCellProvider>()
            .GetDefaultHeaderCells(_settings.Session.DataSourceName, _settings.wvClass, _settings.Screen);
        }
      }

      foreach (IObjectHeaderFooterCell c in cells.OrderBy(r => r.RowIndex).ThenBy(c => c.ColumnIndex)) {
        // RowIndex and ColumnIndex are one-based, so they are shifted down by one; values outside
        // the 2x4 grid make ElementAt throw.
        HTMLTableCell htmlTableCell =
          table
          .Rows
          .ElementAt(Convert.ToInt32(c.RowIndex - 1))
          .Cells
          .ElementAt(Convert.ToInt32(c.ColumnIndex - 1));

        if (c.RowSpan > 1) {
          htmlTableCell.RowSpan = Convert.ToInt32(c.RowSpan);
          if (c.ColumnSpan > 1) {
            for (int i = Convert.ToInt32(c.RowIndex - 1); i < Convert.ToInt32((c.RowIndex - 1) + c.RowSpan); i++) {
              // In the anchor row j starts at the anchor column, which keeps the anchor cell; in
              // later rows it starts one lower so the whole span is removed. Row 1, column 1,
              // rowspan 2, colspan 2 removes cell 1 of row 0 and cells 1 and 0 of row 1.
              for (int j = Convert.ToInt32((c.RowIndex - 1) == i ? (c.ColumnIndex - 1) : (c.ColumnIndex) - 2), k = Convert.ToInt32((c.ColumnIndex + c.ColumnSpan) - 2); k > j; k--) {
                HTMLTableCell skipCell = table.Rows.ElementAt(i).Cells.ElementAt(k);
                // Two spans covering the same cell would add the same key twice, and
                // Dictionary.Add then throws.
                columnsToRemove.Add(skipCell, i);
              }
            }
            htmlTableCell.ColSpan = Convert.ToInt32(c.ColumnSpan);
            htmlTableCell.Styles.Add("width", (c.ColumnSpan * 25) + "%");
          } else {
            // columns 1 - 4, adding width of 25% multiplied by columnspan.
            // Skip cells we are spanning across.
            for (int i = Convert.ToInt32(c.RowIndex); i < Convert.ToInt32((c.RowIndex - 1) + c.RowSpan); i++) {
              // Starts at RowIndex, which is the row below the anchor; for row 1, column 2,
              // rowspan 2 it removes cell 1 of row 1.
              HTMLTableCell skipCell = table.Rows.ElementAt(i).Cells.ElementAt(Convert.ToInt32(c.ColumnIndex - 1));
              columnsToRemove.Add(skipCell, i);
            }

            htmlTableCell.Styles.Add("width", (c.ColumnSpan * 25) + "%");
          }
        } else if (c.ColumnSpan > 1) {
          int i = Convert.ToInt32(c.RowIndex - 1);
          // Removes from the right back to just after the anchor; row 1, column 2, colspan 3
          // removes cells 3 and 2 of row 0, and the anchor gets a width of 75%.
          for (int j = Convert.ToInt32((c.ColumnIndex + c.ColumnSpan) - 2); j > Convert.ToInt32(c.ColumnIndex - 1); j--) {
            HTMLTableCell skipCell = table.Rows.ElementAt(i).Cells.ElementAt(j);
            columnsToRemove.Add(skipCell, i);
          }

          htmlTableCell.ColSpan = Convert.ToInt32(c.ColumnSpan.ToString());
          htmlTableCell.Styles.Add("width", (c.ColumnSpan * 25) + "%");
        } else {
          // columns 1 - 4, adding width of 25% multiplied by columnspan
          htmlTableCell.Styles.Add("width", "25%");
        }

        if (c.ColumnSpan == 4) {
          htmlTableCell.Styles.Add("text-align", "left");
        }

        // The raw localized content is kept HTML-encoded in a data attribute, while the visible
        // div gets the resolved text.
        htmlTableCell.Data.Add("macro", System.Web.HttpUtility.HtmlEncode(c.ContentLocalized));

        HTMLElement cellDiv = new HTMLElement("div");
        htmlTableCell.Children.Add(cellDiv);
        IMacroStringManager msm =
          ServiceProvider
          .GetRequiredService<IMacroStringManagerFactory>()
          .CreateMacroStringManager(_settings.wvObject);
        msm.ForceMaskingToBeApplied = true;
        cellDiv.InnerText = msm.ResolveMacros(c.ContentLocalized);
      }

      // remove cell columns that our 'spanning' cells are covering up
      foreach (KeyValuePair<HTMLTableCell, int> kvp in columnsToRemove) {
        table.Rows.ElementAt(kvp.Value).Cells.Remove(kvp.Key);
      }
    }

    /// <summary>
    /// Gets the gradient style sheet. Background-color is set here.
    /// </summary>
    public static HTMLStyle GetGradientStyleSheet(IObjectHeaderFooter header) {
      HTMLStyle s = new HTMLStyle { ID = "objectheaderstyle" };
      System.Text.StringBuilder strEvalScript = new System.Text.StringBuilder();
      if (!header.Color.Equals("")) {
        strEvalScript.AppendFormat("div#screenobjectheader {{ background: {0}; }}", header.Color);
      }
      s.InnerText = strEvalScript.ToString();

      return s;
    }

    public override void PreRender() {
      Types.Guard.VerifyArgumentNotNull(Settings, "Settings");
      Types.Guard.VerifyArgumentNotNull(Header, "Header");
      base.PreRender();
      ID = "screenobjectheader";
      _data.Add("role", "objectheader");

      HTMLTable table = new HTMLTable();
      table.Class.Add("ui-corner-tr");
      if (Meldanix.StringUtils.IsNotNullOrEmpty(Header.Color))
        table.Styles.Add(@"background-color", Header.Color);

      for (int i = 0; i < 2; i++) {
        HTMLTableRow row = new HTMLTableRow();
        for (int j = 0; j < 4; j++) {
          row.Cells.Add(new HTMLTableCell());
        }

        table.Rows.Add(row);
      }

      _children.Add(table);
      // The table must already hold its 2x4 cells because processHeaderConfiguration looks them up
      // by position.
      processHeaderConfiguration(table);
    }
  }
}

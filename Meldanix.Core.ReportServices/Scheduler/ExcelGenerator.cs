/*
 * Writes report data rows into an Excel workbook through the Open XML SDK, one worksheet per
 * ExcelSheetInfo. It can also check beforehand which sheets would exceed Excel's row or column
 * limits. CheckSpreadsheet only counts and reports. CreateSpreadsheet first declares every sheet
 * in the workbook part, then streams each worksheet's column widths, optional header row and data
 * rows with an OpenXmlWriter. WriteCell makes each value a numeric or inline-string cell whose
 * reference comes from IndexToColumnReference. Progress goes out as
 * RSDataProviderResultRowTaskProgressInfo, and a cancel callback is polled before each sheet and
 * each row.
 */
using Meldanix.Common.Core.ReportServices;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Enumerations = Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DF = DocumentFormat.OpenXml;
using DFS = DocumentFormat.OpenXml.Spreadsheet;

namespace Meldanix.Core.ReportServices.Scheduler
{
    public static class ExcelGenerator
    {
        /// <summary>
        /// Describes one worksheet to write. ID is used both as the Sheet's relationship Id and as
        /// the id of its WorksheetPart, so it must be unique within a workbook.
        /// </summary>
        public class ExcelSheetInfo
        {
            public ExcelSheetInfo(string id)
            {
                ID = id;
            }
            public string ID { get; private set; }
            public string Name { get; set; }
            public bool IncludeColumnHeaders { get; set; }

            /// <summary>
            /// Zero or less means no limit, and a positive value caps the data rows written.
            /// CreateSpreadsheet increments it when a header row is written, so the call changes
            /// this object.
            /// </summary>
            public long RowLimit { get; set; }

            /// <summary>
            /// Enumerated by CheckSpreadsheet unless it is an IDataProviderResults, whose Count is
            /// used instead, and enumerated again by CreateSpreadsheet, so it must be
            /// re-enumerable.
            /// </summary>
            public IEnumerable<IRDDataRow> Data { get; set; }

            /// <summary>
            /// When set, Columns takes precedence over ColumnCollection for widths, headers and
            /// cell order; ColumnCollection is read only when Columns is null.
            /// </summary>
            public IEnumerable<RSDataProviderColumn> Columns { get; set; }
            public IRDColumnCollection ColumnCollection { get; set; }

            /// <summary>
            /// Receives the time spent streaming this sheet's data rows; it is not called if the
            /// export is cancelled during the sheet.
            /// </summary>
            public Action<TimeSpan> LogExecutionAction { get; set; }
        }

        /// <summary>
        /// Excel's per-worksheet limits: 1,048,576 rows and 16,384 columns, the last column being
        /// XFD.
        /// </summary>
        public const int MAX_ROW_COUNT = 1048576;
        public const int MAX_COLUMN_COUNT = 16384;

        /// <summary>
        /// Adds one ExportTruncation for each limit a sheet exceeds, so a sheet yields zero, one or
        /// two entries; nothing is written or changed.
        /// </summary>
        public static List<ExportTruncation> CheckSpreadsheet(IEnumerable<ExcelSheetInfo> excelSheetInfos)
        {
            List<ExportTruncation> exportTruncations = new List<ExportTruncation>();

            foreach (ExcelSheetInfo excelSheetInfo in excelSheetInfos)
            {
                // Columns is counted first, then ColumnCollection, and a sheet with neither counts
                // as zero columns.
                var columns = excelSheetInfo.Columns?.LongCount() ?? excelSheetInfo.ColumnCollection?.LongCount() ?? 0;
                if (columns > MAX_COLUMN_COUNT)
                {
                    exportTruncations.Add(new ExportTruncation(excelSheetInfo.Name, columns, MAX_COLUMN_COUNT, false));
                }
                // IDataProviderResults supplies its Count without enumerating; any other sequence
                // is fully enumerated to count it.
                var rows = (excelSheetInfo.Data as IDataProviderResults)?.Count ?? excelSheetInfo.Data.LongCount();
                // The header occupies a worksheet row, so it counts against the limit: 1,048,576
                // data rows plus a header gives 1,048,577 and is reported.
                if (excelSheetInfo.IncludeColumnHeaders)
                {
                    rows += 1;
                }

                if (rows > MAX_ROW_COUNT)
                {
                    exportTruncations.Add(new ExportTruncation(excelSheetInfo.Name, rows, MAX_ROW_COUNT, true));
                }
            }
            return exportTruncations;
        }

        /// <summary>
        /// Both public overloads create a Workbook-type document over the target and pass it to the
        /// private overload, which returns that document, or null if cancelRequested returned true.
        /// </summary>
        public static DF.Packaging.SpreadsheetDocument CreateSpreadsheet(System.IO.Stream outputStream, IEnumerable<ExcelSheetInfo> excelSheetInfos, IProgress<Common.Core.Scheduler.ExecuteTaskProgressInfo> progress, Func<bool> cancelRequested)
        {
            return CreateSpreadsheet(DF.Packaging.SpreadsheetDocument.Create(outputStream, DF.SpreadsheetDocumentType.Workbook), excelSheetInfos, progress, cancelRequested);
        }

        public static DF.Packaging.SpreadsheetDocument CreateSpreadsheet(string filePath, IEnumerable<ExcelSheetInfo> excelSheetInfos, IProgress<Common.Core.Scheduler.ExecuteTaskProgressInfo> progress, Func<bool> cancelRequested)
        {
            return CreateSpreadsheet(DF.Packaging.SpreadsheetDocument.Create(filePath, DF.SpreadsheetDocumentType.Workbook), excelSheetInfos, progress, cancelRequested);
        }

        private static DF.Packaging.SpreadsheetDocument CreateSpreadsheet(DF.Packaging.SpreadsheetDocument document, IEnumerable<ExcelSheetInfo> excelSheetInfos, IProgress<Common.Core.Scheduler.ExecuteTaskProgressInfo> progress, Func<bool> cancelRequested)
        {
            DF.Packaging.WorkbookPart workbookPart = document.AddWorkbookPart();
            DFS.Workbook workbook = new DFS.Workbook();
            DFS.Sheets sheets = new DFS.Sheets();

            // First pass: declare every sheet in the workbook, numbering SheetId from 1.
            // excelSheetInfos is enumerated again below, so it must yield the same sheets in the
            // same order both times.
            uint sheetId = 1;
            foreach (ExcelSheetInfo excelSheetInfo in excelSheetInfos)
            {
                // Each sheet must have a unique sheet ID and unique relationship ID.
                DFS.Sheet sheet = new DFS.Sheet
                {
                    Name = excelSheetInfo.Name,
                    SheetId = sheetId++,
                    Id = excelSheetInfo.ID
                };
                sheets.Append(sheet);
            }
            workbook.Append(sheets);

            workbookPart.Workbook = workbook;

            // Second pass: each WorksheetPart is added under excelSheetInfo.ID, the same id given
            // to its Sheet entry, which links the declared sheet to its content.
            foreach (ExcelSheetInfo excelSheetInfo in excelSheetInfos)
            {
                // Cancellation returns null at once; any sheets not yet reached stay declared in
                // the workbook but get no worksheet part.
                if (cancelRequested())
                {
                    return null;
                }

                if (progress != null)
                {
                    progress.Report(new RSDataProviderResultRowTaskProgressInfo(excelSheetInfo.Name, 0));
                }

                DF.Packaging.WorksheetPart worksheetPart = workbookPart.AddNewPart<DF.Packaging.WorksheetPart>(excelSheetInfo.ID);

                // The writer streams XML instead of building a tree, so elements must be opened
                // and closed in schema order: Columns before SheetData, and each Row closed before
                // the next.
                using (DF.OpenXmlWriter writer = DF.OpenXmlWriter.Create(worksheetPart))
                {
                    writer.WriteStartElement(new DFS.Worksheet());

                    long rowIndex = 0;

                    int colIndex = 0;
                    // Widths are written only when Columns is set, so ColumnCollection-based
                    // sheets keep default widths. colIndex counts from 1 here because Column Min
                    // and Max are 1-based, and a provider width of 1500 becomes 15.
                    if (excelSheetInfo.Columns != null)
                    {
                        writer.WriteStartElement(new DFS.Columns());

                        // Each Column element spans only its own index, so the widths do not
                        // overlap.
                        // Capped at MAX_COLUMN_COUNT to match the cells written below, so widths
                        // and cells cover the same columns.
                        foreach (var dataProviderColumn in excelSheetInfo.Columns.Take(MAX_COLUMN_COUNT))
                        {
                            colIndex++;
                            writer.WriteElement(new DFS.Column
                            {
                                CustomWidth = true,
                                Max = Convert.ToUInt32(colIndex),
                                Min = Convert.ToUInt32(colIndex),
                                Width = dataProviderColumn.Width / 100.0
                            });
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement(new DFS.SheetData());

                    // Header text is each Columns entry's ColumnAlias, or each ColumnCollection
                    // entry's DisplayName when Columns is null. Unlike data cells, header cells
                    // carry no CellReference.
                    if (excelSheetInfo.IncludeColumnHeaders)
                    {
                        writer.WriteStartElement(new DFS.Row());

                        var columnHeaders = excelSheetInfo.Columns == null
                            ? excelSheetInfo.ColumnCollection.Select(dpColumn => dpColumn.DisplayName)
                            : excelSheetInfo.Columns.Select(dpColumn => dpColumn.ColumnAlias);

                        foreach (string columnHeader in columnHeaders.Take(MAX_COLUMN_COUNT))
                        {
                            writer.WriteStartElement(new DFS.Cell { DataType = DFS.CellValues.InlineString });
                            writer.WriteElement(new DFS.InlineString(new DFS.Text(StringUtils.SanitizeCsvString(columnHeader, '\'', true))));
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement(); // Row
                        rowIndex++;
                        // rowIndex now counts the header, and the limit check below compares
                        // rowIndex, so raising RowLimit by one keeps the cap on data rows. For
                        // example, RowLimit 10 becomes 11, and the loop stops when rowIndex
                        // reaches 11, which is after 10 data rows.
                        if (excelSheetInfo.RowLimit > 0)
                        {
                            excelSheetInfo.RowLimit++; // Not sure why but when I do not add 1 additional row here the row numbers in the worksheet are off.
                        }
                    }

                    // Timing starts after the header, so LogExecutionAction measures only
                    // enumerating and writing the data rows.
                    var stopwatch = Stopwatch.StartNew();

                    var reportDataTypeCodeService = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();

                    foreach (IRDDataRow dataRow in excelSheetInfo.Data)
                    {
                        if (cancelRequested())
                        {
                            return null;
                        }

                        if (progress != null)
                        {
                            // Reported before each row, with the number of worksheet rows already
                            // written, header included.
                            progress.Report(new RSDataProviderResultRowTaskProgressInfo(excelSheetInfo.Name, rowIndex));
                        }

                        writer.WriteStartElement(new DFS.Row());
                        colIndex = 0;
                        if (excelSheetInfo.Columns == null)
                        {
                            foreach (IRDColumn columnInfo in excelSheetInfo.ColumnCollection.Take(MAX_COLUMN_COUNT))
                            {
                                WriteCell(writer, dataRow, columnInfo, rowIndex, colIndex++, reportDataTypeCodeService);
                            }
                        }
                        else
                        {
                            foreach (RSDataProviderColumn dataProviderColumn in excelSheetInfo.Columns.Take(MAX_COLUMN_COUNT))
                            {
                                // Each configured column is looked up in the row by ColumnID. A
                                // missing one stops the export with a localized configuration
                                // error naming the alias and the sheet, instead of leaving a gap
                                // in the row.
                                var column = dataRow.Columns[dataProviderColumn.ColumnID];
                                if (column == null)
                                {
                                    throw new ServiceErrors.DataProviderConfigurationError(
                                        Strings.GetString("STR_RS_COLUMN_NOT_FOUND",
                                        dataProviderColumn.ColumnAlias, excelSheetInfo.Name));
                                }
                                WriteCell(writer, dataRow, column, rowIndex, colIndex++, reportDataTypeCodeService);
                            }
                        }
                        writer.WriteEndElement(); // Row
                        rowIndex++;

                        // rowIndex includes the header row, as in CheckSpreadsheet, so with a
                        // header at most 1,048,575 data rows are written.
                        if (rowIndex >= MAX_ROW_COUNT)
                        {
                            //the maximum rows in a spreadsheet
                            break;
                        }
                        // Checked after the row is written, so the limit is met exactly; a
                        // RowLimit of zero or less never stops the loop.
                        if (rowIndex >= excelSheetInfo.RowLimit && excelSheetInfo.RowLimit > 0)
                        {
                            //if there is a rowlimit and we're there - break
                            break;
                        }
                    }

                    var executionTime = stopwatch.Elapsed;
                    excelSheetInfo.LogExecutionAction?.Invoke(executionTime);

                    writer.WriteEndElement(); // SheetData
                    writer.WriteEndElement(); // Worksheet
                }
            }

            return document;
        }

        /// <summary>
        /// The value is turned into text using the input data type mapped from the column's report
        /// data type, then sanitized. The cell reference is the column letters plus the 1-based
        /// row, so colIndex 0 with rowIndex 1 gives A2.
        /// </summary>
        private static void WriteCell(DF.OpenXmlWriter writer, IRDDataRow row, IRDColumn column, long rowIndex, int colIndex, IReportDataTypeCodeService reportDataTypeCodeService)
        {
            var valueAltered = false;
            var text = StringUtils.SanitizeCsvString(Utilities.ConvertValueToString(reportDataTypeCodeService.GetInputDataTypeCode(column.ReportDataTypeCode), row[column]), ref valueAltered, '\'', true);
            // Only text the sanitizer left unchanged can become a numeric cell. Altered text, and
            // any type other than Number, Double or Currency, is written as an inline string.
            if (!valueAltered)
            {
                switch (column.ReportDataTypeCode)
                {
                    case Enumerations.ReportDataTypeCode.Number:
                    case Enumerations.ReportDataTypeCode.Double:
                    case Enumerations.ReportDataTypeCode.Currency:
                        writer.WriteStartElement(new DFS.Cell { CellReference = IndexToColumnReference(colIndex) + (rowIndex + 1).ToString(), DataType = DFS.CellValues.Number });
                        writer.WriteElement(new DFS.CellValue(text));
                        writer.WriteEndElement();
                        return;
                }
            }
            writer.WriteStartElement(new DFS.Cell { CellReference = IndexToColumnReference(colIndex) + (rowIndex + 1).ToString(), DataType = DFS.CellValues.InlineString });
            writer.WriteElement(new DFS.InlineString(new DFS.Text(text)));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Converts a 0-based column index to letters in bijective base 26: 0 gives A, 25 gives Z
        /// and 26 gives AA. For 26, the first pass prepends A and leaves 1; the post-decrement
        /// check passes and sets it to 0, and the second pass prepends another A. 16383 gives XFD.
        /// </summary>
        private static string IndexToColumnReference(Int64 colIndex)
        {
            var reference = String.Empty;

            do
            {
                reference = ((char)(((char)('A') + (colIndex % 26)))).ToString() + reference;
                colIndex /= 26;
            } while (colIndex-- >= 1);

            return reference;
        }
    }
    /// <summary>Task progress information that will be sent in updated status events (ProgressChange) for executing an RS Task .</summary>
    public class RSDataProviderResultRowTaskProgressInfo : Common.Core.Scheduler.ExecuteTaskProgressInfo
    {
        /// <summary>Constructor for the Task Progress Info object</summary>
        /// <param name="dataProviderName">The name of the data provider</param>
        /// <param name="processedCount">The number of rows processed thus far</param>
        public RSDataProviderResultRowTaskProgressInfo(string dataProviderName, long processedCount) : base()
        {
            // ProgressText shows the name followed by the count in parentheses, so a sheet named
            // Sales at 250 rows reads Sales (250).
            _dataProviderName = dataProviderName;
            _processedCount = processedCount;
        }

        private readonly string _dataProviderName;
        private readonly long _processedCount;

        /// <summary>
        /// The string that will be used when reporting progress.
        /// </summary>
        public override string ProgressText => $"{_dataProviderName} ({_processedCount})";
    }

    /// <summary>Task progress information that will be sent in updated status events (ProgressChange) for executing an RS Task .</summary>
    public class RSDataProviderGenericTaskProgressInfo : Common.Core.Scheduler.ExecuteTaskProgressInfo
    {
        /// <summary>Constructor for the Task Progress Info object</summary>
        /// <param name="text">The message to display during the progress update</param>
        public RSDataProviderGenericTaskProgressInfo(string text) : base()
        {
            // The text is shown unchanged as the progress message.
            _text = text;
        }

        private readonly string _text;

        /// <summary>
        /// The string that will be used when reporting progress.
        /// </summary>
        public override string ProgressText => _text;
    }
}

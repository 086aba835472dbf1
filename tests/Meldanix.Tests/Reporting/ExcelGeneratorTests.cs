/*
 * Writes a sheet with two columns and no rows to a memory stream, reopens it with the Open XML
 * SDK, and checks each column element's Min and Max.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.Scheduler;
using Meldanix.ReportingDashboards.Shared.Data;
using Xunit;

namespace Meldanix.Tests.Reporting
{
    // The scheduler's spreadsheet export of a data provider's rows.
    public class ExcelGeneratorTests
    {
        [Fact]
        public void EachColumnWidthCoversOnlyItsOwnColumn()
        {
            var sheet = new ExcelGenerator.ExcelSheetInfo("rId1")
            {
                Name = "Sheet",
                Data = new IRDDataRow[0],
                Columns = new[]
                {
                    new RSDataProviderColumn { ColumnID = "a", ColumnAlias = "A", Width = 1000 },
                    new RSDataProviderColumn { ColumnID = "b", ColumnAlias = "B", Width = 2000 }
                }
            };
            var stream = new MemoryStream();
            // The returned object is disposed at once, before the stream is reopened for reading;
            // the callback always returns false.
            ExcelGenerator.CreateSpreadsheet(stream, new[] { sheet }, null, () => false).Dispose();

            using (var document = SpreadsheetDocument.Open(stream, false))
            {
                var columns = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Column>().ToList();
                // Column indices start at 1: A must span 1..1 and B 2..2. If the first element had
                // range 1..2, it would overlap B's width.
                Assert.Equal(new uint[] { 1, 2 }, columns.Select(c => c.Min.Value));
                Assert.Equal(new uint[] { 1, 2 }, columns.Select(c => c.Max.Value));
            }
        }
    }
}

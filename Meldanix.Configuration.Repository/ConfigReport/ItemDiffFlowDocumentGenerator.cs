/*
 * Builds a WPF FlowDocument that compares two configuration repository items described by a
 * DiffPair. When both sides exist, it collects each item's top-level report settings through a
 * private collecting generator, aligns the two lists by setting type and name, and writes a
 * three-column table. The first column marks the side ("<" for left, ">" for right), and the row
 * background shows whether the row is changed, added or deleted. When only one side exists, it
 * runs the regular FlowDocumentGenerator for that item and places its blocks under a bold heading.
 * The _document field is assigned only on the two-sided path, before AddHeading writes into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using Meldanix.Common.Core.Repository.ConfigReport;
using FlowDocumentGenerator = Meldanix.Configuration.Repository.ConfigReport.Generators.FlowDocumentGenerator;
using DiffPair = Meldanix.Configuration.Repository.Diff.DiffPair;
using IConfigReportItem = Meldanix.Configuration.Repository.Interfaces.IConfigReportItem;
using System.Threading;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    #region Report 10340 snippet

    /// <summary>
    /// Generator that populates a FlowDocument based on the diff results requested.
    /// </summary>
    public class ItemDiffFlowDocumentGenerator
    {
        /// <summary>
        /// Picks the indicator glyph and row background in AddIndicatorCellToRow; None leaves the
        /// background unset and the indicator cell empty.
        /// </summary>
        private enum DiffType
        {
            None,
            ChangedLeft,
            ChangedRight,
            Added,
            Deleted
        }

        #region fields
        /// <summary>
        /// Full paths to the compared items; each stays null when that side of the pair is absent,
        /// which GenerateForLeftOrRightItemOnlyAsync relies on to choose the side that exists.
        /// </summary>
        private RepositoryPath _leftPath;
        private RepositoryPath _rightPath;
        private DiffPair _diffPair;
        /// <summary>
        /// Caller-supplied brushes; the changed brush serves both ChangedLeft and ChangedRight
        /// rows, and the added and deleted brushes also tint individual entries inside list diffs.
        /// </summary>
        private Brush _changedBackgroundBrush;
        private Brush _addedBackgroundBrush;
        private Brush _deletedBackgroundBrush;

        /// <summary>
        /// Created in GenerateForLeftAndRightItemAsync and then filled by AddHeading, so it must be
        /// assigned before AddHeading runs; each two-sided generation replaces it with a new
        /// document.
        /// </summary>
        private FlowDocument _document;
        #endregion fields

        #region params

        /// <summary>
        /// Constructs an instance of the generator.
        /// </summary>
        /// <param name="baseLeftPath">The base path for the item to compare against.</param>
        /// <param name="baseRightPath">The base path for the item to compare with.</param>
        /// <param name="changedBackgroundBrush">Brush to use as the row background for Changed items.</param>
        /// <param name="addedBackgroundBrush">Brush to use as the row background for Added items.</param>
        /// <param name="deletedBackgroundBrush">Brush to use as the row background for Deleted items.</param>
        public ItemDiffFlowDocumentGenerator(
            RepositoryPath baseLeftPath,
            RepositoryPath baseRightPath,
            DiffPair diffPair,
            Brush changedBackgroundBrush,
            Brush addedBackgroundBrush,
            Brush deletedBackgroundBrush)
        {
            _diffPair = diffPair;
            _changedBackgroundBrush = changedBackgroundBrush;
            _addedBackgroundBrush = addedBackgroundBrush;
            _deletedBackgroundBrush = deletedBackgroundBrush;

            // A path is resolved only for a side that is present; the boolean passed to
            // GetFullPathToItem is true for the left side and false for the right.
            if (_diffPair.Left != null)
            {
                _leftPath = _diffPair.GetFullPathToItem(baseLeftPath, true);
            }

            if (_diffPair.Right != null)
            {
                _rightPath = _diffPair.GetFullPathToItem(baseRightPath, false);
            }
        }
        #endregion params

        /// <summary>Generates the FlowDocument for the compared items.</summary>
        /// <returns>The populated FlowDocument.</returns>
        /// <param name="headerPrefix">Prefix to be appended to the final heading.</param>
        public Task<FlowDocument> GenerateAsync(string headerPrefix)
        {
            // Both sides present gives a row-by-row diff table; with one side missing, the single
            // existing item is reported as is.
            if (_diffPair.Left != null && _diffPair.Right != null)
            {
                return GenerateForLeftAndRightItemAsync(headerPrefix);
            }
            else
            {
                return GenerateForLeftOrRightItemOnlyAsync(headerPrefix);
            }
        }

        async private Task<FlowDocument> GenerateForLeftAndRightItemAsync(string headerPrefix)
        {
            // Left and right settings are fetched one after the other, each through its own
            // collecting generator.
            var leftSettingList = await GetConfigReportSettingsForItemAsync(_leftPath);
            var rightSettingList = await GetConfigReportSettingsForItemAsync(_rightPath);

            _document = new FlowDocument();
            _document.ColumnGap = 0;
            // An infinite column width keeps the document in a single column, so the wide diff
            // table is not split across page columns.
            _document.ColumnWidth = double.PositiveInfinity;
            _document.FontFamily = new System.Windows.Media.FontFamily("Global User Interface");
            _document.FontSize = 12;

            // The heading is added before the table so it appears first in Blocks.
            AddHeading(headerPrefix);
            var table = ProcessSettings(leftSettingList, rightSettingList);

            _document.Blocks.Add(table);
            return _document;
        }

        async private Task<FlowDocument> GenerateForLeftOrRightItemOnlyAsync(string headerPrefix)
        {
            // Only one side exists on this path, so whichever path is non-null is the item to
            // report.
            RepositoryPath path = _leftPath ?? _rightPath;

            // Set up config report options just to retrieve the
            // specific item, not child items.
            var options = new ConfigReportOptions()
            {
                IncludeHeader = false,
                IncludeChildren = false
            };

            // The standard generator builds its own Report document from CreateReportAsync
            // callbacks; its blocks are moved into doc after the heading.
            var gen = new FlowDocumentGenerator();
            await Meldanix.Configuration.Repository.ConfigReport.Generator.CreateReportAsync(
                path, options, gen, CancellationToken.None, null);

            var doc = new FlowDocument();

            // Add heading.
            doc.ColumnGap = 0;
            doc.ColumnWidth = double.PositiveInfinity;
            doc.FontFamily = new System.Windows.Media.FontFamily("Global User Interface");
            doc.FontSize = 12;
            var p = new Paragraph();
            p.FontWeight = FontWeights.Bold;
            // With prefix "Old:" and path text "A/B" the heading reads "Old: A/B"; a null, empty
            // or whitespace-only prefix leaves just the path text.
            if (string.IsNullOrWhiteSpace(headerPrefix))
            {
                p.Inlines.Add(new Run(path.PathText));
            }
            else
            {
                p.Inlines.Add(new Run(headerPrefix + " " + path.PathText));
            }
            doc.Blocks.Add(p);

            // Add item report / description.
            doc.Blocks.AddRange(gen.Report.Blocks.ToArray());

            return doc;
        }

        /// <summary>
        /// Collects the settings of this item alone, without children; disabled items and their
        /// configuration are included so they can still be compared.
        /// </summary>
        async private Task<IEnumerable<ConfigReportSetting>> GetConfigReportSettingsForItemAsync(RepositoryPath path)
        {
            var configReportOptions = new ConfigReportOptions();
            configReportOptions.IncludeChildren = false;
            configReportOptions.IncludeDisabledItems = true;
            configReportOptions.IncludeDisabledItemsConfiguration = true;

            ConfigSettingListGenerator generator = new ConfigSettingListGenerator();
            // The generator fills its list through callbacks while the report runs, so Settings is
            // read only after the await completes; no cancellation is possible here.
            await Meldanix.Configuration.Repository.ConfigReport.Generator.CreateReportAsync(
                path, configReportOptions, generator, CancellationToken.None, null);
            return generator.Settings;
        }

        /// <summary>
        /// IGenerator that records only the outermost settings of the reported item and ignores
        /// headings, footers, nested items and custom placeholders. Settings inside a section are
        /// not recorded separately, because the section object itself carries them in Items, which
        /// the section diff and section rendering methods walk.
        /// </summary>
        private class ConfigSettingListGenerator : IGenerator
        {
            /// <summary>
            /// Returns the internal list itself, not a copy.
            /// </summary>
            public IEnumerable<ConfigReportSetting> Settings { get { return _settingList; } }

            /// <summary>
            /// Current section nesting depth: ProcessSectionSettingBegin increments it and
            /// ProcessSectionSettingEnd decrements it, so any non-zero value means the reported
            /// setting sits inside a section.
            /// </summary>
            private long _inSectionCount;
            private List<ConfigReportSetting> _settingList = new List<ConfigReportSetting>();

            /// <summary>
            /// The remaining IGenerator callbacks are no-ops because only the setting callbacks
            /// matter to this collector.
            /// </summary>
            public void Initialize(ConfigReportOptions options, IConfigReportItem rootItem)
            {
            }

            public void ReportFinished()
            {
            }

            public void ProcessItemHeading(ReportItemInfo itemInfo)
            {
            }

            public void ProcessItemFooter(ReportItemInfo itemInfo)
            {
            }

            public void ProcessNestedItem(ReportItemInfo nestedItemInfo)
            {
            }

            public void ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting, ConfigReportSetting[] settingList)
            {
                // Trace: Begin(A) sets the count to 1 and records A; a check box inside A is
                // skipped; Begin(B) raises the count to 2 and is skipped; End(B) and End(A) bring
                // it back to 0, and the next check box is recorded.
                if (_inSectionCount > 0)
                {
                    return;
                }

                _settingList.Add(setting);
            }

            public void ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting, ConfigReportSetting[] settingList)
            {
                if (_inSectionCount > 0)
                {
                    return;
                }

                _settingList.Add(setting);
            }

            public void ProcessListSetting(ConfigReportSettingList setting, ConfigReportSetting[] settingList)
            {
                if (_inSectionCount > 0)
                {
                    return;
                }

                _settingList.Add(setting);
            }

            public void ProcessTableSetting(ConfigReportSettingTable setting, ConfigReportSetting[] settingList)
            {
                if (_inSectionCount > 0)
                {
                    return;
                }

                _settingList.Add(setting);
            }

            public void ProcessSectionSettingBegin(ConfigReportSettingSection setting, ConfigReportSetting[] settingList)
            {
                _inSectionCount++;

                // The count is raised before this test, so an outermost section sees 1 and is
                // recorded, while any nested section sees 2 or more and is skipped.
                if (_inSectionCount > 1)
                {
                    return;
                }

                _settingList.Add(setting);
            }

            public void ProcessSectionSettingEnd(ConfigReportSettingSection setting, ConfigReportSetting[] settingList)
            {
                _inSectionCount--;
            }

            public void ProcessCustomPlaceholder(IConfigReportItem reportItem, ConfigReportSettingCustomPlaceholder setting, ConfigReportSetting[] settingList)
            {
            }
        }

        #region Generation

        private void AddHeading(string headerPrefix)
        {
            // Both paths are non-null here because this is called only when both sides of the pair
            // exist.
            string headingText = Localization.Strings.GetString(
                "STR_OS_COMPARING_PARAM_TO_PARAM",
                _leftPath.PathText,
                _rightPath.PathText);
            Paragraph paragraph = new Paragraph();
            paragraph.FontWeight = FontWeights.Bold;

            if (string.IsNullOrWhiteSpace(headerPrefix))
            {
                paragraph.Inlines.Add(new Run(headingText));
            }
            else
            {
                paragraph.Inlines.Add(new Run(headerPrefix + " " + headingText));
            }

            _document.Blocks.Add(paragraph);
        }

        /// <summary>
        /// Greedy alignment of two ordered setting lists matched by type and name. If the left head
        /// occurs in the right list at index k, the k right settings before it are emitted as
        /// Added. Otherwise, if the right head occurs in the left list at k, the left settings
        /// before it are emitted as Deleted. Otherwise the left head is Deleted and the right head
        /// Added. Example: left [A,B,C] and right [A,X,C] yields pair A, deleted B, added X, pair
        /// C.
        /// </summary>
        private Table ProcessSettings(IEnumerable<ConfigReportSetting> leftSettingList, IEnumerable<ConfigReportSetting> rightSettingList)
        {
            // Copies the inputs, which the loop consumes with RemoveAt and RemoveRange, so the
            // caller's sequences, including section Items, stay untouched.
            var leftList = leftSettingList.ToList();
            var rightList = rightSettingList.ToList();

            var table = CreateTable();

            // Runs until either list is empty, so at most one list can still hold settings
            // afterwards.
            while (leftList.Count > 0 && rightList.Count > 0)
            {
                var leftSetting = leftList[0];
                var rightSetting = rightList[0];

                bool addedSetting = false;
                int settingAtIndex;

                // get matching item
                if (TryGetSameItemInList(leftSetting, rightList, out settingAtIndex))
                {
                    // Index 0 means both heads already line up and can be compared directly.
                    if (settingAtIndex == 0)
                    {
                        // this is the same row; no modification needed
                        addedSetting = true;
                    }
                    else
                    {
                        // left has setting that is somewhere in right
                        // add everything from right up to that setting and remove those settings from right
                        for (int i = 0; i < settingAtIndex; i++)
                        {
                            AddSettingToDocument(table, DiffType.Added, rightList[i]);
                        }
                        rightList.RemoveRange(0, settingAtIndex);
                        // After the removal the matched setting is at index 0, so the head is
                        // re-read for the pair comparison and is consumed by the RemoveAt below.
                        rightSetting = rightList[0];

                        addedSetting = true;
                    }
                }
                else if (TryGetSameItemInList(rightSetting, leftList, out settingAtIndex))
                {
                    // right has setting that is somewhere in left
                    // add everything from left up to that setting and remove those settings from left
                    for (int i = 0; i < settingAtIndex; i++)
                    {
                        AddSettingToDocument(table, DiffType.Deleted, leftList[i]);
                    }
                    leftList.RemoveRange(0, settingAtIndex);
                    // Same as the right-side case: the matched left setting is now the head and is
                    // paired with the right head.
                    leftSetting = leftList[0];

                    addedSetting = true;
                }
                else
                {
                    // Neither head appears in the other list, so both are shown as standalone
                    // rows, the deleted left one before the added right one, and both are then
                    // consumed.
                    AddSettingToDocument(table, DiffType.Deleted, leftSetting);
                    AddSettingToDocument(table, DiffType.Added, rightSetting);
                }

                if (addedSetting)
                {
                    AddSettingPairToDocument(table, leftSetting, rightSetting);
                }

                leftList.RemoveAt(0);
                rightList.RemoveAt(0);
            }

            // process anything left over (as an insert or delete)
            if (leftList.Count > 0 || rightList.Count > 0)
            {
                // Only one list can be non-empty here; left leftovers exist only on the left and
                // become Deleted rows, right leftovers become Added rows.
                bool deleteNotInsert = leftList.Count > 0;
                var list = deleteNotInsert ? leftList : rightList;

                foreach (var setting in list)
                {
                    if (deleteNotInsert)
                    {
                        AddSettingToDocument(table, DiffType.Deleted, setting);
                    }
                    else
                    {
                        AddSettingToDocument(table, DiffType.Added, setting);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Three columns: a 16-unit indicator column, a 200-unit name column and a value column
        /// taking the rest; the single row group is the one that AddRowToTable appends to through
        /// First().
        /// </summary>
        private Table CreateTable()
        {
            var table = new Table
            {
                Columns =
                {
                    new TableColumn {Width = new GridLength(16)},
                    new TableColumn {Width = new GridLength(200)},
                    new TableColumn()
                }
            };

            var rowGroup = new TableRowGroup();

            table.RowGroups.Add(rowGroup);
            return table;
        }

        /// <summary>
        /// String overload: the value is wrapped in a plain paragraph cell after the indicator and
        /// name cells.
        /// </summary>
        private void AddRowToTable(Table table, DiffType diffType, string settingName, string settingValue)
        {
            var row = new TableRow();
            AddIndicatorCellToRow(row, diffType);
            row.Cells.Add(new TableCell(CreateParagraph(settingName)));
            row.Cells.Add(new TableCell(CreateParagraph(settingValue)));
            table.RowGroups.First().Rows.Add(row);
        }

        /// <summary>
        /// Block overload used for nested lists and tables, which are placed directly as the value
        /// cell.
        /// </summary>
        private void AddRowToTable(Table table, DiffType diffType, string settingName, Block settingValue)
        {
            var row = new TableRow();
            AddIndicatorCellToRow(row, diffType);
            row.Cells.Add(new TableCell(CreateParagraph(settingName)));
            row.Cells.Add(new TableCell(settingValue));
            table.RowGroups.First().Rows.Add(row);
        }

        private void AddIndicatorCellToRow(TableRow row, DiffType diffType)
        {
            // Left-side rows (ChangedLeft, Deleted) show "<" and right-side rows (ChangedRight,
            // Added) show ">"; the two changed kinds share one brush and differ only by glyph.
            switch (diffType)
            {
                case DiffType.ChangedLeft:
                    row.Background = _changedBackgroundBrush;
                    row.Cells.Add(new TableCell(CreateParagraph("<")));
                    break;
                case DiffType.ChangedRight:
                    row.Background = _changedBackgroundBrush;
                    row.Cells.Add(new TableCell(CreateParagraph(">")));
                    break;
                case DiffType.Added:
                    row.Background = _addedBackgroundBrush;
                    row.Cells.Add(new TableCell(CreateParagraph(">")));
                    break;
                case DiffType.Deleted:
                    row.Background = _deletedBackgroundBrush;
                    row.Cells.Add(new TableCell(CreateParagraph("<")));
                    break;
                default:
                    row.Cells.Add(new TableCell());
                    break;
            }
        }

        private Paragraph CreateParagraph(string text)
        {
            return new Paragraph { Inlines = { new Run(text) } };
        }

        private Paragraph CreateBoldParagraph(string text)
        {
            return new Paragraph { FontWeight = FontWeights.Bold, Inlines = { new Run(text) } };
        }

        /// <summary>
        /// Renders a table setting as its own nested table: a header row group with one bold cell
        /// and one column per column name, then a row group with one row per entry of ColumnValues
        /// and one cell per value in that entry.
        /// </summary>
        private Table CreateTableForTableSetting(ConfigReportSettingTable setting)
        {
            var table = new Table();

            // add a TableRowGroup for the header
            var headerRowGroup = new TableRowGroup();
            table.RowGroups.Add(headerRowGroup);

            var headerRow = new TableRow();
            headerRowGroup.Rows.Add(headerRow);

            // add the header columns
            foreach (var columnName in setting.ColumnNames)
            {
                table.Columns.Add(new TableColumn());

                var p = CreateParagraph(columnName);
                p.FontWeight = FontWeights.Bold;
                headerRow.Cells.Add(new TableCell(p));
            }

            // add a TableRowGroup for the rows
            var rowsRowGroup = new TableRowGroup();
            table.RowGroups.Add(rowsRowGroup);

            // add the rows
            foreach (var columnValue in setting.ColumnValues)
            {
                var row = new TableRow();
                rowsRowGroup.Rows.Add(row);

                foreach (var value in columnValue)
                {
                    row.Cells.Add(new TableCell(CreateParagraph(value)));
                }
            }

            return table;
        }

        /// <summary>
        /// Matches on setting type plus a case-sensitive current-culture name comparison and
        /// reports the first match; settingAtIndex is -1 when nothing matches.
        /// </summary>
        private bool TryGetSameItemInList(ConfigReportSetting setting, List<ConfigReportSetting> settingList, out int settingAtIndex)
        {
            for (int i = 0; i < settingList.Count; i++)
            {
                if (setting.Type == settingList[i].Type &&
                    string.Equals(setting.Name, settingList[i].Name, StringComparison.CurrentCulture))
                {
                    settingAtIndex = i;
                    return true;
                }
            }

            settingAtIndex = -1;
            return false;
        }

        private void AddSettingPairToDocument(Table table, ConfigReportSetting leftSetting, ConfigReportSetting rightSetting)
        {
            // Pairs reach here only after TryGetSameItemInList matched them, which includes the
            // type, and the casts below rely on Type agreeing with the concrete setting class.
            if (leftSetting.Type != rightSetting.Type)
            {
                throw new InvalidOperationException();
            }

            // A type not listed here adds no row for the pair.
            switch (leftSetting.Type)
            {
                case ConfigReportSetting.SettingType.CheckBox:
                    var leftCheckBox = (ConfigReportSettingCheckBox)leftSetting;
                    var rightCheckBox = (ConfigReportSettingCheckBox)rightSetting;
                    AddSettingPairToDocument_CheckBox(table, leftCheckBox, rightCheckBox);
                    break;
                case ConfigReportSetting.SettingType.NameValuePair:
                    var leftNVP = (ConfigReportSettingNameValuePair)leftSetting;
                    var rightNVP = (ConfigReportSettingNameValuePair)rightSetting;
                    AddSettingPairToDocument_NameValuePair(table, leftNVP, rightNVP);
                    break;
                case ConfigReportSetting.SettingType.List:
                    var leftList = (ConfigReportSettingList)leftSetting;
                    var rightList = (ConfigReportSettingList)rightSetting;
                    AddSettingPairToDocument_List(table, leftList, rightList);
                    break;
                case ConfigReportSetting.SettingType.Table:
                    var leftTable = (ConfigReportSettingTable)leftSetting;
                    var rightTable = (ConfigReportSettingTable)rightSetting;
                    AddSettingPairToDocument_Table(table, leftTable, rightTable);
                    break;
                case ConfigReportSetting.SettingType.Section:
                    var leftSection = (ConfigReportSettingSection)leftSetting;
                    var rightSection = (ConfigReportSettingSection)rightSetting;
                    AddSettingPairToDocument_Section(table, leftSection, rightSection);
                    break;
            }
        }

        private void AddSettingPairToDocument_CheckBox(
            Table table,
            ConfigReportSettingCheckBox leftCheckBox,
            ConfigReportSettingCheckBox rightCheckBox)
        {
            // Equal values give one unmarked row built from the left setting; otherwise a "<" row
            // with the left yes/no text is followed by a ">" row with the right one.
            if (leftCheckBox.IsSameValue(rightCheckBox))
            {
                AddSettingToDocument_CheckBox(table, DiffType.None, leftCheckBox);
            }
            else
            {
                AddRowToTable(table,
                              DiffType.ChangedLeft,
                              leftCheckBox.Name,
                              leftCheckBox.IsChecked ? Localization.Strings.GetString("STR_RC_YES") : Localization.Strings.GetString("STR_RC_NO"));

                AddRowToTable(table,
                              DiffType.ChangedRight,
                              rightCheckBox.Name,
                              rightCheckBox.IsChecked ? Localization.Strings.GetString("STR_RC_YES") : Localization.Strings.GetString("STR_RC_NO"));
            }
        }

        private void AddSettingPairToDocument_NameValuePair(
            Table table,
            ConfigReportSettingNameValuePair leftNVP,
            ConfigReportSettingNameValuePair rightNVP)
        {
            // Equal values give one unmarked row; otherwise the left name and value are shown
            // above the right ones, marked "<" and ">".
            if (leftNVP.IsSameValue(rightNVP))
            {
                AddSettingToDocument_NameValuePair(table, DiffType.None, leftNVP);
            }
            else
            {
                AddRowToTable(table, DiffType.ChangedLeft, leftNVP.Name, leftNVP.Value);
                AddRowToTable(table, DiffType.ChangedRight, rightNVP.Name, rightNVP.Value);
            }
        }

        private void AddSettingPairToDocument_List(
            Table table,
            ConfigReportSettingList leftList,
            ConfigReportSettingList rightList)
        {
            if (leftList.IsSameValue(rightList))
            {
                AddSettingToDocument_List(table, DiffType.None, leftList);
            }
            else
            {
                // Intersect and Except are set operations, so duplicate entries collapse. The
                // merged entries are sorted with the default ordering, with shared entries
                // unmarked, left-only entries prefixed "< " on the deleted brush and right-only
                // entries prefixed "> " on the added brush. Example: left [a,b] and right [b,c]
                // gives "< a", "b", "> c". The row itself carries no indicator.
                var sameItems = leftList.Items.Intersect(rightList.Items).ToList();
                var addedOrChangedItems = leftList.Items.Concat(rightList.Items).Except(sameItems).ToList();

                var list = new List();

                foreach (var item in sameItems.Concat(addedOrChangedItems).OrderBy(o => o))
                {
                    ListItem listItem;

                    if (sameItems.Contains(item))
                    {
                        listItem = new ListItem(CreateParagraph(item));
                    }
                    else if (leftList.Items.Contains(item))
                    {
                        listItem = new ListItem(CreateParagraph("< " + item));
                        listItem.Background = _deletedBackgroundBrush;
                    }
                    else
                    {
                        listItem = new ListItem(CreateParagraph("> " + item));
                        listItem.Background = _addedBackgroundBrush;
                    }

                    if (listItem != null)
                    {
                        list.ListItems.Add(listItem);
                    }
                }

                AddRowToTable(table, DiffType.None, leftList.Name, list);
            }
        }

        private void AddSettingPairToDocument_Table(Table table, ConfigReportSettingTable leftTable, ConfigReportSettingTable rightTable)
        {
            // check to see if the value have been modified
            if (leftTable.IsSameValue(rightTable))
            {
                AddSettingToDocument_Table(table, DiffType.None, leftTable);
            }
            else
            {
                // first, add the old (left) setting to the table
                var leftChildTable = CreateTableForTableSetting(leftTable);
                // A changed table is shown as two complete nested tables, the left one above the
                // right one, with no cell-level comparison.
                AddRowToTable(table, DiffType.ChangedLeft, leftTable.Name, leftChildTable);

                // next, add the new (right) setting to the table
                var rightChildTable = CreateTableForTableSetting(rightTable);
                AddRowToTable(table, DiffType.ChangedRight, rightTable.Name, rightChildTable);
            }
        }

        private void AddSettingPairToDocument_Section(Table table, ConfigReportSettingSection leftSection, ConfigReportSettingSection rightSection)
        {
            // check to see if the value have been modified
            if (leftSection.IsSameValue(rightSection))
            {
                AddSettingToDocument_Section(table, DiffType.None, leftSection);
            }
            else
            {
                // Differing sections are diffed recursively through ProcessSettings on their
                // Items, producing a nested aligned table; the row takes the right section's name,
                // which matches the left one by construction, and carries no indicator.
                var childTable = ProcessSettings(leftSection.Items, rightSection.Items);

                AddRowToTable(table, DiffType.None, rightSection.Name, childTable);
            }
        }

        /// <summary>
        /// Emits a single setting without a counterpart, marked by diffType; as in the pair
        /// dispatch, an unlisted type produces no row.
        /// </summary>
        private void AddSettingToDocument(Table table, DiffType diffType, ConfigReportSetting setting)
        {
            switch (setting.Type)
            {
                case ConfigReportSetting.SettingType.CheckBox:
                    AddSettingToDocument_CheckBox(table, diffType, (ConfigReportSettingCheckBox)setting);
                    break;
                case ConfigReportSetting.SettingType.NameValuePair:
                    AddSettingToDocument_NameValuePair(table, diffType, (ConfigReportSettingNameValuePair)setting);
                    break;
                case ConfigReportSetting.SettingType.List:
                    AddSettingToDocument_List(table, diffType, (ConfigReportSettingList)setting);
                    break;
                case ConfigReportSetting.SettingType.Table:
                    AddSettingToDocument_Table(table, diffType, (ConfigReportSettingTable)setting);
                    break;
                case ConfigReportSetting.SettingType.Section:
                    AddSettingToDocument_Section(table, diffType, (ConfigReportSettingSection)setting);
                    break;
            }
        }

        private void AddSettingToDocument_CheckBox(Table table, DiffType diffType, ConfigReportSettingCheckBox setting)
        {
            AddRowToTable(table,
                          diffType,
                          setting.Name,
                          setting.IsChecked ? Localization.Strings.GetString("STR_RC_YES") : Localization.Strings.GetString("STR_RC_NO"));
        }

        private void AddSettingToDocument_NameValuePair(Table table, DiffType diffType, ConfigReportSettingNameValuePair setting)
        {
            AddRowToTable(table, diffType, setting.Name, setting.Value);
        }

        private void AddSettingToDocument_List(Table table, DiffType diffType, ConfigReportSettingList setting)
        {
            // List entries keep their original order and carry no per-entry markers; only the row
            // indicator shows the diff type.
            var list = new List();

            foreach (var item in setting.Items)
            {
                list.ListItems.Add(new ListItem(CreateParagraph(item)));
            }

            AddRowToTable(table, diffType, setting.Name, list);
        }

        private void AddSettingToDocument_Table(Table table, DiffType diffType, ConfigReportSettingTable setting)
        {
            // The whole table setting becomes a nested table in the value cell of one row.
            var childTable = CreateTableForTableSetting(setting);

            AddRowToTable(table, diffType, setting.Name, childTable);
        }

        private void AddSettingToDocument_Section(Table table, DiffType diffType, ConfigReportSettingSection setting)
        {
            // Children are rendered with DiffType.None whatever diffType is, so only the section
            // row itself carries the marker; nested sections recurse through AddSettingToDocument.
            var childTable = CreateTable();

            foreach (var subSetting in setting.Items)
            {
                AddSettingToDocument(childTable, DiffType.None, subSetting);
            }

            AddRowToTable(table, diffType, setting.Name, childTable);
        }
        #endregion Generation

    }
    #endregion Report 10340 snippet
}

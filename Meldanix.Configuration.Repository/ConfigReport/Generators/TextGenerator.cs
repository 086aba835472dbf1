/*
 * Writes a configuration report as plain text, driven by the same callback sequence as the other
 * generators: Initialize, then each item's heading, settings and footer, then ReportFinished,
 * which adds nothing. Text goes straight into _report as each callback arrives. Each setting line
 * pads its name to the longest name among its sibling settings, so the colons line up. Section
 * begin and end move _sectionDepth up and down, and AppendReportContent indents each setting block
 * by one space per open section.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Configuration.Repository.ConfigReport.Generators
{
    public class TextGenerator : IGenerator
    {
        private StringBuilder _report;
        private bool _docHeadingWritten;
        private ConfigReportOptions _options;
        private IConfigReportItem _rootItem;
        /// <summary>
        /// Number of open sections, which is also the number of spaces placed before each line of a
        /// setting and before a nested section's name.
        /// </summary>
        private int _sectionDepth;

        public TextGenerator()
        {
        }

        /// <summary>
        /// Available from Initialize on, and it grows as the callbacks run.
        /// </summary>
        public string Report
        {
            get { return _report.ToString(); }
        }

        void IGenerator.Initialize(ConfigReportOptions options, IConfigReportItem rootItem)
        {
            _options = options;
            _rootItem = rootItem;

            _report = new StringBuilder();
            // With the header disabled the flag starts as true, so the root item gets an ordinary
            // numbered heading instead of the title block, as long as child headers are enabled.
            _docHeadingWritten = !options.IncludeHeader;
        }

        void IGenerator.ReportFinished()
        {
        }

        #region Heading

        void IGenerator.ProcessItemHeading(ReportItemInfo itemInfo)
        {
            // Title block: the root name, the localized caption, a blank line, the current time
            // and two blank lines.
            if ((_docHeadingWritten == false) && (_rootItem == itemInfo.Item))
            {
                _report.AppendLine(_rootItem.DisplayName);
                _report.AppendLine(Strings.GetString("STR_CONFIGURATION_REPORT"));
                _report.AppendLine();
                _report.AppendLine(System.DateTime.Now.ToString());
                _report.AppendLine();
                _report.AppendLine();

                _docHeadingWritten = true;
            }
            else if (_options.IncludeChildHeaders)
            {
                StringBuilder sb = new StringBuilder();
                // Example: number [1,2], type Form and name Main give "2. Form: Main", which is 13
                // characters and is framed by two lines of 13 dashes.
                sb.Append(BuildHeadingNumber(itemInfo.HeadingNumber));
                sb.Append(itemInfo.Item.ItemType);
                sb.Append(": ");
                sb.Append(itemInfo.Item.DisplayName);

                //--Write everything out in string builder so we know
                //-- how much to pad the dashes.
                _report.AppendLine(string.Empty.PadRight(sb.Length, '-'));
                _report.AppendLine(sb.ToString());
                _report.AppendLine(string.Empty.PadRight(sb.Length, '-'));
            }
        }

        #endregion Heading

        #region Item Body

        /// <summary>
        /// Ends each item with a blank line.
        /// </summary>
        void IGenerator.ProcessItemFooter(ReportItemInfo itemInfo)
        {
            _report.AppendLine();
        }

        #endregion Item Body

        #region Nested Item

        /// <summary>
        /// Uses the same lookup as the HTML generator: the item's index among its parents, plus
        /// one, gives the number of levels of its heading number that point to its earlier
        /// occurrence. That number is printed without the root level. If the item is not found,
        /// zero levels are kept and the number is just a space.
        /// </summary>
        void IGenerator.ProcessNestedItem(ReportItemInfo nestedItemInfo)
        {
            List<IConfigReportItem> parents = nestedItemInfo.ParentItems.ToList();
            int parentCount = parents.IndexOf(nestedItemInfo.Item) + 1;

            List<long> headingNumber = new List<long>();

            for (int i = 0; i < parentCount; i++)
                headingNumber.Add(nestedItemInfo.HeadingNumber.ElementAt(i));

            _report.AppendLine(Strings.GetString("STR_ITEM_IS_NESTED"));
            _report.AppendLine(Strings.GetString("STR_SEE_PARAM_TO_VIEW_CONFIG", BuildHeadingNumber(headingNumber)));
        }

        #endregion Nested Item

        #region Settings

        #region CheckBox

        void IGenerator.ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting, ConfigReportSetting[] settingList)
        {
            int maxHeadingLength = GetMaxHeadingLength(settingList);
            StringBuilder sb = new StringBuilder();

            // Example: sibling names "Path" and "Enabled" give a width of 7, so the lines read
            // "Enabled: Yes" and "Path   : Yes", using the localized text.
            sb.AppendFormat("{0}: {1}", setting.Name.PadRight(maxHeadingLength),
                            setting.IsChecked ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"));

            sb.AppendLine();

            AppendReportContent(sb);
        }

        #endregion CheckBox

        #region Name & Value

        void IGenerator.ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting,
                                                    ConfigReportSetting[] settingList)
        {
            int maxHeadingLength = GetMaxHeadingLength(settingList);
            // Each newline inside the value is followed by the name width plus two spaces, so
            // continuation lines start under the first character after ": ". Example: with width
            // 7, the value "a\nb" becomes "a", then a line starting with nine spaces and "b".
            string lines = setting.Value.Replace("\n", "\n  " + string.Empty.PadRight(maxHeadingLength));

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0}: {1}", setting.Name.PadRight(maxHeadingLength), lines);

            sb.AppendLine();

            AppendReportContent(sb);
        }

        #endregion Name & Value

        #region List

        void IGenerator.ProcessListSetting(ConfigReportSettingList setting, ConfigReportSetting[] settingList)
        {
            int maxHeadingLength = GetMaxHeadingLength(settingList);
            StringBuilder sb = new StringBuilder();

            bool showName = true;

            // The name appears only on the first item; later items are padded by the name width
            // plus two spaces so they line up. An empty list leaves sb empty, and
            // AppendReportContent then writes nothing, not even the name.
            foreach (string txt in setting.Items)
            {
                if (showName)
                {
                    showName = false;
                    sb.AppendFormat("{0}: {1}", setting.Name.PadRight(maxHeadingLength), txt);
                }
                else
                    sb.AppendFormat("{0}  {1}", string.Empty.PadRight(maxHeadingLength), txt);

                sb.AppendLine();
            }

            AppendReportContent(sb);
        }

        #endregion List

        #region Table

        void IGenerator.ProcessTableSetting(ConfigReportSettingTable setting, ConfigReportSetting[] settingList)
        {
            int maxHeadingLength = GetMaxHeadingLength(settingList);
            StringBuilder sb = new StringBuilder();

            //--Calculate the maximum length for each column.  
            //-- To do this, loop through each column and then 
            //-- go over each row's text and test the lengths.
            List<int> columnLengths = new List<int>();

            // Example: columns "Id" and "Name" with rows ["1","Alpha"] and ["22",null] give widths
            // 2 and 5. Every value row must have at least as many entries as there are column
            // names, because each row is indexed by column position.
            for (int i = 0; i < setting.ColumnNames.Count(); i++)
            {
                int length = setting.ColumnNames.ElementAt(i).Length;

                foreach (string[] columns in setting.ColumnValues)
                {
                    if (columns[i] != null)
                        length = Math.Max(length, columns[i].Length);
                }

                columnLengths.Add(length);
            }

            //--Write out the column names
            sb.AppendFormat("{0}: ", setting.Name.PadRight(maxHeadingLength));

            for (int i = 0; i < setting.ColumnNames.Count(); i++)
            {
                string colName = setting.ColumnNames.ElementAt(i);

                // Every header except the last is padded to its column width and followed by " |
                // ", while the last one is left unpadded.
                if (setting.ColumnNames.Last() == colName)
                    sb.Append(colName);
                else
                    sb.AppendFormat("{0} | ", colName.PadRight(columnLengths[i]));
            }

            sb.AppendLine();

            //--Write out the underline
            sb.Append(string.Empty.PadRight(maxHeadingLength));
            sb.Append("  ");

            // Uses the same column widths as the headers; for the example above the underline
            // reads "-- | -----".
            for (int i = 0; i < setting.ColumnNames.Count(); i++)
            {
                if (i + 1 == setting.ColumnNames.Count())
                    sb.Append(string.Empty.PadRight(columnLengths[i], '-'));
                else
                    sb.AppendFormat("{0} | ", string.Empty.PadRight(columnLengths[i], '-'));
            }

            sb.AppendLine();
            //--Write out the column values

            foreach (string[] columns in setting.ColumnValues)
            {
                sb.Append(string.Empty.PadRight(maxHeadingLength));
                sb.Append("  ");

                // Columns are laid out by this row's own length. A null in a padded column prints
                // as blanks, and a null last value prints nothing.
                for (int i = 0; i < columns.Length; i++)
                {
                    if (i + 1 == columns.Length)
                        sb.Append(columns[i]);
                    else
                        sb.AppendFormat("{0} | ", (columns[i] ?? string.Empty).PadRight(columnLengths[i]));
                }

                sb.AppendLine();
            }

            AppendReportContent(sb);
        }

        #endregion Table

        #region SectionBegin

        /// <summary>
        /// The section name goes on its own line after a blank line, indented by the current depth;
        /// the depth is raised afterwards, so the section's contents sit one space further in.
        /// </summary>
        void IGenerator.ProcessSectionSettingBegin(ConfigReportSettingSection setting,
                                                    ConfigReportSetting[] settingList)
        {
            _report.AppendLine();

            if (_sectionDepth > 0)
                _report.Append(string.Empty.PadRight(_sectionDepth));

            _report.AppendLine(setting.Name);

            _sectionDepth++;
        }

        #endregion SectionBegin

        #region SectionEnd

        void IGenerator.ProcessSectionSettingEnd(ConfigReportSettingSection setting,
                                                  ConfigReportSetting[] settingList)
        {
            // Adds a blank line after the section unless it is the last entry in settingList.
            if (settingList.Last() != setting)
                _report.AppendLine();

            _sectionDepth--;
        }

        #endregion SectionEnd

        #endregion Settings

        #region Custom Placeholders

        /// <summary>
        /// Placeholders produce no text output.
        /// </summary>
        void IGenerator.ProcessCustomPlaceholder(IConfigReportItem reportItem,
                                                  ConfigReportSettingCustomPlaceholder setting,
                                                  ConfigReportSetting[] settingList)
        {
        }

        #endregion Custom Placeholders

        #region Support

        private string BuildHeadingNumber(IEnumerable<long> headings)
        {
            StringBuilder sb = new StringBuilder();

            foreach (long l in headings.Skip(1)) //--Skip over root item.
                sb.AppendFormat("{0}.", l);

            sb.Append(" ");

            return sb.ToString();
        }

        /// <summary>
        /// Only checkbox, name/value, list and table settings count, so sections and any other
        /// types do not affect the width. A list with none of those gives 0, and names are then not
        /// padded.
        /// </summary>
        private int GetMaxHeadingLength(ConfigReportSetting[] settingList)
        {
            int maxHeadingLength = 0;

            foreach (ConfigReportSetting setting in settingList)
            {
                switch (setting.Type)
                {
                    case ConfigReportSetting.SettingType.CheckBox:
                        maxHeadingLength = Math.Max(maxHeadingLength, ((ConfigReportSettingCheckBox)setting).Name.Length);
                        break;

                    case ConfigReportSetting.SettingType.NameValuePair:
                        maxHeadingLength = Math.Max(maxHeadingLength,
                                                    ((ConfigReportSettingNameValuePair)setting).Name.Length);
                        break;

                    case ConfigReportSetting.SettingType.List:
                        maxHeadingLength = Math.Max(maxHeadingLength, ((ConfigReportSettingList)setting).Name.Length);
                        break;

                    case ConfigReportSetting.SettingType.Table:
                        maxHeadingLength = Math.Max(maxHeadingLength, ((ConfigReportSettingTable)setting).Name.Length);
                        break;
                }
            }
            return maxHeadingLength;
        }

        /// <summary>
        /// Writes a finished setting block into the report, indenting every line by _sectionDepth
        /// spaces.
        /// </summary>
        private void AppendReportContent(StringBuilder sb)
        {
            //-- Return if we have no data
            if (sb.Length == 0)
                return;

            //--Adjust the starting indention
            if (_sectionDepth == 0)
            {
                _report.Append(sb.ToString());
                return;
            }

            //-- last char is always CR, so leaving sb.length - 1 will try to adjust spaces
            //-- after the last CR (which isn't what we need)
            bool addExtra = sb[sb.Length - 1] == '\n';
            // Example: at depth 2, "A: 1\n" becomes "  A: 1\n  " after the two steps below, and
            // the trim after them cuts the text at its last newline, leaving "  A: 1\n".
            string spacer = string.Empty.PadRight(_sectionDepth);

            sb.Insert(0, spacer);
            sb.Replace("\n", "\n" + spacer);


            if (addExtra)
            {

                string text = sb.ToString();
                int index = text.LastIndexOf('\n');
                if (index != -1)
                {
                    _report.Append(text.Substring(0, index + 1));
                    return;
                }
            }

            _report.Append(sb.ToString());

        }

        #endregion Support
    }
}

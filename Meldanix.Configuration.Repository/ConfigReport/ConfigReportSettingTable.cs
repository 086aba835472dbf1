using Meldanix.Common.Core.Repository.ConfigReport;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    /// <summary>
    /// A setting holding a header row of column names plus any number of data rows.
    /// </summary>
    public class ConfigReportSettingTable : ConfigReportSetting
    {
        private List<string[]> _columnValueList = new List<string[]>();

        public ConfigReportSettingTable(string name, IEnumerable<string> columnNameList)
            : base(SettingType.Table, name)
        {
            ColumnNames = columnNameList;
        }

        /// <summary>
        /// The column names given one by one.
        /// </summary>
        public ConfigReportSettingTable(string name, params string[] columnNames)
            : this(name, (IEnumerable<string>)columnNames)
        {
        }

        public IEnumerable<string> ColumnNames { get; private set; }
        public IEnumerable<string[]> ColumnValues
        {
            get
            {
                return _columnValueList;
            }
        }

        /// <summary>
        /// The array is stored as given, so changing it after the call also changes the row.
        /// </summary>
        public void AddRow(params string[] columnValues)
        {
            _columnValueList.Add(columnValues);
        }

        /// <summary>
        /// Column names are compared as sets after the counts match. For example, {A,B} and {B,A}
        /// match, because set differences ignore order. Rows must match in count and position, and
        /// each row must match cell by cell in order. For example, ["x","y"] and
        /// ["y","x"] are treated as different.
        /// </summary>
        public override bool IsSameValue(ConfigReportSetting other)
        {
            if(other is ConfigReportSettingTable otherTable)
            {
                if(ColumnNames.Count() != otherTable.ColumnNames.Count())
                {
                    return false;
                }

                IEnumerable<string> commonColumnNames = ColumnNames.Intersect(otherTable.ColumnNames);
                if(ColumnNames.Concat(otherTable.ColumnNames).Except(commonColumnNames).Any())
                {
                    return false;
                }

                if(_columnValueList.Count != otherTable._columnValueList.Count)
                {
                    return false;
                }

                for(int i = 0; i < _columnValueList.Count; i++)
                {
                    if(!_columnValueList[i].SequenceEqual(otherTable._columnValueList[i]))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }
    }
}

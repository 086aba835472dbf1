using System.Collections.Generic;

namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// Builds a grid's data source from display items and rows of values.
    /// </summary>
    public static class DataSourceService
    {
        /// <summary>
        /// One column for each display item, its header localized, and one row for each query
        /// result, each value keyed by the display item at its position.
        /// </summary>
        public static DataSource GetDataSource(DataSourceServiceContract contract)
        {
            DataSource dataSource = new DataSource();
            string widthUnit = contract.UsePercentageWidths ? "%" : "px";

            foreach (DisplayItem displayItem in contract.DisplayItems)
            {
                Column column = new Column
                {
                    key = displayItem.Key,
                    headerText = MeldanixWebUtility.LocalizeStrings.Instance.Localize(displayItem.HeaderResourceKey),
                    width = displayItem.Width + widthUnit
                };
                column.SetDataType(displayItem.DataType, displayItem.UseLongDateFormat);
                dataSource.columns.Add(column);
            }

            foreach (QueryResult queryResult in contract.QueryResults)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                for (int i = 0; i < queryResult.DisplayItemValues.Count && i < contract.DisplayItems.Count; i++)
                {
                    row[contract.DisplayItems[i].Key] = queryResult.DisplayItemValues[i].Value;
                }
                dataSource.rows.Add(row);
            }

            return dataSource;
        }
    }
}

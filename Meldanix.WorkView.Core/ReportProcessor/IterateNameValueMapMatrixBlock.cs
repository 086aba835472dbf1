/*
 * Builds a matrix from several named aggregate name/value maps. Each row is a distinct name and
 * each column is a data set, with each cell's value, its share of the column and its share of the
 * row, followed by an optional totals row. Execute looks up every data set named in _valueParts
 * and sums each one into a column total. It then collects the distinct names, sorts them and sends
 * one EntityItem per name through executeComponents. Finally it hands a totals item to the
 * extracted totals block. The totals block is extracted on the first Execute and kept, while
 * _dataSets is refilled on every call.
 */
using System;
using System.Collections.Generic;
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateNameValueMapMatrixBlock : TemplateBlock
    {
        #region Private Members
        /// <summary>
        /// Totals or footer child blocks, extracted on the first Execute and reused on later calls.
        /// </summary>
        private TemplateBlockList _totals = null;
        /// <summary>
        /// Resolved data sets in the same order as _valueParts, so index i here, in _valueParts and
        /// in the column totals always refers to the same data set.
        /// </summary>
        private List<AggregateNameValueMap> _dataSets = new List<AggregateNameValueMap>();

        #endregion

        internal IterateNameValueMapMatrixBlock(TemplateBlock parent, string macro, string filterSpec)
            : base(parent, MacroType.IterateNameValueMapMatrix, filterSpec)
        {
            // Execute reads the _valueParts filled here as the list of data set names.
            parseForParameters(macro);
            MaintainsDataCount = true;

        }

        protected internal override void Execute(object sourceObject)
        {
            //Extract totals component
            if (_totals == null)
            {
                // Extraction runs only while _totals is still null, so the stored list is reused
                // once it has been set.
                _totals = ExtractTotalOrFooterBlock();
            }

            //Sum the columns of the data sets
            decimal[] dataSetColumnTotals = new decimal[_valueParts.Length];
            // Cleared so that repeated executions do not add the same data sets again.
            _dataSets.Clear();
            foreach (string valuePart in _valueParts)
            {
                AggregateNameValueMap dataSet = _rptProcessor.GetAggregateNameValueMap(valuePart);
                if (dataSet == null)
                {
                    // A single unknown name aborts the whole block before any row is emitted.
                    throw new Exception("IterateDataSetMatrix - Failed to find dataset with the name: " + valuePart);
                }

                _dataSets.Add(dataSet);
            }

            //Get a master list of all distinct names
            decimal dataSetColumnTotal = 0;
            int dataSetColumnIndex = 0;
            List<string> names = new List<string>();
            foreach (AggregateNameValueMap data in _dataSets)
            {
                // Reset for each data set; for example, a data set {x:2, y:3} gets a column total
                // of 5.
                dataSetColumnTotal = 0;
                foreach (string name in data.Keys)
                {
                    dataSetColumnTotal += data[name];

                    // A name found in several data sets is added only once.
                    if (!names.Contains(name))
                    {
                        names.Add(name);
                    }
                }

                dataSetColumnTotals[dataSetColumnIndex] = dataSetColumnTotal;
                dataSetColumnIndex++;
            }

            decimal totalTotal = 0;
            // The grand total is the sum of all column totals, which is the same as the sum of
            // every value in every data set.
            foreach (decimal total in dataSetColumnTotals)
            {
                totalTotal += total;
            }

            // Rows follow the default string sort of the names, whatever the order of the data
            // sets.
            names.Sort();

            foreach (string name in names)
            {
                //Create a row item
                EntityItem row = new EntityItem();
                row["Name"] = name;

                //Total total the whole thing
                decimal rowRowTotal = 0;
                foreach (AggregateNameValueMap dataset in _dataSets)
                {
                    decimal rowDataSetValue = 0;
                    // A data set that lacks this name adds nothing to the row total.
                    if (dataset.TryGetValue(name, out rowDataSetValue))
                    {
                        rowRowTotal += rowDataSetValue;
                    }
                }

                long curDataSetIndex = 0;
                foreach (AggregateNameValueMap dataset in _dataSets)
                {
                    string curValuePart = _valueParts[curDataSetIndex];
                    string curValuePartIndex = (curDataSetIndex + 1).ToString();

                    //Create columns
                    string curColName = curValuePart + "_Value";
                    decimal rowDataSetValue = 0;
                    // When the name is missing, TryGetValue leaves rowDataSetValue at 0, so every
                    // row still gets a full set of columns.
                    dataset.TryGetValue(name, out rowDataSetValue);
                    row[curColName] = rowDataSetValue;
                    // Each value is stored under two keys, one by data set name and one by 1-based
                    // position; for example, a second data set "B" gives "B_Value" and "Value2".
                    row["Value" + curValuePartIndex] = rowDataSetValue;

                    //Calculate the percentage of column
                    decimal columnPercentage = rowDataSetValue == 0 || dataSetColumnTotals[curDataSetIndex] == 0 ? 0 : (rowDataSetValue / dataSetColumnTotals[curDataSetIndex]) * 100;
                    // The column percentage is the value divided by its data set's column total,
                    // times 100, and is 0 when either one is 0, which avoids dividing by zero; for
                    // example, 2 out of a column total of 5 gives 40.
                    curColName = curValuePart + "_ColumnPercentage";
                    row[curColName] = columnPercentage;
                    row["ColumnPercentage" + curValuePartIndex] = columnPercentage;

                    //Calculate the percentage of totals
                    decimal rowPercentage = rowDataSetValue == 0 || rowRowTotal == 0 ? 0 : (rowDataSetValue / rowRowTotal) * 100;
                    // The row percentage divides the value by the row total; for example, with A=2
                    // and B=6 the row total is 8, so A gets 25 and B gets 75.
                    curColName = curValuePart + "_RowPercentage";
                    row[curColName] = rowPercentage;
                    row["RowPercentage" + curValuePartIndex] = rowPercentage;

                    curDataSetIndex++;
                }

                row["RowTotal"] = rowRowTotal;

                // The row total's share of the grand total, set to 0 when either value is 0.
                decimal totalPercentage = rowRowTotal == 0 || totalTotal == 0 ? 0 : (rowRowTotal / totalTotal) * 100;
                row["RowTotal_ColumnPercentage"] = totalPercentage;

                // Child components run once per row, after all of that row's keys are set.
                executeComponents(row);
            }

            //Handle the totals
            if (_totals != null)
            {
                EntityItem totals = new EntityItem();
                // The totals item uses the same keys as the rows, with "Totals" as its name.
                totals["Name"] = "Totals";
                decimal total = 0;
                long totalsIndex = 0;
                foreach (AggregateNameValueMap dataset in _dataSets)
                {
                    string curName = _valueParts[totalsIndex] + "_Value";
                    string curValuePartIndex = (totalsIndex + 1).ToString();

                    decimal dataSetTotal = dataSetColumnTotals[totalsIndex];
                    total += dataSetTotal;

                    totals[curName] = dataSetTotal;
                    totals["Value" + curValuePartIndex] = dataSetTotal;
                    // Written without a positional suffix and set to 100 on every pass.
                    totals["ColumnPercentage"] = 100;

                    //Calculate the percentage of totals
                    decimal totalRowPercentage = dataSetTotal == 0 || totalTotal == 0 ? 0.0m : (dataSetTotal / totalTotal) * 100;
                    // A column's row percentage in the totals item is its column total divided by
                    // the grand total; for example, 5 out of 20 gives 25.
                    curName = _valueParts[totalsIndex] + "_RowPercentage";
                    totals[curName] = totalRowPercentage;
                    totals["RowPercentage" + curValuePartIndex] = totalRowPercentage;

                    totalsIndex++;
                }
                totals["RowTotal"] = total;

                // Runs only when a totals block was extracted; otherwise the totals row is
                // skipped.
                _totals.Execute(totals);
            }
        }
    }
}

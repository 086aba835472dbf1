/*
 * Turns an aggregated name/value map into a chart image and hands the bitmap to the report
 * processor. Execute loads the map (for Chart macros), runs child components and then calls
 * createChartFromDataSet. That method configures the WinForms Chart from the block's properties
 * and builds its series: through loadChartFromBasicDataSet for a flat map, or through
 * loadChartFromStackedDataSet for a stacked map, whose output it rebuilds. Finally it draws the
 * chart to a bitmap. formatTitle builds every label and legend string, and the four static
 * comparers order the points of the flat data set.
 */
#region Usings

using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using Meldanix.Types;
using Meldanix.Diagnostics;
using Meldanix.WorkView.Shared;
using Meldanix.WorkView.Core.Extensions;

#endregion Usings

namespace Meldanix.WorkView.Core.ReportProcessor
{
    class ChartBlock : TemplateBlock
    {
        #region Attributes
        /// <summary>
        /// Reserved key in DataSet that holds an already pooled "other" total; the basic loader
        /// skips it as a slice and starts the other bucket from its value.
        /// </summary>
        protected string _otherBucketLit = "_$Other";
        /// <summary>
        /// Name/value pairs written, in the order added, onto every series as custom attributes; a
        /// repeated name ends with the last value written.
        /// </summary>
        List<KeyValuePair<string, string>> _listProperties = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Section names checked against each point's Tag. A leading '@' is resolved through
        /// getValue, a leading '~' or '#' through ResolveMetadataValue, and anything else is
        /// matched literally.
        /// </summary>
        List<string> _listExplodedSections = new List<string>();
        #endregion    


        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="blockParameters"></param>
        /// <param name="macroType"></param>
        internal ChartBlock(TemplateBlock parent, string blockParameters, MacroType macroType = MacroType.Chart)
            : base(parent, macroType, blockParameters)
        {           
            // Defaults are set here; BlankLegendText, ValueFormat and every nullable styling
            // property stay null, which the rendering code reads as "leave the chart's own
            // default".
            this.PointWidth = 0.6M;
            this.Width = 500;
            this.Height = 500;
            this.Title = "";
            this.GroupByField = "";
            this.OtherBucketLegend = "Other";
            this.LegendHeading = "Legend";
            this.MinimumBucketSize = 0.0M;
            this.ChartType = SeriesChartType.Pie;
            this.SortDataBy = DataSort.Natural;
            // Contains '%', so fractions are passed unscaled, e.g. 0.125, rather than multiplied
            // to 12.5.
            this.PercentageFormat = "{0.00%}";
            this.ShowGroupNameOnLabel = true;
            this.ShowGroupNameOnLegend = true;
        }
        #endregion


        #region Execute
        /// <summary>
        /// Order matters: the data set must exist before createChartFromDataSet reads
        /// DataSet.IsStackedMap and its values.
        /// </summary>
        protected internal override void Execute(object sourceObject)
        {
            // Only Chart macros load their own map here; for any other macro type DataSet must
            // already have been assigned.
            if (this.Type == MacroType.Chart)
                this.DataSet = _rptProcessor.GetAggregateNameValueMap(this._blockDetail);
            
            this.executeComponents(sourceObject);

            // Renders the chart and inserts the image into the report output; nothing is returned.
            this.createChartFromDataSet(sourceObject);
        }
        #endregion


        #region Properties
        /// <summary>
        /// The aggregated Dataset
        /// </summary>
        public AggregateNameValueMap DataSet { get; internal set; }

        public int Width { get; internal set; }

        public int Height { get; internal set; }

        public string Title { get; internal set; }

        public string GroupByField { get; internal set; }

        public string OtherBucketLegend { get; internal set; }

        /// <summary>
        /// Replaces an empty group key in labels and legends; it has no default, so it stays null
        /// unless set.
        /// </summary>
        public string BlankLegendText { get; internal set; }

        public string LegendHeading { get; internal set; }

        /// <summary>
        /// When set, the count shown in labels, legends and the title is passed through
        /// FormatToSpecification; the point's Y value is always the raw number.
        /// </summary>
        public string ValueFormat { get; internal set; }

        public string PercentageFormat { get; internal set; }

        /// <summary>
        /// In the basic loader, any group whose value is below this is folded into the "other"
        /// point instead of getting its own slice; the default of 0 keeps every non-negative value.
        /// </summary>
        public decimal MinimumBucketSize { get; internal set; }

        public bool ShowCountOnLabel { get; internal set; }

        public bool ShowCountOnLegend { get; internal set; }

        public bool ShowCountOnTitle { get; internal set; }

        public bool ShowGroupNameOnLabel { get; internal set; }

        public bool ShowGroupNameOnLegend { get; internal set; }

        public bool SuppressLabels { get; internal set; }

        public bool SuppressLegend { get; internal set; }

        public bool SuppressTitle { get; internal set; }

        public bool ShowPercentageOnLabel { get; internal set; }

        public bool ShowPercentageOnLegend { get; internal set; }

        public bool ShowPercentageOnTitle { get; internal set; }

        /// <summary>
        /// Applied to the basic series and to the rebuilt stacked series; only Bar and Candlestick
        /// also receive PointWidth.
        /// </summary>
        public SeriesChartType ChartType { get; internal set; }

        /// <summary>
        /// Used only by the basic loader; stacked series keep their key order.
        /// </summary>
        public DataSort SortDataBy { get; internal set; }

        public bool Enable3D { get; internal set; }

        /// <summary>
        /// Explodes every basic point whose value equals the largest kept value, so ties are all
        /// exploded.
        /// </summary>
        public bool ExplodeHighest { get; internal set; }

        public bool ExplodeLowest { get; internal set; }

        /// <summary>
        /// Written as the "PointWidth" custom attribute, and only for Bar and Candlestick charts.
        /// </summary>
        public decimal PointWidth { get; internal set; }

        /// <summary>
        /// Null leaves the axis label setting untouched; true or false is copied into
        /// LabelStyle.IsEndLabelVisible.
        /// </summary>
        public bool? IsXAxisEndLabelVisible { get; internal set; }

        public bool? IsYAxisEndLabelVisible { get; internal set; }

        /// <summary>
        /// String format for the X Axis
        /// </summary>
        public string XAxisFormatString { get; internal set; }

        /// <summary>
        /// String format for the Y Axis
        /// </summary>
        public string YAxisFormatString { get; internal set; }

        public string XAxisTitle { get; internal set; }

        public string YAxisTitle { get; internal set; }

        /// <summary>
        /// Applied to the chart's BorderSkin whenever set, independent of the border color.
        /// </summary>
        public BorderSkinStyle? BorderSkinStyle { get; internal set; }

        public GradientStyle? GradientStyle { get; internal set; }

        public ChartDashStyle? BorderDashStyle { get; internal set; }

        /// <summary>
        /// Cast to int when applied, and used only when BorderColor is also set.
        /// </summary>
        public long? BorderWidth { get; internal set; }

        public System.Drawing.Color? BackgroundColor { get; internal set; }

        public System.Drawing.Color? BorderColor { get; internal set; }

        /// <summary>
        /// Takes effect only when set; XAxisMax is applied only together with it.
        /// </summary>
        public double? XAxisMin { get; internal set; }

        public double? XAxisMax { get; internal set; }

        public double? YAxisMin { get; internal set; }

        public double? YAxisMax { get; internal set; }
        #endregion


        #region Methods
        /// <summary>
        /// Method to add Properties
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddProperty(string name, string value)
        {
            // Duplicates are kept in the list; when they are applied later, each overwrites the
            // previous value for that name.
            KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(name, value);
            this._listProperties.Add(kvp);
        }

        /// <summary>
        /// Method to set Exploded Sections
        /// </summary>
        /// <param name="name"></param>
        public void AddExplodedSection(string name)
        {
            // Stored raw; prefixes are resolved against the source object only when the basic
            // series is loaded.
            this._listExplodedSections.Add(name);
        }

        /// <summary>
        /// Method to createChartFromDataSet
        /// </summary>
        /// <param name="sourceObject"></param>
        protected void createChartFromDataSet(object sourceObject)
        {
            // The chart is built off-screen and only used to draw a bitmap; it is never shown.
            Chart newChart = new Chart();
            ChartArea newArea = new ChartArea();

            //begin initialization
            ((System.ComponentModel.ISupportInitialize)(newChart)).BeginInit();

            // A gradient style has no effect on its own; it is applied only together with a
            // background color.
            if (this.BackgroundColor.HasValue)
            {
                newChart.BackColor = this.BackgroundColor.Value;

                if (this.GradientStyle.HasValue)
                {
                    newChart.BackGradientStyle = this.GradientStyle.Value;
                }
            }

            //sets the border attributes, if it has a border color
            if (this.BorderColor.HasValue)
            {
                // Width and dash style form a chain: width needs a color, and dash style needs
                // both.
                newChart.BorderlineColor = this.BorderColor.Value;
                if (this.BorderWidth.HasValue)
                {
                    newChart.BorderlineWidth = (int)this.BorderWidth.Value;
                    if (this.BorderDashStyle.HasValue)
                    {
                        newChart.BorderlineDashStyle = this.BorderDashStyle.Value;
                    }
                }
            }

            if (this.BorderSkinStyle.HasValue)
            {
                newChart.BorderSkin.SkinStyle = this.BorderSkinStyle.Value;
            }

            // Null leaves the title unset, while an empty string is still assigned.
            if (this.YAxisTitle != null )
            {
                newArea.AxisY.Title = this.YAxisTitle;
            }

            if (this.XAxisTitle != null)
            {
                newArea.AxisX.Title = this.XAxisTitle;
            }

            // The X range is set only when XAxisMin is given, and XAxisMax is applied when it is
            // also set.
            if (this.XAxisMin != null)
            {
                newArea.AxisX.Minimum = this.XAxisMin.Value;
                if (this.XAxisMax != null)
                    newArea.AxisX.Maximum = this.XAxisMax.Value;
            }

            // The same pairing applies to the Y range: the Y maximum is applied only when set.
            if (this.YAxisMin != null)
            {
                newArea.AxisY.Minimum = this.YAxisMin.Value;
                if (this.YAxisMax != null)
                    newArea.AxisY.Maximum = this.YAxisMax.Value;
            }

            // Series refer to this area by the literal "ChartArea", so the name must stay in step
            // with the loaders.
            newArea.Name = "ChartArea";
            newChart.ChartAreas.Add(newArea);

            if (!this.SuppressLegend)
            {
                Legend legend1 = new Legend();
                // Basic series bind to this legend through the literal "Legend1".
                legend1.Name = "Legend1";
                legend1.Title = this.LegendHeading;
                newChart.Legends.Add(legend1);
            }

            newChart.Name = "chartControl";
            newChart.Size = new Size(this.Width, this.Height);
            newChart.TabIndex = 0;
            newChart.Text = "chart";
            // Filled by whichever loader runs (through ref) with the sum of every value in the
            // map, and used only for the title count.
            decimal totalAmount = 0.0M;
            Series[] series = null;

            //sets the label settings, if any are specified
            if (this.IsXAxisEndLabelVisible != null)
                newArea.AxisX.LabelStyle.IsEndLabelVisible = this.IsXAxisEndLabelVisible.Value;

            if (this.IsYAxisEndLabelVisible != null)
                newArea.AxisY.LabelStyle.IsEndLabelVisible = this.IsYAxisEndLabelVisible.Value;

            // Empty and null formats both leave the axis default in place.
            if (StringUtils.IsNotNullOrEmpty(this.XAxisFormatString))
                newArea.AxisX.LabelStyle.Format = this.XAxisFormatString;

            if (StringUtils.IsNotNullOrEmpty(this.YAxisFormatString))
                newArea.AxisY.LabelStyle.Format = this.YAxisFormatString;

            // A stacked map is rebuilt into fresh series. Only the Y values and the legend
            // survive, and each point of the first series takes its AxisLabel from the matching
            // point's Tag. Labels, per-point legend text and Legend binding from
            // loadChartFromStackedDataSet are dropped, and this.ChartType replaces StackedBar.
            if (this.DataSet.IsStackedMap)
            {
                // The loader returns one series per secondary key, each with one point per primary
                // key in the same order, so points line up by index across series.
                Series[] tempSeries = this.loadChartFromStackedDataSet(ref totalAmount);
                series = new Series[tempSeries.Length];
                for (int iter = 0; iter < series.Length; iter++)
                {
                    Series newSeries = new Series();
                    // setSeriesForChartType runs again in the loop below; it only rewrites the
                    // same attribute, so the double call is harmless.
                    this.setSeriesForChartType(newSeries);
                    newSeries.ChartArea = "ChartArea";
                    newSeries.ChartType = this.ChartType;
                    series[iter] = newSeries;

                    Series origSeries = tempSeries[iter];
                    
                    // origSeries.Legend holds the secondary key, because the loader overwrites the
                    // "Legend1" binding with it.
                    newSeries.LegendText = origSeries.Legend;

                    foreach (DataPoint dataPoint in origSeries.Points)
                    {
                        // Only the numeric Y value is copied; the Tag, Label and LegendText of the
                        // original point are left behind.
                        newSeries.Points.AddY(dataPoint.YValues[0]);

                        if (iter == 0)
                        {
                            // Because every series shares the primary-key order, labelling the
                            // first series' points names each category on the axis; Tag holds the
                            // primary key here.
                            newSeries.Points[newSeries.Points.Count - 1].AxisLabel = dataPoint.Tag.ToString();
                        }
                    }
                }
            }
            else
            {
                series = this.loadChartFromBasicDataSet(sourceObject, ref totalAmount);
            }

            // 3D is applied to the area for both data set kinds.
            newArea.Area3DStyle.Enable3D = this.Enable3D;

            foreach (Series newSeries in series)
            {
                this.setSeriesForChartType(newSeries);
                newChart.Series.Add(newSeries);

                // @AddProperty
                foreach (KeyValuePair<string, string> property in this._listProperties)
                    newSeries[property.Key] = property.Value;
            }
       
            if (!this.SuppressTitle)
            {
                String countString = "";

                if (StringUtils.IsNotNullOrEmpty(this.ValueFormat))
                {
                    // With no ValueFormat, a whole-number map shows, for example, 1200.00 as
                    // "1200" through "0.##"; otherwise decimal.ToString keeps the stored scale.
                    countString = this.FormatToSpecification(totalAmount.ToString(), this.ValueFormat, true).ToString();
                }
                else
                {
                    // Whole-number maps are trimmed with "0.##"; other maps keep the decimal's
                    // full stored form.
                    countString = this.DataSet.ContainsOnlyWholeNumbers ? totalAmount.ToString("0.##") : totalAmount.ToString();
                }

                Title titleObj = new Title();
                titleObj.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                titleObj.Name = "Title";

                // The count is appended in parentheses only when ShowCountOnTitle is set, e.g.
                // "Sales (1200)".
                titleObj.Text = this.Title + (this.ShowCountOnTitle ? " (" + countString + ")" : "");
                newChart.Titles.Add(titleObj);
            }

            ((System.ComponentModel.ISupportInitialize)(newChart)).EndInit();
            //end initialization

            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            // The bitmap uses the same Width and Height as the chart, so the whole control is
            // captured without scaling.
            newChart.DrawToBitmap(bitmap, new Rectangle(0, 0, this.Width, this.Height));
            // The block title is passed along with the image.
            this._rptProcessor.InsertImageString(bitmap, this.Title, "");

        }

        /// <summary>
        /// Every other chart type is left without a PointWidth attribute.
        /// </summary>
        private void setSeriesForChartType(Series series)
        {
            switch (this.ChartType)
            {
                case SeriesChartType.Bar:
                case SeriesChartType.Candlestick:
                    series["PointWidth"] = this.PointWidth.ToString();
                    break;
            }
        }

        /// <summary>
        /// Method to loadChartFromBasicDataSet
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="totalAmount"></param>
        /// <returns></returns>
        protected Series[] loadChartFromBasicDataSet(object sourceObject, ref decimal totalAmount)
        {
            // The flat map always produces exactly one series, holding one point per kept key plus
            // at most one "other" point.
            Series newSeries = new Series();
            newSeries.ChartArea = "ChartArea";
            newSeries.ChartType = this.ChartType;

            if (!this.SuppressLegend)
                newSeries.Legend = "Legend1";

            newSeries.Name = "Series";
            // The total includes the reserved other key and every below-minimum value, so all
            // percentages are shares of the full map.
            totalAmount = 0.0M;
            foreach (decimal val in this.DataSet.Values)
            {
                totalAmount += val;
            }

            decimal otherAmount = 0.0M;
            // Pre-pooled "other" value from the map, if present; small groups found below are
            // added on top of it.
            this.DataSet.TryGetValue(this._otherBucketLit, out otherAmount);
            List<DataPoint> dataPointlist = new List<DataPoint>();
            // These start at 0 and decimal.MaxValue so the first kept value replaces them; with no
            // points, minval stays at MaxValue and ExplodeLowest matches nothing.
            decimal maxval = 0.0M;
            decimal minval = decimal.MaxValue;
            foreach (string key in this.DataSet.Keys)
            {
                if (key != this._otherBucketLit)
                {
                    string formatedKeyText = key;
                    decimal valueFound = this.DataSet[key];
                    if (key.Length == 0)
                    {
                        formatedKeyText = this.BlankLegendText;
                    }

                    // Example: with MinimumBucketSize 5 and values A=3, B=10, A adds 3 to
                    // otherAmount and gets no point, and B becomes a point with minval = maxval =
                    // 10.
                    if (valueFound < this.MinimumBucketSize)
                    {
                        otherAmount += valueFound;
                    }
                    else
                    {

                        // Min and max track only kept slices here; the other bucket is compared
                        // later, once its total is final.
                        if (valueFound < minval)
                        {
                            minval = valueFound;
                        }
                        if (valueFound > maxval)
                        {
                            maxval = valueFound;
                        }
                        String percentageString = "";

                        if (this.ShowPercentageOnLabel || this.ShowPercentageOnLegend)
                        {
                            decimal fraction = 0.0M;
                            // When all values sum to zero the fraction stays zero.
                            if (totalAmount != 0.0M)
                                fraction = valueFound / totalAmount;
                            // A format without '%' gets the fraction scaled by 100, so 0.125
                            // becomes 12.5.
                            if (this.PercentageFormat.IndexOf("%") == -1)
                                fraction *= 100;
                            percentageString = this.FormatToSpecification(fraction.ToString(), this.PercentageFormat, true).ToString();
                        }
                        string dataText = this.DataSet.ContainsOnlyWholeNumbers ? valueFound.ToString("0.##") : valueFound.ToString();

                        // The point's Y value is parsed from the unformatted number; ValueFormat
                        // is applied only afterwards, to the display text.
                        DataPoint dp = new DataPoint(0, dataText);

                        if (StringUtils.IsNotNullOrEmpty(this.ValueFormat))
                        {
                            dataText = this.FormatToSpecification(dataText, this.ValueFormat, true).ToString();
                        }

                        // Tag keeps the group name (or BlankLegendText) so that explode matching
                        // and axis labels can find the point after sorting.
                        dp.Tag = formatedKeyText;
                        if (StringUtils.IsNullOrEmpty(formatedKeyText) && StringUtils.IsNotNullOrEmpty(this.BlankLegendText))
                        {
                            formatedKeyText = this.BlankLegendText;
                        }

                        // The group name and the count or percentage are combined by formatTitle,
                        // e.g. "East (40 - 20.00%)".
                        string labelText = this.formatTitle(formatedKeyText, dataText, percentageString, this.ShowGroupNameOnLabel, this.ShowCountOnLabel, this.ShowPercentageOnLabel);
                        dp.Label = this.SuppressLabels ? "" : labelText;
                        
                        // For Bar charts the category label is the full label text, even when
                        // SuppressLabels hides the on-bar label.
                        if (this.ChartType == SeriesChartType.Bar)
                            dp.AxisLabel = labelText;

                        labelText = this.formatTitle(formatedKeyText, dataText, percentageString, this.ShowGroupNameOnLegend, this.ShowCountOnLegend, this.ShowPercentageOnLegend);
                        dp.LegendText = this.SuppressLegend ? "" : labelText;                        

                        dataPointlist.Add(dp);
                    }
                }
            }
            // The other point appears only when the pooled total is positive, so a zero or
            // negative remainder is dropped.
            if (otherAmount > 0.0M)
            {
                String percentageString = "";

                if (this.ShowPercentageOnLabel || this.ShowPercentageOnLegend)
                {
                    decimal fraction = 0.0M;
                    fraction = otherAmount / totalAmount;
                    if (this.PercentageFormat.IndexOf("%") == -1)
                        fraction *= 100;
                    percentageString = this.FormatToSpecification(fraction.ToString(), this.PercentageFormat, true).ToString();
                }

                if (otherAmount < minval)
                {
                    minval = otherAmount;
                }
                if (otherAmount > maxval)
                {
                    maxval = otherAmount;
                }

                // Built in the same way as a regular slice: raw number for the Y value,
                // ValueFormat only for the text.
                String countString = this.DataSet.ContainsOnlyWholeNumbers ? otherAmount.ToString("0.##") : otherAmount.ToString();

                DataPoint dp = new DataPoint(0, countString);

                if (StringUtils.IsNotNullOrEmpty(this.ValueFormat))
                {
                    countString = this.FormatToSpecification(countString, this.ValueFormat, true).ToString();
                }

                // Matches the other point by OtherBucketLegend when it is listed as an exploded
                // section.
                dp.Tag = this.OtherBucketLegend;

                var labelText = this.formatTitle(this.OtherBucketLegend, countString, percentageString, this.ShowPercentageOnLabel, this.ShowCountOnLabel, this.ShowPercentageOnLabel);
                dp.Label = this.SuppressLabels ? "" : labelText;

                labelText = this.formatTitle(this.OtherBucketLegend, countString, percentageString, this.ShowPercentageOnLegend, this.ShowCountOnLegend, this.ShowPercentageOnLegend);
                dp.LegendText = this.SuppressLegend ? "" : labelText;

                if (this.ChartType == SeriesChartType.Bar)
                    dp.AxisLabel = labelText;

                dataPointlist.Add(dp);
            }

            //@SortBy
            if (this.SortDataBy == DataSort.Legend)
            {
                dataPointlist.Sort(compareByLegend);
            }
            else if (this.SortDataBy == DataSort.Value)
            {
                dataPointlist.Sort(compareByValue);
            }
            else if (this.SortDataBy == DataSort.LegendDesc)
            {
                dataPointlist.Sort(compareByLegendDesc);
            }
            else if (this.SortDataBy == DataSort.ValueDesc)
            {
                dataPointlist.Sort(compareByValueDesc);
            }

            // loading explosion sections

            List<string> list = new List<string>();
            foreach (String txt in this._listExplodedSections)
            {
                // The first character picks how each entry is resolved; the prefix itself is
                // stripped before lookup.
                if (txt[0] == '@')
                {
                    list.Add(this.getValue(sourceObject, txt.Substring(1)));
                }
                else if (txt[0] == '~' || txt[0] == '#')
                {
                    list.Add(this.ResolveMetadataValue(sourceObject, txt.Substring(1), true, false).ToString());
                }
                else
                    list.Add(txt);
            }

            foreach (DataPoint dp in dataPointlist)
            {
                // Explicit names, the lowest value and the highest value are checked
                // independently, so one point can qualify more than once with the same result.
                if (list.Count > 0 && list.Contains(Convert.ToString(dp.Tag)))
                {
                    dp["Exploded"] = "true";
                }
                // Equality with minval or maxval explodes every point that ties for the extreme.
                if (this.ExplodeLowest && Convert.ToDecimal(dp.YValues[0]) == minval)
                {
                    dp["Exploded"] = "true";
                }

                if (this.ExplodeHighest && Convert.ToDecimal(dp.YValues[0]) == maxval)
                {
                    dp["Exploded"] = "true";
                }
                // Points are added after sorting, so series order matches the chosen sort.
                newSeries.Points.Add(dp);
            }

            return new Series[] { newSeries };
        }

        /// <summary>
        /// Builds "group (count - percent)", "group (count)", "group (percent)" or just "group"
        /// from the flags given. With the group hidden, the parentheses are dropped, e.g. "40 -
        /// 20.00%". When nothing would be shown, it returns a single space instead of an empty
        /// string.
        /// </summary>
        private string formatTitle(string groupName, string strAmount, string strPercentage, bool showGroupName, bool showCount, bool showPercentage)
        {
            String retString = "";
            String groupString = "";
            String groupStringBegin = "";
            String groupStringEnd = "";

            if (showGroupName)
            {
                groupString = groupName;
                groupStringBegin = " (";
                groupStringEnd = ")";
            }
            // Uses the non-short-circuit &, which gives the same result as && for two plain bools.
            if (showCount & showPercentage)
            {
                retString = groupString + groupStringBegin + strAmount + " - " + strPercentage + groupStringEnd;
            }
            else if (showCount)
            {
                retString = groupString + groupStringBegin + strAmount + groupStringEnd;
            }
            else if (showPercentage)
            {
                retString = groupString + groupStringBegin + strPercentage + groupStringEnd;
            }
            else if (showGroupName)
            {
                retString = groupName;
            }

            if (!retString.Equals(""))
                return retString;

            return " ";
        }

        /// <summary>
        /// Method to loadChartFromStackedDataSet
        /// </summary>
        /// <param name="totalAmount"></param>
        /// <returns></returns>
        protected Series[] loadChartFromStackedDataSet(ref decimal totalAmount)
        {
            // The cast is made once; the totals and lookups below still go through this.DataSet.
            AggregateStackedNameValueMap dataSet = this.DataSet as AggregateStackedNameValueMap;

            List<Series> series = new List<Series>();
            totalAmount = 0.0M;
            
            // The total is taken over every compound value, so percentages are shares of the whole
            // grid rather than of one bar.
            foreach (decimal val in this.DataSet.Values)
            {
                totalAmount += val;
            }

            decimal maxval = 0.0M;
            decimal minval = decimal.MaxValue;
            
            // Creates one StackedBar series per secondary key, in SecondaryKeys order; this order
            // is the index used below.
            foreach (string secondaryKey in dataSet.SecondaryKeys.Keys)
            {
                Series newSeries = new Series();
                newSeries.ChartArea = "ChartArea";
                newSeries.ChartType = SeriesChartType.StackedBar;

                if (!this.SuppressLegend)
                    newSeries.Legend = "Legend1";

                newSeries.Name = "Series_" + secondaryKey;
                newSeries.Label = secondaryKey;
                // Overwrites the "Legend1" binding with the secondary key, which
                // createChartFromDataSet then reads back as the legend text.
                newSeries.Legend = secondaryKey;
                series.Add(newSeries);
            }

            foreach (string key in dataSet.PrimaryKeys.Keys)
            {
                // Resets for each primary key so the n-th secondary key always lands in the n-th
                // series.
                int iter = 0;

                foreach (string secondaryKey in dataSet.SecondaryKeys.Keys)
                {
                    Series newSeries = series[iter++];

                    // The value for each pair is looked up by a compound key built by the map
                    // itself.
                    string compoundKey = dataSet.MakeKey(key, secondaryKey);
                    string formatedKeyText = key;
                    decimal valueFound = 0.0M;
                    // A point is added for every primary/secondary pair whether or not the lookup
                    // finds a value, keeping all series the same length.
                    this.DataSet.TryGetValue(compoundKey, out valueFound);

                    if (compoundKey.Length == 0)
                    {
                        formatedKeyText = this.BlankLegendText;
                    }

                    if (valueFound < minval)
                    {
                        minval = valueFound;
                    }
                    if (valueFound > maxval)
                    {
                        maxval = valueFound;
                    }

                    String percentageString = "";

                    if (this.ShowPercentageOnLabel || this.ShowPercentageOnLegend)
                    {
                        decimal fraction = 0.0M;
                        fraction = valueFound / totalAmount;
                        if (this.PercentageFormat.IndexOf("%") == -1)
                            fraction *= 100;
                        percentageString = this.FormatToSpecification(fraction.ToString(), this.PercentageFormat, true).ToString();
                    }

                    // Same pattern as the basic loader: the raw number feeds the Y value, and the
                    // formatted text goes only into labels.
                    String countString = this.DataSet.ContainsOnlyWholeNumbers ? valueFound.ToString("0.##") : valueFound.ToString();

                    DataPoint dp = new DataPoint(0, countString);

                    if (StringUtils.IsNotNullOrEmpty(this.ValueFormat))
                    {
                        countString = this.FormatToSpecification(countString, this.ValueFormat, true).ToString();
                    }
                    // Tag holds the primary key, which createChartFromDataSet turns into the
                    // category axis label.
                    dp.Tag = formatedKeyText;

                    if (this.SuppressLabels)
                    {
                        dp.Label = "";
                    }
                    else
                    {
                        dp.Label = this.formatTitle(formatedKeyText, countString, percentageString, this.ShowGroupNameOnLabel, this.ShowCountOnLabel, this.ShowPercentageOnLabel);
                    }

                    if (this.SuppressLegend)
                    {
                        dp.LegendText = "";
                    }
                    else
                    {
                        dp.LegendText = this.formatTitle(formatedKeyText, countString, percentageString, this.ShowGroupNameOnLegend, this.ShowCountOnLegend, this.ShowPercentageOnLegend);
                    }
                    newSeries.Points.Add(dp);
                }
            }

            return series.ToArray();
        }
        #endregion


        #region Sorter methods

        private static int compareByLegend(DataPoint dp1, DataPoint dp2)
        {
            // Ordinal-by-culture string comparison of the legend texts; they are empty when
            // SuppressLegend is set.
            return dp1.LegendText.CompareTo(dp2.LegendText);
        }

        private static int compareByValue(DataPoint dp1, DataPoint dp2)
        {
            // Compares the first Y value as a double, giving ascending numeric order.
            return dp1.YValues[0].CompareTo(dp2.YValues[0]);
        }

        private static int compareByLegendDesc(DataPoint dp1, DataPoint dp2)
        {
            // The arguments are swapped relative to compareByLegend to reverse the order.
            return dp2.LegendText.CompareTo(dp1.LegendText);
        }

        private static int compareByValueDesc(DataPoint dp1, DataPoint dp2)
        {
            // The arguments are swapped to sort values from largest to smallest.
            return dp2.YValues[0].CompareTo(dp1.YValues[0]);
        }
    #endregion
    }
}

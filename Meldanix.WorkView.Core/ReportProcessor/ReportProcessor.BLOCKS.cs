using System;
using System.Configuration;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms.DataVisualization.Charting;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common.Core.WorkView;
using System.Drawing;
using System.Windows.Forms;
using Meldanix.Core;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.WorkView;
using Meldanix.Workflow;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	#region ChartSetting Block

    /// <summary>
    /// <!--@Setting(<SettingName>, <SettingValue>)-->
    /// Causes the engine to tweak the chart in some way. For example, setting the type
    /// of the chart, or perhaps some part of the data.
    /// </summary>
    internal class ChartSetting : TemplateBlock
    {
        /// <summary>
        /// Initializes a new instance of the ChartSetting class.
        /// </summary>
        /// <param name="parent">The parent TemplateBlock.</param>
        /// <param name="macro">The macro to process into this ChartSetting.</param>
        internal ChartSetting(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.Setting, blockParameters)
        {
            // Null when the parent is not a ChartBlock; every setting in Execute then dereferences
            // it, so a Setting macro here must sit directly inside a chart block.
            _chartParent = parent as ChartBlock;
            parseForParameters(macro);
        }
        private ChartBlock _chartParent;

        /// <summary>
        /// Performs the action associated with this block on the supplied data.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        protected internal override void Execute(object sourceObject)
        {
            // _settingName is matched against lower-case literals only, so any case folding has to
            // happen before this point. An unrecognised name matches no case and is silently
            // ignored.
            switch (_settingName)
            {
                case "charttype":
                    // The enum is parsed case-insensitively, so "pie" and "Pie" both work. An
                    // unknown name throws, which aborts the whole chart rather than falling back
                    // to a default.
                    _chartParent.ChartType = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), _settingValue.Trim(), true);
                    break;
                case "chartwidth":
                    _chartParent.Width = Convert.ToInt32(_settingValue);
                    break;
                case "chartheight":
                    _chartParent.Height = Convert.ToInt32(_settingValue);
                    break;

                case "minimumbucketsize":
                    _chartParent.MinimumBucketSize = Convert.ToInt64(_settingValue);
                    break;
                case "showcounton":
                    // Parts are matched after trimming and lower-casing, and unknown parts are
                    // skipped. Flags are only ever set to true here, so a later ShowCountOn cannot
                    // turn off one set by an earlier one.
                    foreach (string part in _valueParts)
                    {
                        switch (part.Trim().ToLower())
                        {
                            case "label":
                            case "labels":
                                _chartParent.ShowCountOnLabel = true;
                                break;
                            case "legend":
                                _chartParent.ShowCountOnLegend = true;
                                break;
                            case "title":
                                _chartParent.ShowCountOnTitle = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "suppress":
                    foreach (string part in _valueParts)
                    {
                        switch (part.Trim().ToLower())
                        {
                            case "label":
                            case "labels":
                                _chartParent.SuppressLabels = true;
                                break;
                            case "legend":
                                _chartParent.SuppressLegend = true;
                                break;
                            case "title":
                                _chartParent.SuppressTitle = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "showpercentageon":
                    foreach (string part in _valueParts)
                    {
                        switch (part.Trim().ToLower())
                        {
                            case "label":
                            case "labels":
                                _chartParent.ShowPercentageOnLabel = true;
                                break;
                            case "legend":
                                _chartParent.ShowPercentageOnLegend = true;
                                break;
                            case "title":
                                _chartParent.ShowPercentageOnTitle = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "showgroupnameon":
                    // Unlike the other "show" settings, this one first clears both flags. That
                    // makes the listed parts the complete set: "ShowGroupNameOn(legend)" turns
                    // labels off as well as turning the legend on.
                    _chartParent.ShowGroupNameOnLabel = false;
                    _chartParent.ShowGroupNameOnLegend = false;
                    foreach (string part in _valueParts)
                    {
                        switch (part.Trim().ToLower())
                        {
                            case "label":
                            case "labels":
                                _chartParent.ShowGroupNameOnLabel = true;
                                break;
                            case "legend":
                                _chartParent.ShowGroupNameOnLegend = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "datasource":
                case "chartdata":
                    // Only FilterAsChart blocks carry a DataSource, and the cast below relies on
                    // this Type check having passed.
                    if (_chartParent.Type != MacroType.FilterAsChart)
                    {
                        throw new Exception("ChartData can only be specified in FIlterAsChart blocks");
                    }
                    ((FilterAsChartBlock)_chartParent).DataSource = _settingValue.Trim();
                    break;
                case "valueformat":
                    _chartParent.ValueFormat = _settingValue.Trim().ToLower();
                    break;
                case "percentageformat":
                    _chartParent.PercentageFormat = _settingValue.Trim().ToLower();
                    break;
                case "groupbyattribute":
                case "chartgroupbyattribute":
                    // Joins the parts back into a comma list, for example parts "Status", "Owner"
                    // give "Status,Owner". The parts themselves are not trimmed.
                    long valCount = 0;
                    string sGroupby = "";
                    foreach (string field in _valueParts)
                    {
                        if (valCount++ > 0)
                        {
                            sGroupby += ",";
                        }
                        sGroupby += field;
                    }
                    _chartParent.GroupByField = sGroupby;
                    break;
                case "charttitle":
                    _chartParent.Title = _settingValue.Trim();
                    break;
                case "legendheading":
                    _chartParent.LegendHeading = _settingValue.Trim();
                    break;
                case "datasort":
                    // The trimmed, lower-cased value is written back into _settingValue, so a
                    // later Execute sees the normalised form. An empty value throws on the index.
                    // Only the first letter after an optional '-' matters: "v..." sorts by value
                    // and anything else sorts by group, so "-value" gives ValueDescending and
                    // "group" gives Group. A lone "-" throws on index 1.
                    _settingValue = _settingValue.Trim().ToLower();
                    if (_settingValue[0] == '-')
                    {
                        _chartParent.SortDataBy = (_settingValue[1] == 'v' ? DataSort.ValueDescending : DataSort.GroupDescending);
                    }
                    else
                    {
                        _chartParent.SortDataBy = (_settingValue[0] == 'v' ? DataSort.Value : DataSort.Group);
                    }
                    break;
                case "blanklegendtext":
                    _chartParent.BlankLegendText = _settingValue.Trim();
                    break;
                case "setchartproperty":
                    // Needs at least two parts, or the index throws.
                    _chartParent.AddProperty(_valueParts[0], _valueParts[1]);
                    break;
                case "displayin3d":
                    _chartParent.Enable3D = true;
                    break;
                case "explodehighest":
                    _chartParent.ExplodeHighest = true;
                    break;
                case "explodelowest":
                    _chartParent.ExplodeLowest = true;
                    break;
                case "explode":
                    _chartParent.AddExplodedSection(_settingValue.Trim());
                    break;
                case "axislabelformat":
                    // A format with fewer than two parts is ignored. Only the first character of
                    // the axis part is checked, so "x", "X" and "xaxis" all select the X axis. Any
                    // other axis letter is ignored.
                    if (ValueParts.Length >= 2)
                    {
                        string sFormat = ValueParts[1];
                        // A leading quote is taken to mean a closing quote as well, so both ends
                        // are removed: "\"#,0\"" becomes #,0. An empty format string throws on the
                        // index.
                        if (sFormat[0] == '\"')
                        {
                            sFormat = sFormat.Substring(1, sFormat.Length - 2);
                        }
                        if (ValueParts[0][0] == 'X' || ValueParts[0][0] == 'x')
                        {
                            _chartParent.XAxisFormatString = sFormat;
                        }
                        else if (ValueParts[0][0] == 'Y' || ValueParts[0][0] == 'y')
                        {
                            _chartParent.YAxisFormatString = sFormat;
                        }
                    }
                    break;
                case "pointwidth":
                    _chartParent.PointWidth = Convert.ToDecimal(_settingValue.Trim());
                    break;
                case "backgroundcolor":
                    // The colour text is upper-cased before ColorTranslator.FromHtml, so both hex
                    // values ("#ff0000") and named colours are accepted. A gradient style that
                    // does not parse is ignored and leaves the current style.
                    _chartParent.BackgroundColor = ColorTranslator.FromHtml(ValueParts[0].ToUpper());
                    GradientStyle gStyleResult;
                    if (ValueParts.Length >= 2 && Enum.TryParse(ValueParts[1], out gStyleResult))
                    {
                        _chartParent.GradientStyle = gStyleResult;
                    }
                    break;
                case "bordercolor":
                    _chartParent.BorderColor = ColorTranslator.FromHtml(ValueParts[0].ToUpper());
                    if (ValueParts.Length >= 2)
                    {
                        // The width is converted with Convert.ToInt64, which throws on non-numeric
                        // text. An unparseable dash style, by contrast, is silently ignored.
                        _chartParent.BorderWidth = Convert.ToInt64(ValueParts[1]);
                    }
                    ChartDashStyle dashStyleResult;
                    if (ValueParts.Length >= 3 && Enum.TryParse(ValueParts[2], out dashStyleResult))
                    {
                        _chartParent.BorderDashStyle = dashStyleResult;
                    }
                    break;
                case "borderskinstyle":
                    BorderSkinStyle result;
                    // TryParse here is case-sensitive, so the skin style name must match the enum
                    // member's casing. A mismatch is silently ignored.
                    if (Enum.TryParse(ValueParts[0], out result))
                    {
                        _chartParent.BorderSkinStyle = result;
                    }
                    break;
                case "axistitle":
                    // Both parts are required, or the index throws. Only the first character
                    // selects the axis.
                    if (ValueParts[0][0] == 'X' || ValueParts[0][0] == 'x')
                    {
                        _chartParent.XAxisTitle = ValueParts[1];
                    }
                    else if (ValueParts[0][0] == 'Y' || ValueParts[0][0] == 'y')
                    {
                        _chartParent.YAxisTitle = ValueParts[1];
                    }
                    break;
                case "suppressendlabel":
                    if (ValueParts[0][0] == 'X' || ValueParts[0][0] == 'x')
                    {
                        _chartParent.IsXAxisEndLabelVisible = false;
                    }
                    else if (ValueParts[0][0] == 'Y' || ValueParts[0][0] == 'y')
                    {
                        _chartParent.IsYAxisEndLabelVisible = false;
                    }
                    break;
                case "axisrange":
                    // The minimum and maximum are converted before the axis is checked, so bad
                    // numbers throw even when the axis letter is unrecognised. With fewer than
                    // three parts the setting is ignored.
                    if (ValueParts.Length >= 3)
                    {
                        double min = Convert.ToDouble(ValueParts[1]);
                        double max = Convert.ToDouble(ValueParts[2]);
                        if (ValueParts[0][0] == 'X' || ValueParts[0][0] == 'x')
                        {
                            _chartParent.XAxisMin = min;
                            _chartParent.XAxisMax = max;

                        }
                        else if (ValueParts[0][0] == 'Y' || ValueParts[0][0] == 'y')
                        {
                            _chartParent.YAxisMin = min;
                            _chartParent.YAxisMax = max;
                        }
                    }
                    break;
            }
        }
    }

    #endregion

    #region ConditionalBlockBase Block

    /// <summary>
    /// Base class for processing and rendering conditional macros.
    /// </summary>
    /// <example>
    /// <!--@Assign($imPattern)-->
    /// <!--@&lt;&lt;status&gt;&gt;-->
    /// </example>
    internal abstract class ConditionalBlockBase : TemplateBlock
    {
        /// <summary>
        /// These fields cache the parsed condition for the life of the block. The two
        /// conditionIsTrue overloads test different fields (_left and _right) to decide whether
        /// parsing is needed, so one block should only ever use one overload.
        /// </summary>
        protected string _left;
        protected string _right;
        protected string _op;

        /// <summary>
        /// Initializes a new instance of the ConditionalBlockBase class.
        /// </summary>
        /// <param name="parent">The parent TemplateBlock.</param>
        /// <param name="macroType">The macro type of this block</param>
        /// <param name="blockParameters">The parameters (if any) associated with this conditional macro.</param>
        internal ConditionalBlockBase(TemplateBlock parent, MacroType macroType, string blockParameters)
            : base(parent, macroType, blockParameters)
        {
        }

        /// <summary>
        /// Evaluates the conditional from the operation enclosed in parens.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        /// <returns>Result of evaluating conditional contained in the parens.</returns>
        protected bool conditionIsTrue(object sourceObject)
        {
            // Parse the conditional one time.
            if (_left == null)
            {
                // Look for <, >, <>, =, <=, or >=
                string s = _blockDetail;
                // Only the first operator character is located. If the next character is also one
                // of these, it is included, giving two-character operators such as "<=", ">=",
                // "<>" and "!=". Any combination of these characters is accepted as an operator
                // text, for example "=<".
                string operators = "=!<>";
                int iOpPos = -1;
                for (int i = 0; i < s.Length; i++)
                {
                    if (operators.IndexOf(s[i]) != -1)
                    {
                        iOpPos = i;
                        break;
                    }
                }
                // With no operator, the whole expression is compared for equality with "true". For
                // example "IsOpen" becomes IsOpen = true.
                if (iOpPos == -1)
                {
                    // No comparison operators found, default to left = case insensitive "true"
                    _op = "=";
                    _right = "true";
                    _left = s;
                }
                else
                {
                    int opLen = 1;
                    // Reading iOpPos + 1 throws when the operator is the last character of the
                    // detail, as in "Status=".
                    if (operators.IndexOf(s[iOpPos + 1]) != -1)
                    {
                        opLen++;
                    }
                    _op = s.Substring(iOpPos, opLen).Trim();
                    _left = s.Substring(0, iOpPos).Trim();
                    _right = s.Substring(iOpPos + opLen).Trim();
                }
            }
            return doCompare(sourceObject, _left, _op, _right);
        }

        /// <summary>
        /// Evaluates the conditional where the expression is the right-hand operand.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        /// <param name="leftHandExpression">The left-hand expression.</param>
        /// <returns>True, if the conditional is true</returns>
        protected bool conditionIsTrue(object sourceObject, string leftHandExpression)
        {
            // Parse the conditional one time.
            if (_right == null)
            {
                // Look for <, >, <>, =, <=, or >=
                string s = _blockDetail;
                string operators = "=!<>";
                int iOpPos = -1;
                for (int i = 0; i < s.Length; i++)
                {
                    if (operators.IndexOf(s[i]) != -1)
                    {
                        iOpPos = i;
                        break;
                    }
                }
                // With no operator, the whole detail becomes the right operand of "=". For
                // example, a detail of "Open" against the left expression gives left = Open.
                int opLen = 0;
                if (iOpPos == -1)
                {
                    _op = "=";
                    iOpPos = 0;
                }
                else
                {
                    opLen = 1;
                    if (operators.IndexOf(s[iOpPos + 1]) != -1)
                    {
                        opLen++;
                    }
                    _op = s.Substring(iOpPos, opLen);
                }
                _right = s.Substring(iOpPos + opLen).Trim();
            }
            return doCompare(sourceObject, leftHandExpression, _op, _right);
        }

        /// <summary>
        /// Performs the compare as described, resolving values as it goes.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="op">The operator.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>True if the comparison is true.</returns>
        private bool doCompare(object sourceObject, string left, string op, string right)
        {
            // Both sides go through metadata resolution, so either one may be a literal or a
            // reference. The resolved runtime types then decide how the comparison is done.
            object leftVal = ResolveMetadataValue(sourceObject, left, false, false);
            object rightVal = ResolveMetadataValue(sourceObject, right, false, false);
            string compareAs = "string";
            string defaultValue = "";
            // The first match in this order wins: bool, then long, then decimal, then DateTime,
            // then double or float, otherwise string. So bool against long compares as bool. A
            // null side is replaced with the default for the chosen type. For dates the default is
            // the empty string.
            if (leftVal is bool || rightVal is bool)
            {
                compareAs = "bool";
                defaultValue = "false";
            }
            else if (leftVal is long || leftVal is Int64 || rightVal is long || rightVal is Int64)
            {
                compareAs = "int";
                defaultValue = "0";
            }
            else if (leftVal is decimal || rightVal is decimal)
            {
                compareAs = "decimal";
                defaultValue = "0.0";
            }
            else if (leftVal is DateTime || rightVal is DateTime)
            {
                compareAs = "date";
            }
            else if (leftVal is double || leftVal is float || rightVal is double || rightVal is float)
            {
                compareAs = "double";
                defaultValue = "0.0";
            }
            if (leftVal == null)
            {
                leftVal = defaultValue;
            }
            if (rightVal == null)
            {
                rightVal = defaultValue;
            }
            // Both sides are compared as strings re-parsed according to compareAs, so ToString
            // formats must be readable by CompareValues.
            return TemplateBlock.CompareValues(leftVal.ToString(), op, rightVal.ToString(), compareAs);
        }
    }

    #endregion

    #region ControlBreak Block

    /// <summary>
    /// A control break emits the Header when the tested value starts a group and the Footer when it
    /// ends, and keeps aggregate variables and an iteration count for the group.
    /// </summary>
    internal class ControlBreakBlock : TemplateBlock
    {
        /// <summary>
        /// Initializes a new instance of the ControlBreakBlock class.
        /// </summary>
        /// <param name="parent">The parent TemplateBlock.</param>
        internal ControlBreakBlock(TemplateBlock parent, string blockParameter)
            : base(parent, MacroType.ControlBreak, blockParameter)
        {
            // The modifier is split off the parameter before Source is set, so Source holds only
            // the field address and never the modifier text.
            MaintainsDataCount = true;
            string sModifier = null;
            blockParameter = getModifier(blockParameter, ref sModifier);
            Source = blockParameter.Trim();
            if (StringUtils.IsNotNullOrEmpty(sModifier))
            {
                Modifier = sModifier;
            }
        }

        /// <summary>
        /// Gets or sets the Header within this ControlBreakBlock.
        /// </summary>
        internal TemplateBlock Header { get; set; }

        /// <summary>
        /// Gets or sets the Footer within this ControlBreakBlock.
        /// </summary>
        internal TemplateBlock Footer { get; set; }

        /// <summary>
        /// Gets or sets the source of the content to be tested this ControlBreakBlock.
        /// </summary>
        public string Source { get; internal set; }

        /// <summary>
        /// Gets or sets any modifier to be applied to the source of the content to be tested this ControlBreakBlock.
        /// </summary>
        public string Modifier { get; internal set; }

        /// <summary>
        /// Gets or sets the Current Value for this control break.  
        /// This is typically allows the control-break fields to be populated later.
        /// </summary>
        public object CurrentValue { get; set; }

        /// <summary>
        /// Returns the break value for the row. A missing value is replaced by a type-based default
        /// (0, 0.0M or "") so that null and empty rows group together and formatting does not meet
        /// a null. Dates and times default to the integer 0, not to a DateTime. Any other kind of
        /// object returns null, which throws at the Modifier step when a modifier is set.
        /// </summary>
        internal object getSourceValue(object obj)
        {
            object val = null;
            if (obj is IObject)
            {
                val = ((IObject)obj).GetAttributeValueBy(Source, false);
                if (val == null)
                {
                    switch (getSourceAttributeType((IObject)obj))
                    {
                        case AttributeType.Float:
                        case AttributeType.Int:
                        case AttributeType.Long:
                        case AttributeType.Date:
                        case AttributeType.Double:
                        case AttributeType.Time:
                        case AttributeType.StateFlags:
                        case AttributeType.RepeatingInt:
                        case AttributeType.RepeatingLong:
                            val = 0; break;
                        case AttributeType.Money:
                            val = 0.0M; break;
                        default:
                            val = ""; break;
                    }
                }
            }
            else if (obj is IViewData)
            {
                val = ((IViewData)obj).GetFieldValueBy(Source);
                if (val == null)
                {
                    switch (getSourceAttributeType((IViewData)obj))
                    {
                        case AttributeType.Float:
                        case AttributeType.Int:
                        case AttributeType.Long:
                        case AttributeType.Date:
                        case AttributeType.Double:
                        case AttributeType.Time:
                        case AttributeType.StateFlags:
                        case AttributeType.RepeatingInt:
                        case AttributeType.RepeatingLong:
                            val = 0; break;
                        case AttributeType.Money:
                            val = 0.0M; break;
                        default:
                            val = ""; break;
                    }
                }
            }
            else if (obj is EntityItem)
            {
                val = ((EntityItem)obj).GetValueEx(Source);
                if (val == null)
                {
                    switch (getSourceFieldType((EntityItem)obj))
                    {
                        case EntityFieldType.Integer:
                        case EntityFieldType.Date:
                        case EntityFieldType.DateTime:
                        case EntityFieldType.Long:
                        case EntityFieldType.Decimal:
                            val = 0; break;
                        default:
                            val = ""; break;
                    }
                }
            }
            else if (obj is ReportableItem)
            {
                val = ((ReportableItem)obj)[Source];
                if (val == null)
                {
                    string sType = "";
                    // A ReportableItem can carry a type hint under the key "$__<Source>_type".
                    // Only the hint "int" yields a 0 default; everything else yields "".
                    object objType = ((ReportableItem)obj)["$__" + Source + "_type"];
                    if (objType != null)
                    {
                        sType = objType.ToString();
                    }
                    if (sType == "int")
                    {
                        val = 0;
                    }
                    else
                    {
                        val = "";
                    }
                }
            }
            if (StringUtils.IsNotNullOrEmpty(Modifier))
            {
                val = FormatToSpecification(val.ToString(), Modifier, false);
            }

            return val;
        }

        /// <summary>
        /// -1 is a sentinel meaning "not yet looked up". The type is resolved once from the first
        /// row and reused for every later row, which assumes that all rows share the same class.
        /// </summary>
        private AttributeType _attrType = AttributeType.Unknown;
        private EntityFieldType _fieldType = (EntityFieldType)(-1);

        /// <summary>
        /// returns the attribute type of the control break source, using the attribute's
        /// help text as the name to retrieve.
        /// </summary>
        /// <param name="obj">Object parameter for getting the class.</param>
        /// <returns>The AttributeType of the Control Break source attribute.</returns>
        private AttributeType getSourceAttributeType(IObject obj)
        {
            if (_attrType == AttributeType.Unknown)
            {
                IClass c = obj.Class;
                IAttribute attr = WorkViewUtility.GetLastAttributeFromDottedAddress(_rptProcessor.ProviderAccess, Session.DataSourceName, c, Source);
                if (attr != null)
                {
                    _attrType = attr.Type;
                }
                else
                {
                    throw new Exception("Unknown control break attribute: " + Source);
                }
            }
            return _attrType;
        }

        private AttributeType getSourceAttributeType(IViewData obj)
        {
            if (_attrType == AttributeType.Unknown)
            {
                IClass c = obj.GetClass();
                IAttribute attr = WorkViewUtility.GetLastAttributeFromDottedAddress(_rptProcessor.ProviderAccess, Session.DataSourceName, c, Source);
                if (attr != null)
                {
                    _attrType = attr.Type;
                }
                else
                {
                    throw new Exception("Unknown control break attribute: " + Source);
                }
            }
            return _attrType;
        }

        private EntityFieldType getSourceFieldType(EntityItem item)
        {
            if (_fieldType == (EntityFieldType)(-1))
            {
                // An unknown entity field falls back to String rather than throwing, unlike the
                // attribute lookups above.
                EntityField field = item.Type.Fields.Find(Source);
                if (field != null)
                {
                    _fieldType = field.DataType;
                }
                else
                {
                    _fieldType = EntityFieldType.String;
                }
            }
            return _fieldType;
        }


        /// <summary>
        /// Invokes the control break header to emit its text.
        /// </summary>
        /// <param name="reportProcessor">Reference back to the report processor (for context).</param>
        /// <param name="sb">The string buffer to employ when formatting.</param>
        /// <param name="obj">The data source for processing this block; often an IObject subtype.</param>
        internal void ProcessHeader(ReportProcessor reportProcessor, StringBuilder sb, object obj)
        {
            if (Header != null)
            {
                Header.Execute(obj);
            }
            // CurrentValue is taken after the header runs, so during Header.Execute it still holds
            // the previous group's value.
            CurrentValue = getSourceValue(obj);
        }

        /// <summary>
        /// Invokes the control break footer to emit its text.
        /// </summary>
        /// <param name="reportProcessor">Reference back to the report processor (for context).</param>
        /// <param name="sb">The string buffer to employ when formatting.</param>
        /// <param name="obj">The data source for processing this block; often an IObject subtype.</param>
        internal void ProcessFooter(ReportProcessor reportProcessor, StringBuilder sb, object obj)
        {
            if (Footer != null)
            {
                Footer.Execute(obj);
            }
            // The footer reads the raw value with no defaulting and no modifier. IViewData and
            // ReportableItem rows leave CurrentValue unchanged.
            if (obj is IObject)
            {
                CurrentValue = ((IObject)obj).GetAttributeValue(Source);
            }
            else if (obj is EntityItem)
            {
                CurrentValue = ((EntityItem)obj).GetValueEx(Source);
            }
        }

        /// <summary>
        /// Appends aggregate values to same-name aggregates in this object.
        /// </summary>
        /// <param name="source">The ControlBreakBlock to process</param>
        internal void AppendAggregateValues(ControlBreakBlock source)
        {
            // Rolls a nested or completed break's totals into this one. Aggregates with no
            // same-named local variable are dropped. The iteration counts are summed so that
            // counts stay consistent.
            foreach (AggregateVariable sVar in source._variables.Values)
            {
                // only aggregates
                if (sVar.IsAggregate)
                {
                    // find local variable with the same name
                    AggregateVariable lVar = _variables[sVar.Name] as AggregateVariable;
                    if (lVar != null)
                    {
                        lVar.AppendValue(sVar.Value);
                    }
                }
            }
            // update current count of this control break block
            _iterationCount += source._iterationCount;
        }

        /// <summary>
        /// Resets the value of all aggregate fields in this object to the default value.
        /// </summary>
        internal void ResetAggregates()
        {
            foreach (AggregateVariable sVar in _variables.Values)
            {
                if (sVar.IsAggregate)
                {
                    // The empty string stands for "no value yet" for every aggregate type.
                    sVar.Value = "";
                }
            }
            _iterationCount = 0;
        }

        /// <summary>
        /// Increments the number of times the block has iterated
        /// </summary>
        internal void TickCounter()
        {
            _iterationCount++;
        }

        /// <summary>
        /// Locating embedded Header and Footer blocks.
        /// </summary>
        /// <param name="sourceTemplate">Source Template</param>
        /// <returns>Load mode within this load.</returns>
        internal override long Load(string sourceTemplate)
        {
            // Header and Footer are pulled out of the component list after the base load, so they
            // run only through ProcessHeader and ProcessFooter and not as ordinary children. Only
            // the first of each is kept.
            long rc = base.Load(sourceTemplate);
            TemplateBlockList list = ExtractComponentsOfType(MacroType.Header);
            if (list.Count > 0)
            {
                Header = list[0];
            }
            list = ExtractComponentsOfType(MacroType.Footer);
            if (list.Count > 0)
            {
                Footer = list[0];
            }
            return rc;
        }
    }

    #endregion

    #region CreateFilter Block

    /// <summary>
    /// Used to create a new filter in a report, for processing later in the report.
    /// @CreateFilter(varname, className)
    /// </summary>
    internal class CreateFilterBlock : TemplateBlock
    {
        /// <summary>
        /// Initializes a new instance of the CreateFilterBlock class.
        /// </summary>
        /// <param name="parent">The parent TemplateBlock.</param>
        internal CreateFilterBlock(TemplateBlock parent, string macroBase, string blockParameters)
            : base(parent, MacroType.CreateFilter, blockParameters)
        {
            parseForParameters(macroBase);
            // Requires two parameters, a variable name and a class name, or the index throws
            // during construction.
            Name = _valueParts[0];
            ClassName = _valueParts[1];
        }

        /// <summary>
        /// Gets the class name.
        /// </summary>
        private String ClassName
        { get; set; }

        /// <summary>
        /// Performs the action associated with this block on the supplied data.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        protected internal override void Execute(object sourceObject)
        {
            // The filter is not built immediately; it is registered so the query can be
            // created on demand at the point in report generation where it is needed.
            _rptProcessor.AddDynamicFilter(this.Name, this);

        }

        /// <summary>
        /// Gets the Filter Query associated with this block.
        /// We use this to generate it on demand when we need it.
        /// </summary>
        /// <param name="sourceObject">Context for resolving metadata</param>
        /// <returns></returns>
        internal Meldanix.WorkView.IFilterQuery GetFilterQuery(object sourceObject)
        {
            // The query is built once and cached, unless SuppressCaching is set. In that case a
            // fresh query is created on every call, and the child settings are re-executed against
            // the new sourceObject.
            if ((SuppressCaching) || (FilterQuery == null))
            {
                // The class is resolved only once, even when caching is suppressed, so the first
                // sourceObject decides the class.
                if (this.Class == null)
                {
                    this.Class = _rptProcessor.ResolveClassFromName(sourceObject, ClassName);

                    if (this.Class == null)
                    {
                        throw new Exception("Create filter - unable to find specified class: " + ClassName);
                    }
                }

                Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps createPropsOfClass = new Core.FilterQuery.CreateClassFilterQueryProps(Session, this.Class);
                FilterQuery = _rptProcessor.DataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(createPropsOfClass);

                if (FilterQuery.Filter != null)
                {
                    FilterQuery.Filter.Name = this.Class.DisplayNameLocalized;
                }

                // Execute child macros
                executeComponents(sourceObject);
            }
            return this.FilterQuery;
        }

        /// <summary>
        /// Gets or sets the previous constraint, if any.
        /// </summary>
        public IFilterConstraint PreviousConstraint
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the Filter Query for this create filter block.
        /// </summary>
        public Meldanix.WorkView.IFilterQuery FilterQuery
        { get; private set; }

        /// <summary>
        /// Gets the Name for this create filter block.
        /// </summary>
        public string Name
        { get; private set; }

        /// <summary>
        /// Gets or sets the Count of Open Parenthesis (grouping) to render when building the query.
        /// </summary>
        public Int64 CountOfOpenParenthesisToRender
        { get; internal set; }

        /// <summary>
        /// Gets the Class (to employ for Filter).
        /// </summary>
        public IClass Class
        { get; private set; }

        /// <summary>
        /// Gets or sets the Key / Value pairs to output.
        /// </summary>
        public Meldanix.ICoreObjectList<IFilterViewAttribute> Columns
        { get; internal set; }

        /// <summary>
        /// Gets or sets the Connector (for next operand) when building the query.
        /// </summary>
        public wvConnector Connector
        { get; internal set; }

        /// <summary>
        /// Gets or Sets whether to suppress fetching the query from the cache.
        /// </summary>
        public bool SuppressCaching
        { get; internal set; }
    }
    #endregion

    #region FilterSetting Block

    /// <summary>
    /// <!--@Setting(<SettingName>, <SettingValue>)-->
    /// Causes the engine to tweak the filter in some way. For example, a sort can be assigned
    /// to the filter, or a criteria or constraint.
    /// </summary>
    internal class CreateFilterSetting : TemplateBlock
    {
        private Meldanix.WorkView.Core.ReportProcessor.CreateFilterBlock _filterParent;

        /// <summary>
        /// Initializes a new instance of the FilterSetting class.
        /// </summary>
        /// <param name="parent">The parent TemplateBlock.</param>
        /// <param name="macro">The macro to process into this FilterSetting.</param>
        internal CreateFilterSetting(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.Setting, blockParameters)
        {
            // Looks up the nearest enclosing filter-type ancestor rather than the direct parent,
            // so settings may sit inside nested blocks. The result is null if that ancestor is not
            // a CreateFilterBlock.
            _filterParent = findParentOfMacroType(
                Meldanix.WorkView.Core.ReportProcessor.ReportProcessor.FilterSettingsMacroTypes) as Meldanix.WorkView.Core.ReportProcessor.CreateFilterBlock;

            parseForParameters(macro);
        }

        /// <summary>
        /// Performs the action associated with this block on the supplied data.
        /// </summary>
        /// <param name="sourceObject">The data source for processing this block; often an IObject subtype.</param>
        protected internal override void Execute(object sourceObject)
        {
            switch (_settingName)
            {
                case "sort":
                    foreach (string field in _valueParts)
                    {
                        SortType st = SortType.ASC;
                        string attrName = field;
                        // A leading '-' means descending, and the name after it is trimmed; other
                        // names are not trimmed. An empty part throws on the index.
                        if (attrName[0] == '-')
                        {
                            attrName = attrName.Substring(1).Trim();
                            st = SortType.DESC;
                        }
                        _filterParent.FilterQuery.AddSort(attrName, st);
                    }
                    break;
                case "where":
                    string sAttr = null, sOp = null, sValue = null;
                    // The where clause is parsed from the raw block detail, not from _valueParts,
                    // so commas inside the value are kept. The value is resolved against the
                    // current row each time.
                    parseWhereClause(_blockDetail, ref sAttr, ref sOp, ref sValue);
                    Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps constraintInfo = new Core.FilterQuery.FilterQueryConstraintProps(
                        sAttr, WorkViewUtilities.StringOperatorToWvOperator(sOp), ResolveMetadataValue(sourceObject, sValue, true, false).ToString());
                    IFilterConstraint fc = _filterParent.FilterQuery.AddConstraint(constraintInfo);
                    // Pending open parentheses attach to this constraint and are then cleared, so
                    // "OpenParenthesis" must come before the "Where" it groups.
                    fc.LeftParenCount = _filterParent.CountOfOpenParenthesisToRender;
                    _filterParent.CountOfOpenParenthesisToRender = 0;
                    _filterParent.PreviousConstraint = fc;
                    break;
                case "columns":
                    foreach (string column in _valueParts)
                    {
                        string attrName = column;
                        //when '*' is specified, add all attributes
                        if (attrName == "*")
                        {
                            // "*" adds every attribute of the class, with each display name as its
                            // heading.
                            foreach (IAttribute attribute in _filterParent.Class.Attributes)
                            {
                                _filterParent.FilterQuery.AddViewAttribute(attribute.Name, attribute.DisplayNameLocalized, true); //attrs are already sorted
                            }
                            continue;
                        }
                        string heading = "";
                        int slashPos = attrName.IndexOf('/');
                        // "Attr/Heading" gives an explicit heading; for example "Owner.Name/Owner"
                        // shows attribute Owner.Name headed "Owner". Without a slash, the heading
                        // comes from the attribute lookup, which throws on an unknown attribute.
                        if (slashPos != -1)
                        {
                            heading = attrName.Substring(slashPos + 1);
                            attrName = attrName.Substring(0, slashPos);
                        }
                        else
                        {
                            heading = WorkViewUtility.GetLastAttributeFromDottedAddress(_rptProcessor.ProviderAccess, Session.DataSourceName, _filterParent.Class, attrName).DisplayNameLocalized;
                        }

                        _filterParent.FilterQuery.AddViewAttribute(attrName, heading, true);
                    }
                    break;
                case "openparenthesis":
                    _filterParent.CountOfOpenParenthesisToRender++;
                    break;
                case "closeparenthesis":
                    // Attaches to the last constraint added, so a CloseParenthesis before any
                    // Where throws.
                    _filterParent.PreviousConstraint.RightParenCount++;
                    break;
                case "and":
                    if (_filterParent.PreviousConstraint != null)
                    {
                        // Zero stands for AND. The connector set here joins the previous
                        // constraint to the next one, so And and Or go between two Where settings.
                        _filterParent.PreviousConstraint.ConnectorFlags = 0;
                    }
                    break;
                case "or":
                    if (_filterParent.PreviousConstraint != null)
                    {
                        _filterParent.PreviousConstraint.ConnectorFlags = wvConnector.OrConnector;
                    }
                    break;
            }
        }

    }
#endregion
}

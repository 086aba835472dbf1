using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Core.Providers.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Core.Exceptions;

namespace Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine
{
    /// <summary>
    /// SqlQueryXmlConfig provides methods for working with Xml that defines
    /// parameterized SQL queries.
    /// </summary>
    public class SqlQueryXmlConfig : ISqlQueryXmlConfig
    {
        XPathNavigator _xpathNav;

        protected readonly XmlDocument _xmlDoc;
        private ICoreAbsStrings _coreAbsStrings;
        private IRDColumnService _rdColumnService;
        private IOperatorService _operatorService;
        private IInputDataTypeService _idtService;

        #region Constants/Instance Data

        public const string OBXMLVERSION = "13.1";

        public const string DefaultXml = @"<SqlQuery obversion=""" + OBXMLVERSION + @"""/>";

        private const string ROOT_NODE_STRING = "/SqlEngine";
        private const string FULL_QUALIFIED_NODE_PREFIX = ROOT_NODE_STRING + "/";

        #endregion

        #region Constructors

        internal SqlQueryXmlConfig(ICoreAbsStrings coreAbsStrings,
            IRDColumnService rdColumnService,
            IOperatorService operatorService,
            IInputDataTypeService idtService,
            string strXmlDoc = null)
            : this(new XmlDocument(), coreAbsStrings, rdColumnService, operatorService, idtService)
        {
            // The document is loaded before the version guard and Parse run, because both read
            // from _xmlDoc; a null string falls back to DefaultXml, which carries the current
            // version.
            SecureXmlDocument.SecureLoadXml(_xmlDoc, strXmlDoc ?? DefaultXml);

            GuardVerifyExpectedVersionFormat(_xmlDoc);

            // Parse SQL for InputParameters and MacroReferences
            if (UtilityMethods.IsNotNullOrEmpty(RawSqlText))
            {
                Parse();
            }
        }

        internal SqlQueryXmlConfig(XmlDocument xmlDoc,
            ICoreAbsStrings coreAbsStrings,
            IRDColumnService rdColumnService,
            IOperatorService operatorService,
            IInputDataTypeService idtService)
        {
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));
            Guard.VerifyArgumentNotNull(operatorService, nameof(operatorService));
            Guard.VerifyArgumentNotNull(idtService, nameof(idtService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnService = rdColumnService;
            _operatorService = operatorService;
            _idtService = idtService;

            // Guard it before we parse
            _xmlDoc = GuardVerifyExpectedVersionFormat(xmlDoc);

            // Parse SQL for InputParameters and MacroReferences
            if (UtilityMethods.IsNotNullOrEmpty(RawSqlText))
            {
                Parse();
            }
        }

        private XmlDocument GuardVerifyExpectedVersionFormat(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("XmlDoc");
            }

            // An empty document has no DocumentElement; the OuterXml check keeps the attribute
            // lookup from dereferencing null on a freshly created XmlDocument.
            if (UtilityMethods.IsNotNullOrEmpty(xmlDoc.OuterXml))
            {
                XmlAttribute versionAttrib = xmlDoc.DocumentElement.Attributes["obversion"];
                // CompareVersions is positive only when the stored version is after OBXMLVERSION,
                // so newer configs are rejected while equal or older ones load. Versions are
                // compared numerically, so "9.0" is older than "13.1".
                if ((versionAttrib != null) && CompareVersions(versionAttrib.Value, OBXMLVERSION) > 0)
                {
                    throw new UnsupportedConfigVersionException(versionAttrib.Value, OBXMLVERSION, _coreAbsStrings, "SqlQueryXmlConfig");
                }
            }

            return xmlDoc;
        }

        private static int CompareVersions(string left, string right)
        {
            Version leftVersion, rightVersion;
            if (Version.TryParse(left, out leftVersion) && Version.TryParse(right, out rightVersion))
            {
                return leftVersion.CompareTo(rightVersion);
            }
            return string.Compare(left, right);
        }

        /// <summary>
        /// Protected proxy accessor to the XPath navigator.
        /// </summary>
        protected XPathNavigator xpathNav
        {
            get
            {
                if (_xpathNav == null)
                {
                    _xpathNav = _xmlDoc.CreateNavigator();
                }
                return _xpathNav;
            }
        }

        #endregion

        #region Public Xml Property Accessors

        /// <summary>
        /// Gets OB version used to save this XML.
        /// </summary>
        public string ObXmlVersion
        {
            get
            {
                XmlAttribute versionAttrib = _xmlDoc.DocumentElement?.Attributes["obversion"];
                if (versionAttrib != null)
                {
                    return versionAttrib.Value;
                }
                return "";
            }
        }

        /// <summary>
        /// Gets or sets the base SQL of the Parameterized SqlQuery, including any
        /// macros, input variables and other placeholders.
        /// </summary>
        public string RawSqlText
        {
            get
            {
                XmlElement xE = (XmlElement)_xmlDoc.SelectSingleNode("/SqlQuery/SqlText");
                if (xE == null)
                {
                    return string.Empty;
                }

                if (xE.FirstChild is XmlCDataSection)
                {
                    XmlCDataSection cdata = (XmlCDataSection)xE.FirstChild;
                    return cdata.Value;
                }
                else
                {
                    return xE.InnerText;
                }
            }
            set
            {
                XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/SqlText");
                parent.RemoveAll();

                XmlCDataSection cdata = _xmlDoc.CreateCDataSection(value);
                parent.AppendChild(cdata);
            }
        }

        public Func<long, ISelectList> SelectListFinder { get; set; }

        /// <summary>
        /// Gets an enumeration of IDisplayColumn objects which represent the
        /// ordered columns of a parameterized SqlQuery.
        /// </summary>
        public IEnumerable<IDisplayColumn> DisplayColumns
        {
            get
            {
                XmlElement parent = (XmlElement)_xmlDoc.SelectSingleNode("/SqlQuery/DisplayColumnCollection");

                if (parent != null)
                {
                    foreach (XmlElement xE in parent.ChildNodes)
                    {
                        yield return new DisplayColumn(xE);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of IParameterDefinition objects which represent the
        /// user input parameters of the parameterized SQL statement.
        /// </summary>
        public IEnumerable<IParameterDefinition> InputParameters
        {
            get
            {
                XmlElement parent = (XmlElement)_xmlDoc.SelectSingleNode("/SqlQuery/InputParameterCollection");
                if (parent != null)
                {
                    foreach (XmlElement xE in parent.ChildNodes)
                    {
                        yield return new ParameterDefinition(xE);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of ISelectList objects, describing the DDL lists
        /// of data which may be used for presentation in the input parameter form
        /// and for filtering of input variables.
        /// </summary>
        public IEnumerable<ISelectList> SelectLists
        {
            get
            {
                XmlElement parent = (XmlElement)_xmlDoc.SelectSingleNode("/SqlQuery/SelectListCollection");
                if (parent != null)
                {
                    foreach (XmlElement xE in parent.ChildNodes)
                    {
                        yield return new SelectList(xE);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of IMacroReference objects, providing access to report
        /// server-provided SQL fragments that may be used during construction of final
        /// sql query statements.
        /// </summary>
        public IEnumerable<IMacroReference> MacroReferences
        {
            get
            {
                XmlElement parent = (XmlElement)_xmlDoc.SelectSingleNode("/SqlQuery/MacroReferenceCollection");
                if (parent != null)
                {
                    foreach (XmlElement xE in parent.ChildNodes)
                    {
                        yield return new MacroReference(xE);
                    }
                }
            }
        }

        /// <summary>
        /// Gets Count of direct child nodes describing display columns.
        /// </summary>
        public int CountDisplayColumns
        {
            get { return Convert.ToInt32(xpathNav.Evaluate("count(/SqlQuery/DisplayColumnCollection/DisplayColumn)")); }
        }

        /// <summary>
        /// Gets Count of direct child nodes describing input input parameters.
        /// </summary>
        public int CountInputParameters
        {
            get { return Convert.ToInt32(xpathNav.Evaluate("count(/SqlQuery/InputParameterCollection/InputParameter)")); }
        }

        /// <summary>
        /// Gets Count of direct child nodes describing select lists.
        /// </summary>
        public int CountSelectLists
        {
            get { return Convert.ToInt32(xpathNav.Evaluate("count(/SqlQuery/SelectListCollection/SelectList)")); }
        }

        /// <summary>
        /// Gets Count of direct child nodes describing macro references.
        /// </summary>
        public int CountMacroReferences
        {
            get { return Convert.ToInt32(xpathNav.Evaluate("count(/SqlQuery/MacroReferenceCollection/MacroReference)")); }
        }

        /// <summary>
        /// Gets a value indicating whether the SQL is a SELECT query and not something else.
        /// A return value of true means the SQL is a SELECT and NOT some kind of procedure,
        /// view or function, in which case any ORDER BY clause may need to be wrapped with
        /// auxiliary data that Ad Hoc Reports uses to bookend/cap off visualizations that
        /// expect a small dataset.
        /// </summary>
        public bool StartsWithSelect
        {
            // Takes the first seven characters after leading whitespace and trims them, so
            // "SELECT\n" and "select " both match. Text shorter than seven characters is never
            // treated as a SELECT, and that includes a bare "SELECT".
            get { return RawSqlText.TrimStart().Length >= 7 && RawSqlText.TrimStart().Substring(0, 7).TrimEnd().ToUpper() == "SELECT"; }
        }

        public Dictionary<string, int> InputParametersOrder { get; set; }

        /// <summary>
        /// Gets a new string of the parameterized SQL, evaluated by a visitor object.
        /// This string can then be sent to a database engine.
        /// </summary>
        /// <param name="visitor">
        /// An object that implements IParameterizedSqlVisitor and responds to queries
        /// from SqlQueryXmlConfig about values (SelectLists) for parameter names.
        /// </param>
        /// <returns>
        /// A new string of the input SQL.
        /// </returns>
        public string GetParameterizedSql(IParameterizedSqlVisitor visitor)
        {
            string resultSql = SqlFormatter.Evaluate(visitor, this, _operatorService, _idtService);

            // Strips trailing whitespace and semicolons repeatedly until nothing changes, so
            // "SELECT 1 ; ;  " becomes "SELECT 1". A single pass would leave "SELECT 1 ;" behind.
            bool loop = true;
            while (loop)
            {
                string temp = resultSql.TrimEnd().TrimEnd(';');
                loop = temp != resultSql;
                resultSql = temp;
            }

            return resultSql;
        }


        private struct SqlFormatter
        {
            private readonly SqlQueryXmlConfig _config;
            private readonly IParameterizedSqlVisitor _visitor;

            private IOperatorService _operatorService;
            private IInputDataTypeService _idtService;

            private SqlFormatter(SqlQueryXmlConfig config, IParameterizedSqlVisitor visitor,
                IOperatorService operatorService,
                IInputDataTypeService idtService)
            {
                Guard.VerifyArgumentNotNull(config, "Configuration");
                Guard.VerifyArgumentNotNull(visitor, "Visitor");
                Guard.VerifyArgumentNotNull(operatorService, nameof(operatorService));
                Guard.VerifyArgumentNotNull(idtService, nameof(idtService));

                _config = config;
                _visitor = visitor;
                _operatorService = operatorService;
                _idtService = idtService;
            }

            private string MatchEval_InputParameter(Match match)
            {
                string symbol = match.Groups["paramSymbol"].Value;

                IParameterDefinition parameter = _config.FindInputParameter(symbol);
                Guard.VerifyArgumentNotNull(parameter);

                var args = _visitor.LookupParameter(symbol).ToList();

                // An optional parameter with no usable value becomes an always-true expression.
                // The SQL reads as "col = <expr>", so the replacement supplies a harmless left
                // operand followed by "OR 1 = 1", and the filter matches every row.
                if (IsParameterOptionalAndMatchAll(parameter, args))
                {
                    // Parameter isn't required, and the user didn't provide a value

                    string inverseOpSign = string.Empty;
                    // When the SQL leaves the operator to runtime, the placeholder itself stands
                    // where the operator goes, so an operator sign from the service is written in
                    // front of the always-true expression.
                    if (parameter.AllowRuntimeOperator)
                    {
                        inverseOpSign = _operatorService.GetOperatorSign(LogicalOperator.None);
                    }

                    switch (parameter.DataType)
                    {
                        case InputDataType.Boolean:
                            return inverseOpSign + "TRUE OR 1 = 1";
                        // Range placeholders sit after BETWEEN, so they need two operands:
                        // "BETWEEN NULL AND NULL OR 1 = 1".
                        case InputDataType.DateRange:
                        case InputDataType.DateTimeRange:
                            return inverseOpSign + "NULL AND NULL OR 1 = 1";
                        case InputDataType.Operator:
                        case InputDataType.OperatorSet:
                            return inverseOpSign + "NULL OR 1 = 1";
                        case InputDataType.Text:
                            return inverseOpSign + "'' OR 1 = 1";
                        default:
                            return inverseOpSign + "0 OR 1 = 1";
                    }
                }

                string replacement;
                // The replacement token is used whenever values exist or missing values are
                // ignored. Because of that, IgnoreMissingParameters never reaches the "NULL"
                // branch below; "NULL" is produced only by UseNullForMissingParameters.
                if (args.Any() || _visitor.IgnoreMissingParameters)
                {
                    replacement = _visitor.ParameterReplacementToken;
                }
                else
                {
                    if (_visitor.UseNullForMissingParameters || _visitor.IgnoreMissingParameters)
                    {
                        replacement = "NULL";
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("No value supplied for parameter: {0}", symbol), symbol);
                    }
                }



                // make use of an internal StringBuilder
                StringBuilder sb = new StringBuilder(10);

                // A range expands to two placeholders, e.g. "@p AND @p", and BookmarkReference
                // records 2 so the caller binds two values for this symbol.
                if (parameter.DataType == InputDataType.DateRange || parameter.DataType == InputDataType.DateTimeRange)
                {
                    // Date Ranges are a special case.  We don't support more than one date
                    // range runtime.  So we're not going to worry about that today, but when
                    // we do... we'll need to look at this.
                    sb.AppendFormat("{0} AND {0}", replacement);
                    _visitor.BookmarkReference(symbol, 2);
                }
                else if (parameter.AllowMultipleSelections)
                {
                    //if a select list id was serialized, then use it, otherwise, using get selectlist by name (legacy conversion)
                    if (parameter.SelectListID != 0)
                    {
                        // A nonzero SelectListID means the list is looked up by id, which goes to
                        // SelectListFinder first. An id of 0 falls back to a lookup by
                        // SelectListName.
                        args = _visitor.FilterParameterBySelectList(symbol, _config.FindSelectList(parameter.SelectListID)).ToList();
                    }
                    else
                    {
                        args = _visitor.FilterParameterBySelectList(symbol, _config.FindSelectList(parameter.SelectListName)).ToList();
                    }

                    if (parameter.AllowRuntimeOperator)
                    {
                        // Multiple logical operators are required:  l.lastname Like 'smith' OR l.lastname Like 'Johnson'
                        LogicalOperator op = (args.Count == 0) ? LogicalOperator.LogicalEqual : args[0].LogicalOperator;
                        sb.Append(_operatorService.GetOperatorSign(op));
                        sb.Append("(");
                    }

                    // warning:  This case always writes a replacement value even if the parameter gets 
                    // filtered down to an empty set of user input values.
                    int count = (args.Count == 0) ? 1 : args.Count;
                    var expanded = Enumerable.Repeat(replacement, count);
                    sb.Append(string.Join(", ", expanded.DefaultIfEmpty(replacement)));

                    if (parameter.AllowRuntimeOperator)
                    {
                        sb.Append(")");
                    }

                    _visitor.BookmarkReference(symbol, count);
                }
                else
                {
                    if (!parameter.AllowRuntimeOperator)
                    {
                        sb.Append(replacement);
                    }
                    else
                    {
                        // Multiple logical operators are required:  l.lastname Like 'smith' OR l.lastname Like 'Johnson'
                        LogicalOperator op = (args.Count == 0) ? LogicalOperator.Equal : args[0].LogicalOperator;

                        // The pattern operators are all emitted as plain "LIKE <token>", so any
                        // wildcard characters have to come from the bound value. They are allowed
                        // only when the definition permits LIKE; otherwise an exception is thrown.
                        if (op == LogicalOperator.StartsWith ||
                            op == LogicalOperator.Contains ||
                            op == LogicalOperator.EndsWith)
                        {
                            if (!parameter.AllowLikeOperator)
                            {
                                throw new ArgumentException(string.Format("Unsupported logical operator: {0}", _operatorService.GetOperatorSign(op)));
                            }
                            sb.AppendFormat("LIKE {0}", replacement);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}", _operatorService.GetOperatorSign(op), replacement);
                        }
                    }

                    _visitor.BookmarkReference(symbol, 1);
                }

                return sb.ToString();
            }




            private bool IsParameterOptionalAndMatchAll(IParameterDefinition def, List<IInputParameter> paramList)
            {
                if (def.RequireInput)
                {
                    return false;
                }

                // Text that is empty or whitespace counts as no input for optional parameters, as
                // does the data type's "all values" sentinel when input is restricted to the
                // select list.
                if (paramList.Count == 0 || paramList[0].Value == null)
                {
                    return true;
                }

                if (def.RestrictUserInputToSelectList && paramList[0].Value.Equals(_idtService.GetValueThatMeansAllValues(def.DataType)))
                {
                    return true;
                }
                else if (def.DataType == InputDataType.Text && string.IsNullOrWhiteSpace(paramList[0].Value as string))
                {
                    return true;
                }


                return false;
            }


            private string MatchEval_MacroReference(Match match)
            {
                string macroName = match.Groups["macroName"].Value;

                IEnumerable<KeyValuePair<MacroArgumentType, string>> parsedArguments =
                    MacroReference.ParseArgs(match.Groups["argsGlob"].Value);

                List<KeyValuePair<MacroArgumentType, string>> argsList =
                    new List<KeyValuePair<MacroArgumentType, string>>(parsedArguments);

                return _visitor.EvaluateMacro(macroName, argsList);
            }

            public static string Evaluate(IParameterizedSqlVisitor visitor, SqlQueryXmlConfig config,
                IOperatorService operatorService,
                IInputDataTypeService idtService)
            {
                SqlFormatter settings = new SqlFormatter(config, visitor, operatorService, idtService);

                string resultSql = config.RawSqlText;

                // Macros are expanded before parameters. Any parameter syntax a macro produces is
                // therefore still replaced by the parameter pass that follows.
                if (config.CountMacroReferences > 0)
                {
                    resultSql = ParseRegex.MacroReference.Replace(resultSql, settings.MatchEval_MacroReference);
                }

                if (config.CountInputParameters > 0)
                {
                    resultSql = ParseRegex.InputParameter.Replace(resultSql, settings.MatchEval_InputParameter);
                }

                return resultSql;
            }
        }

        /// <summary>
        /// Gets a string of the Ad Hoc Report configuration XML.
        /// </summary>
        /// <returns>
        /// A string of the Source XML data.
        /// </returns>
        public string GetXml()
        {
            return _xmlDoc.OuterXml;
        }

        public void ResetXml()
        {
            SecureXmlDocument.SecureLoadXml(_xmlDoc, SqlQueryXmlConfig.DefaultXml);
        }

        /// <summary>
        /// Adds a new DisplayColumn definition.
        /// </summary>
        /// <param name="columnID">The ID of column to add.</param>
        /// <param name="dataType">The report data type for the column.</param>
        /// <param name="index">The relative order of rendering for the column.</param>
        /// <returns>An IDisplayColumn, the new column which was just added.</returns>
        public IDisplayColumn AddDisplayColumn(string columnID, ReportDataTypeCode dataType, int index)
        {
            if (FindDisplayColumn(columnID) != null)
            {
                throw new Exception(_coreAbsStrings.GetString("STR_RC_RS_DISPLAY_COLUMN_ALREADY_EXIST", columnID));
            }

            IDisplayColumn iDisplayColumn = DisplayColumn.Create(_xmlDoc, columnID, _rdColumnService, dataType, index);

            XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/DisplayColumnCollection");
            parent.AppendChild(iDisplayColumn.XmlElem);

            return iDisplayColumn;
        }

        /// <summary>
        /// Adds a new SelectList definition.  The values of the new Selectlist are populated by
        /// executing a sql statement and obtaining a value and Display column from the resultset.
        /// </summary>
        /// <param name="name">
        /// The name of the selectlist
        /// </param>
        /// <param name="selectValuesSql">
        /// A string containing a sql statement.  This sql statement should have two columns that return
        /// a numeric value and text value.
        /// </param>
        /// <returns>
        /// An ISelectList with information corresponding to the new selectlist.
        /// </returns>
        public ISelectList AddSelectList(string name, string selectValuesSql)
        {
            if (FindSelectList(name) != null)
            {
                throw new Exception(_coreAbsStrings.GetString("STR_RC_RS_SELECTLIST_ALREADY_EXIST", name));
            }

            ISelectListProvider provider = new SelectListProvider();
            ISelectList iSelectList = provider.CreateSelectList(_xmlDoc, name, selectValuesSql);

            XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/SelectListCollection");
            parent.AppendChild(iSelectList.XmlElem);
            return iSelectList;
        }

        /// <summary>
        /// Adds a new select list where static values are supplied (vs a Sql statement which would be evaluated
        /// to return values at runtime).
        /// </summary>
        /// <param name="name">Name of the new selectlist to add.</param>
        /// <param name="values">A enumeration of key value pair set where we can specify the value and label of each.</param>
        /// <returns>An ISelectList with information corresponding to the new selectlist.</returns>
        public ISelectList AddSelectList(string name, IEnumerable<LabeledValue> values)
        {
            if (FindSelectList(name) != null)
            {
                throw new Exception(_coreAbsStrings.GetString("STR_RC_RS_SELECTLIST_ALREADY_EXIST", name));
            }

            ISelectListProvider provider = new SelectListProvider();
            ISelectList iSelectList = provider.CreateSelectList(_xmlDoc, name, values);

            XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/SelectListCollection");
            parent.AppendChild(iSelectList.XmlElem);
            return iSelectList;
        }

        public bool MapGlobalSelectListIDs(IDictionary<string, string> idMap)
        {
            bool changed = false;
            XmlElement parent = (XmlElement)_xmlDoc.SelectSingleNode(@"/SqlQuery/InputParameterCollection");
            if (parent != null)
            {
                foreach (XmlElement inputParameter in parent.ChildNodes)
                {
                    string paramSelectListID = inputParameter.GetAttribute("selectListID");
                    string newSelectListID;
                    if (UtilityMethods.IsNotNullOrEmpty(paramSelectListID) && idMap.TryGetValue(paramSelectListID, out newSelectListID))
                    {
                        changed = true;
                        inputParameter.SetAttribute("selectListID", newSelectListID);
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Method used to explicitly parse the current RawSqlText
        /// seeking parameter definitions and macro references.
        /// </summary>
        public void Parse()
        {
            ParseInputParameters();
            ParseMacroReferences();
        }

        /// <summary>
        /// Internal method used to populate and save parameter definitions and select lists.
        /// </summary>
        private void ParseInputParameters()
        {
            // match index info cannot be cleared in-place:
            // cannot clear parameter X1 index then parse X1 and then clear X2 index because old X1 indicies may linger if the parameter list is modified in any way.
            // we first need to clear the entire parameter list, and then populate it.

            // clear index info
            foreach (IParameterDefinition p in this.InputParameters)
                ((ParameterDefinition)p).ClearMatchIndices();

            // get parameter collection
            XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/InputParameterCollection");
            var matches = ParseRegex.InputParameter.Matches(RawSqlText).OfType<Match>();

            if (InputParametersOrder != null)
            {
                // Reorders matches by the caller's symbol ranking, which decides the order in
                // which new parameter elements are appended. Every symbol found in the SQL must be
                // a key, or the indexer throws KeyNotFoundException.
                matches = matches.OrderBy(m => InputParametersOrder[m.Groups["paramSymbol"].Value]);
            }

            // parse regular expression input matches
            foreach (Match match in matches)
            {
                string paramSymbol = match.Groups["paramSymbol"].Value;
                TextMatchInfo paramMatchInfo = new TextMatchInfo(match.Index, match.Length);

                // if it exists, just update the index info
                ParameterDefinition pdef = (ParameterDefinition)this.FindInputParameter(paramSymbol);
                if (pdef != null)
                {
                    pdef.AddMatchIndex(paramMatchInfo);
                }
                // it doesn't exist, create and populate
                else
                {
                    ParameterDefinition p = ParameterDefinition.Create(_xmlDoc, paramSymbol, paramMatchInfo);
                    parent.AppendChild(p._xmlElem);
                }
            }

            // finally, delete any parameters that we didn't find
            foreach (ParameterDefinition p in this.InputParameters.ToList())
            {
                if (!p.MatchIndices.Any())
                    parent.RemoveChild(p._xmlElem);
            }
        }

        /// <summary>
        /// Internal method used to populate and save macro references,
        /// Which are used as white-listed validator for SQL fragment macros
        /// we use in our SqlQuery builder.
        /// </summary>
        private void ParseMacroReferences()
        {
            XmlElement parent = UtilityMethods.GetOrCreateXmlElement(_xmlDoc, "/SqlQuery/MacroReferenceCollection");
            // Macro references are rebuilt from scratch on each parse and hold no user settings,
            // unlike input parameters, which keep their definitions across parses.
            UtilityMethods.RemoveAllChildren(parent);

            foreach (Match match in ParseRegex.MacroReference.Matches(RawSqlText))
            {
                string macroName = match.Groups["macroName"].Value;
                string macroData = match.Groups["argsGlob"].Value;

                MacroReference iMacroReference = MacroReference.Create(_xmlDoc, macroName, macroData, match.Index, match.Length);
                parent.AppendChild(iMacroReference._xmlElem);
            }
        }

        /// <summary>
        /// Clears all DisplayColumns.
        /// </summary>
        public void ClearDisplayColumns()
        {
            XmlElement parent = _xmlDoc.SelectSingleNode(@"/SqlQuery/DisplayColumnCollection") as XmlElement;
            if (parent != null)
            {
                parent.RemoveAll();
            }
        }

        /// <summary>
        /// Removes a selectlist from the parameter config xml.
        /// </summary>
        /// <param name="name">The name of the selectlist to be removed</param>
        public bool RemoveSelectList(string name)
        {
            ISelectList fSelectList = FindSelectList(name);

            if (fSelectList == null)
            {
                // false == failure to find
                return false;
            }

            fSelectList.XmlElem.ParentNode.RemoveChild(fSelectList.XmlElem);
            return true;
        }

        /// <summary>
        /// Finds a DisplayColumn in the current xml configuration.
        /// </summary>
        /// <param name="columnID">The columnID to search for.</param>
        /// <returns>An IDisplayColumn.  null upon failure to find.</returns>
        public IDisplayColumn FindDisplayColumn(string columnID)
        {
            // The id is placed inside double quotes in the XPath. A value that itself contains a
            // double quote breaks the expression.
            string xpath = string.Format(@"/SqlQuery/DisplayColumnCollection/DisplayColumn[@columnID = ""{0}""]", columnID);

            XmlElement xE = _xmlDoc.SelectSingleNode(xpath) as XmlElement;
            if (xE != null)
            {
                return new DisplayColumn(xE);
            }

            return null;
        }

        /// <summary>
        /// Finds a parameter element in the current parameter configuration Xml.
        /// </summary>
        /// <param name="symbol">The parameter symbol to look for.</param>
        /// <returns>An IParameterDefinition.  Null when not found.</returns>
        public IParameterDefinition FindInputParameter(string symbol)
        {
            string xpath = string.Format(@"/SqlQuery/InputParameterCollection/InputParameter[@symbol = ""{0}""]", symbol);

            XmlElement xE = _xmlDoc.SelectSingleNode(xpath) as XmlElement;
            if (xE != null)
            {
                return new ParameterDefinition(xE);
            }

            return null;
        }

        /// <summary>
        /// Finds an ISelectList by looking up its name in the current xml configuration.
        /// </summary>
        /// <param name="name">The name of the selectlist to find.</param>
        /// <returns>An ISelectList.  Null if not found.</returns>
        public ISelectList FindSelectList(string name)
        {
            string xpath = string.Format(@"/SqlQuery/SelectListCollection/SelectList[@name = ""{0}""]", name);

            XmlElement xE = _xmlDoc.SelectSingleNode(xpath) as XmlElement;
            if (xE != null)
            {
                return new SelectList(xE);
            }

            return null;
        }

        /// <summary>
        /// Finds an ISelectList by looking up its id in the current xml configuration.
        /// </summary>
        /// <param name="id">The id of the selectlist to find.</param>
        /// <returns>An ISelectList.  Null if not found.</returns>
        public ISelectList FindSelectList(long id)
        {
            // try the SelectListFinder
            ISelectList sl = SelectListFinder?.Invoke(id);

            if (sl != null)
                return sl;

            // try SqlQueryXmlConfig in-memory xml
            string xpath = string.Format(@"/SqlQuery/SelectListCollection/SelectList[@id = ""{0}""]", id);

            XmlElement xE = _xmlDoc.SelectSingleNode(xpath) as XmlElement;
            if (xE != null)
            {
                return new SelectList(xE);
            }

            return null;
        }

        public ISqlQueryXmlConfig Clone()
        {
            return new SqlQueryXmlConfig(_coreAbsStrings, _rdColumnService, _operatorService, _idtService, _xmlDoc.OuterXml);
        }

        public override string ToString()
        {
            return this.RawSqlText;
        }

        public void ParseReportSql(string fromSql, IEnumerable<XmlNode> inputColumns, XmlNodeList outputColumns)
        {
            StringBuilder sb = new StringBuilder();

            // Imported SQL that starts at FROM gets a SELECT list built from the output columns,
            // e.g. "SELECT a AS \"A\", b AS \"B\" FROM ...".
            if (fromSql.TrimStart().ToUpper().StartsWith("FROM"))
            {
                sb.Append("SELECT ");
                foreach (XmlNode node in outputColumns)
                {
                    string name = node["Name"].InnerText.Trim();
                    string sql = node["SQL"].InnerText.Trim();

                    sb.AppendFormat("{0} AS \"{1}\", ", sql, name);
                }

                // remove the last instance of ", "
                sb.Remove(sb.Length - 2, 1);
            }

            sb.Append(fromSql);

            foreach (XmlNode param in inputColumns)
            {
                string symbol = param["Symbol"]?.InnerText;

                if (UtilityMethods.IsNullOrEmpty(symbol))
                    throw new ArgumentException(_coreAbsStrings.GetString("STR_RS_INPUTCOLUMN_MISSING_SYMBOL_ERROR_MSG"));

                // Rewrites "@sym" as "@{sym}", the form the parameter regex recognises. This is a
                // plain text replace, so "@symbol" is also hit inside "@symbolX".
                sb.Replace('@' + symbol, @"@{" + symbol + "}");

                string dataType = param["DataType"]?.InnerText;

                // @YStart and @YEnd create different parameters that the SQL formatter cannot recognize; this handles that
                if ((dataType == "DateRange") || (dataType == "DateTimeRange"))
                {
                    // Range parameters become "BETWEEN @{sym}"; the formatter later expands that
                    // placeholder into "x AND x".
                    sb.Replace(@"@{" + symbol + "}", @"BETWEEN @{" + symbol + "}");
                }

                string selectListSource = param["SelectListSource"]?.InnerText;

                if (selectListSource != null)
                {
                    if (ParseRegex.RSAllOption.IsMatch(selectListSource) ||
                        ParseRegex.RSAllOptionORA.IsMatch(selectListSource))
                    {
                        sb.Replace(@"@{" + symbol + "}", allOptionMacro(symbol));
                    }
                }
            }

            // "__at__" becomes a literal "@" only after all symbol rewriting, so those characters
            // are never read as parameters.
            this.RawSqlText = sb.Replace("__at__", "@").ToString();
        }

        public void SetupInputParameters(IEnumerable<XmlNode> inputColumns)
        {
            foreach (XmlNode param in inputColumns)
            {
                string caption = param["Name"]?.InnerText;
                string symbol = param["Symbol"]?.InnerText;
                string dataType = param["DataType"]?.InnerText;
                string operatorSetType = param["OperatorSetType"]?.InnerText;
                string selectListType = param["SelectListType"]?.InnerText;
                string selectListSource = param["SelectListSource"]?.InnerText;

                if (UtilityMethods.IsNullOrEmpty(symbol))
                    throw new ArgumentException(_coreAbsStrings.GetString("STR_RS_INPUTCOLUMN_MISSING_SYMBOL_ERROR_MSG"));

                // Expects ParseReportSql and Parse to have already created a definition for each
                // symbol; if none exists, parameter is null and the next line throws.
                IParameterDefinition parameter = this.FindInputParameter(symbol);

                parameter.Caption = caption ?? symbol;
                parameter.DataType = _idtService.ConvertReportServicesDataType(dataType);
                parameter.AllowRuntimeOperator = operatorSetType == "EqualNotEqual" || operatorSetType == "Numeric";

                if (selectListType != null && selectListType != "None")
                {
                    string parameterSelectListName;
                    if (selectListType == "SQL")
                    {
                        // DistinctBy ensures each symbol is rewritten only once; otherwise a
                        // second pass could rewrite the "@{sym}" already produced into "@{{sym}}".
                        foreach (Match m in UtilityMethods.DistinctBy(ParseRegex.RSInputParameter.Matches(selectListSource).OfType<Match>(), m => m.Groups["paramSymbol"].Value))
                        {
                            string macroParameterSymbol = m.Groups["paramSymbol"].Value;

                            // specifc case .. if the RawSQL is using RS' allOption() macro on this input parameter,
                            // the buildSql regex matching messes things up. so need to see if we need to change things here.
                            if (this.RawSqlText.Contains(allOptionMacro(macroParameterSymbol)))
                                selectListSource = selectListSource.Replace(string.Concat('@', macroParameterSymbol), allOptionMacro(macroParameterSymbol));
                            else
                                selectListSource = selectListSource.Replace(string.Concat('@', macroParameterSymbol), "@{" + macroParameterSymbol + "}");
                        }

                        // The "all" row literal depends on the data type: Unicode literals for the
                        // ORA form, a quoted -1 for text, and a numeric -1 otherwise.
                        if (ParseRegex.RSAllOptionORA.IsMatch(selectListSource))
                            selectListSource = ParseRegex.RSAllOptionORA.Replace(selectListSource, "N'<<ALL>>', N'-1'");
                        else if(parameter.DataType == InputDataType.Text)
                            selectListSource = ParseRegex.RSAllOption.Replace(selectListSource, "'<<ALL>>', '-1'");
                        else
                            selectListSource = ParseRegex.RSAllOption.Replace(selectListSource, "'<<ALL>>', -1");

                        // SQL-sourced lists are named "<symbol>_sl". AddSelectList throws if that
                        // name already exists, so importing the same symbol twice fails.
                        parameterSelectListName = symbol + "_sl";
                        this.AddSelectList(parameterSelectListName, selectListSource.Trim());
                    }
                    else
                    {
                        // Non-SQL sources are treated as a list name and registered with no
                        // values.
                        parameterSelectListName = selectListSource.Trim();
                        this.AddSelectList(parameterSelectListName, Enumerable.Empty<LabeledValue>());
                    }
                    parameter.SelectListName = parameterSelectListName;
                }
            }
        }

        private string allOptionMacro(string symbol)
        {
            // Wraps the placeholder in the all-option macro with -1 as the value meaning "all",
            // e.g. "##OB_OPTIONSELECT_ALL{(@{p}, -1)}".
            return @"##OB_OPTIONSELECT_ALL{(@{" + symbol + "}, -1)}";
        }
    }
    #endregion
}

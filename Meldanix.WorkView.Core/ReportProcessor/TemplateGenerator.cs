/*
 * Produces the text of a default report template for one class. The constructor parses a free-form
 * options string into layout flags, theme colours and an optional CSS style block.
 * CreateDefaultTemplate then fills the built-in pattern: placeholders for column span, row
 * pattern, column widths and styles are substituted. Each "$ForEach…$ … $End$" section is expanded
 * once per attribute or dependent class, and the application name is inserted last. Tokens written
 * as "<<…>>" are copied through as written. Variable is a separate named value holder whose Clear
 * resets its value, recursing into arrays of variables.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Data.SqlClient;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    public class TemplateGenerator
    {
        StringBuilder _sbTemplate;
        private IClass _wvClass;
        private IApplication _application = null;
        private string _optionsAndThemes = null;
        /// <summary>
        /// Set by the "depend" option and passed to GetDependentClasses to choose which dependent
        /// classes get filter sections.
        /// </summary>
        private bool _restrictToParentMustExistsDependentClasses = false;
        /// <summary>
        /// Colour values keep their trailing ';' because they are appended directly as the end of a
        /// CSS declaration.
        /// </summary>
        private string _tableHeaderBackgroundColor = null;
        private string _alternatingRowBackgroundColor = null;

        /// <summary>
        /// Options are parsed immediately, so layout flags and the style block are fixed for the
        /// generator's lifetime.
        /// </summary>
        public TemplateGenerator(Meldanix.ISession session, IApplication application, IClass wvClass, string optionsAndThemes = null)
        {
            _sbTemplate = new StringBuilder(1024 * 40);
            _wvClass = wvClass;
            _application = application;
            _optionsAndThemes = optionsAndThemes;
            parseOptions();
        }

        #region Default template code
        const string dependentFilterTemplatePattern = "$CreateAndRunFilterForClass$\n";
        /// <summary>
        /// One table row per attribute; the $…$ parts are filled per attribute, while
        /// "&lt;&lt;@…&gt;&gt;" stays in place for the report engine.
        /// </summary>
        const string attributeTemplatePattern =
"<tr><td>$AttributeDisplayName$:</td><td><<@$AttributeName$>></td></tr>\n";
        /// <summary>
        /// Two attributes per row; the second pair is blanked when the class has an odd number of
        /// attributes.
        /// </summary>
        const string twoColAttributeTemplatePattern =
"<tr><td>$AttributeDisplayName1$:</td><td><<@$AttributeName1$>></td><td>$AttributeDisplayName2$:</td><td><<@$AttributeName2$>></td></tr>\n";
        /// <summary>
        /// Four column widths summing to 100%, two label and two value columns; inserted only in
        /// two-column mode.
        /// </summary>
        const string twoColColDefinitions =
"<col width=\"15%\"><col width=\"35%\"><col width=\"15%\"><col width=\"35%\">\n";
        /// <summary>
        /// Contains two repeating sections, "$ForEachAttribute$…$End$" for the attribute rows and
        /// "$ForEachDependentClass$…$End$" for dependent-class filters, both expanded by
        /// generateClassInstanceReportSkeleton.
        /// </summary>
        const string defaultTemplatePattern = "<<RP-2.0>>\n" +
"<<Application: $ApplicationName$>>\n" +
"\n" +
"<html>\n" +
"<head>\n" +
"<title><<%N>>: <<%#>> - <<@objectname>></title>\n" +
"$themes$\n" +
"</head>\n" +
"\n" +
"<body>\n" +
"<table class=\"attributetable\">\n" +
"$ColumnDefinitions$<thead>\n" +
"  <tr><td colspan=\"$columnspan$\">\n" +
"    <div class=\"reportheader\">\n" +
"        <center>\n" +
"            <<%N>> - <<%#>> - <<@objectname>><br/>\n" +
"            <<%D>>\n" +
"        </center>\n" +
"\t </div>\n" +
"  </td></tr>\n" +
"</thead>\n" +
"\n" +
"$ForEachAttribute$$attributeTemplatePattern$$End$</table>\n" +
"<p/>\n" +
"\n" +
"$ForEachDependentClass$\n" +
"$CreateAndRunFilterForClass$\n" +
"$End$\n" +
"</body>\n" +
"</html>";
        #endregion

        /// <summary>
        /// Only 1 or 2; the "twocol" option switches it to 2, which doubles the column span and
        /// selects the two-column row pattern.
        /// </summary>
        long _numberOfAttributeColumns = 1;
        bool _bordersOnAttributeTable = true;
        bool _bordersOnFilterTables = true;
        /// <summary>
        /// Stays empty unless parseOptions builds a style block; it replaces "$themes$" in the head
        /// of the template.
        /// </summary>
        string _stylesToInsert = "";

        /// <summary>
        /// Generates the default report template for the class of this generator.
        /// </summary>
        /// <returns>The generated template text.</returns>
        public string CreateDefaultTemplate()
        {
            return generateClassInstanceReportSkeleton(_application, _wvClass);
        }

        /// <summary>
        /// Matching is by case-insensitive substring, so "TwoCol, Dark Grey" gives two columns with
        /// header #737373 and even rows #d9d9d9. A null or empty string leaves every default in
        /// place.
        /// </summary>
        private void parseOptions()
        {
            if (StringUtils.IsNullOrEmpty(_optionsAndThemes))
            {
                return;
            }
            #region _optionsAndThemes parsing
            bool useDarkColor = false;
            if (StringUtils.Contains(_optionsAndThemes, "twocol", StringComparison.InvariantCultureIgnoreCase))
            {
                _numberOfAttributeColumns = 2;
            }
            if (StringUtils.Contains(_optionsAndThemes, "depend", StringComparison.InvariantCultureIgnoreCase))
            {
                _restrictToParentMustExistsDependentClasses = true;
            }
            if (StringUtils.Contains(_optionsAndThemes, "noborder", StringComparison.InvariantCultureIgnoreCase))
            {
                _bordersOnAttributeTable = false;
            }
            if (StringUtils.Contains(_optionsAndThemes, "noborder", StringComparison.InvariantCultureIgnoreCase))
            {
                _bordersOnFilterTables = false;
            }
            if (StringUtils.Contains(_optionsAndThemes, "dark", StringComparison.InvariantCultureIgnoreCase))
            {
                useDarkColor = true;
            }
            // "grey-green" is tested before "grey" because it also contains "grey"; "white"
            // applies only when neither matches, and "dark" changes only the plain grey theme.
            if (StringUtils.Contains(_optionsAndThemes, "grey-green", StringComparison.InvariantCultureIgnoreCase))
            {
                _tableHeaderBackgroundColor = "#669999;";
                _alternatingRowBackgroundColor = "cccccc;";
            }
            else
                if (StringUtils.Contains(_optionsAndThemes, "grey", StringComparison.InvariantCultureIgnoreCase))
                {
                    _tableHeaderBackgroundColor = (useDarkColor) ? "#737373;" : "#999999;";
                    _alternatingRowBackgroundColor = (useDarkColor) ? "#d9d9d9;" : "#F2F2F2;";
                }
                else
                    if (StringUtils.Contains(_optionsAndThemes, "white", StringComparison.InvariantCultureIgnoreCase))
                    {
                        _tableHeaderBackgroundColor = _alternatingRowBackgroundColor = "ffffff;";
                    }
            // The style block is built only when a colour or a border option is in effect;
            // otherwise _stylesToInsert stays empty and "$themes$" is removed.
            if (StringUtils.IsNotNullOrEmpty(_tableHeaderBackgroundColor) || StringUtils.IsNotNullOrEmpty(_alternatingRowBackgroundColor)
                || !_bordersOnAttributeTable || !_bordersOnFilterTables)
            {
                StringBuilder templateThemes = new StringBuilder(200);
                templateThemes.Append("<style type=\"text/css\" media=\"screen\">\n");
                if (StringUtils.IsNotNullOrEmpty(_tableHeaderBackgroundColor))
                {
                    templateThemes.Append("thead {\n");
                    templateThemes.Append("  background-color: " + _tableHeaderBackgroundColor + "\n");
                    templateThemes.Append("}\n");
                }
                if (StringUtils.IsNotNullOrEmpty(_alternatingRowBackgroundColor))
                {
                    templateThemes.Append("tr.evenrow {\n");
                    templateThemes.Append("  background-color: " + _alternatingRowBackgroundColor + "\n");
                    templateThemes.Append("}\n");
                }
                // "noborder" is expressed as a 1px white border on every table cell.
                if (!_bordersOnAttributeTable || !_bordersOnFilterTables)
                {
                    templateThemes.Append("td {\n");
                    templateThemes.Append("  border: 1px solid #ffffff;\n");
                    templateThemes.Append("}\n");
                }
                templateThemes.Append("</style>\n");
                _stylesToInsert = templateThemes.ToString();
            }
            #endregion
        }

        /// <summary>
        /// The substitutions must precede the section scan. The row pattern is placed inside the
        /// "$ForEachAttribute$" section, and in two-column mode that verb is renamed so
        /// appendRepeatingSection picks its two-column branch.
        /// </summary>
        private string generateClassInstanceReportSkeleton(IApplication app, IClass cls, string templatePattern = null)
        {
            StringBuilder sb = new StringBuilder(1024 * 40);
            if (templatePattern == null)
            {
                templatePattern = defaultTemplatePattern;
            }
           
            // Each attribute column takes a label cell and a value cell, so one column spans 2
            // cells and two columns span 4.
            templatePattern = templatePattern.Replace("$columnspan$", (_numberOfAttributeColumns * 2).ToString());
            templatePattern = templatePattern.Replace("$attributeTemplatePattern$",
                (_numberOfAttributeColumns == 1) ? attributeTemplatePattern : twoColAttributeTemplatePattern);
            if (_numberOfAttributeColumns == 2)
            {
                templatePattern = templatePattern.Replace("$ForEachAttribute$", "$ForEachTwoColumnAttribute$");
                templatePattern = templatePattern.Replace("$ColumnDefinitions$", twoColColDefinitions);
            }
            else
            {
                templatePattern = templatePattern.Replace("$ColumnDefinitions$", "");
            }
            templatePattern = templatePattern.Replace("$themes$", _stylesToInsert);
            sb.Length = 0;
            int startIndex = 0;
            int lastPos;
            int index;
            lastPos = 0;
            // Scans for "$ForEach" case-insensitively. The verb runs from there to the next '$',
            // e.g. "$ForEachAttribute$", and the section is the text between that '$' and the next
            // "$End$". Text between sections is copied unchanged; if a marker lacks its closing
            // '$' or "$End$", the loop ends.
            index = templatePattern.IndexOf("$ForEach", lastPos, StringComparison.InvariantCultureIgnoreCase);
            if (index == -1)
            {
                sb.Append(templatePattern);
            }
            else
            {
                while (index != -1)
                {
                    sb.Append(templatePattern.Substring(startIndex, index - startIndex));
                    int grabberPos = templatePattern.IndexOf("$", index + 1);
                    if (grabberPos == -1)
                    {
                        index = -1;
                        continue;
                    }
                    int endOfRepeatingSectionSourceIndex = templatePattern.IndexOf("$End$", grabberPos + 1);
                    if (endOfRepeatingSectionSourceIndex == -1)
                    {
                        index = -1;
                        continue;
                    }
                    string verb = templatePattern.Substring(index, grabberPos - index + 1);
                    string repeatingSectionSource = templatePattern.Substring(grabberPos + 1, endOfRepeatingSectionSourceIndex - grabberPos - 1);
                    // Adds 5, the length of "$End$", so copying resumes right after the end
                    // marker.
                    startIndex = endOfRepeatingSectionSourceIndex + 5;
                    sb.Append(appendRepeatingSection(app, cls, verb, repeatingSectionSource));
                    lastPos = startIndex;

                    index = templatePattern.IndexOf("$ForEach", lastPos, StringComparison.InvariantCultureIgnoreCase);
                }
                if (templatePattern.Length > startIndex)
                {
                    sb.Append(templatePattern.Substring(startIndex));
                }
            }
            // Done on the finished text, so it reaches the name in the header and any occurrence
            // inside expanded sections.
            sb = sb.Replace("$ApplicationName$", app.Name);
            return sb.ToString();
        }

        /// <summary>
        /// This method appends a repeating section to the report.
        /// </summary>
        /// <param name="app">The _application associated with the current object.</param>
        /// <param name="cls">The WorkView class representation of the current object.</param>
        /// <param name="verb">The _verb that will determine which section will be appended.</param>
        /// <param name="sectionSource">The _sectionSource value that will determine which section will be appended.</param>
        private string appendRepeatingSection(IApplication app, IClass cls, string verb, string sectionSource)
        {
            // "TwoColumnAttribute" is tested before "Attribute" because it also contains
            // "Attribute"; a verb matching no branch yields an empty string, dropping the section.
            StringBuilder sb = new StringBuilder(1000);
            if (StringUtils.Contains(verb, "TwoColumnAttribute", StringComparison.InvariantCultureIgnoreCase))
            {
                // The section is appended only for every second attribute starting with the first,
                // and Replace acts on the whole builder; earlier rows are already filled, so only
                // the current row's placeholders match. With attributes A, B, C this gives rows
                // A|B and C|blank.
                bool firstAttr = true;
                foreach (IAttribute attr in cls.Attributes)
                {
                    if (firstAttr) // Line up this one and the next in a row
                    {
                        sb.Append(sectionSource);
                        sb.Replace("$AttributeDisplayName1$", attr.DisplayName);
                        // Keyword attributes are addressed as name plus ".objectName" in the
                        // report expression.
                        if (attr.Type == AttributeType.Keyword)
                        {
                            sb.Replace("$AttributeName1$", attr.Name + ".objectName");
                        }
                        else
                        {
                            sb.Replace("$AttributeName1$", attr.Name);
                        }
                    }
                    else
                    {
                        sb.Replace("$AttributeDisplayName2$", attr.DisplayName);
                        if (attr.Type == AttributeType.Keyword)
                        {
                            sb.Replace("$AttributeName2$", attr.Name + ".objectName");
                        }
                        else
                        {
                            sb.Replace("$AttributeName2$", attr.Name);
                        }
                    }
                    firstAttr = !firstAttr;
                }
                if (!firstAttr) // handle odd number of attributes
                {
                    sb.Replace("$AttributeDisplayName2$", "");
                    sb.Replace("$AttributeName2$", "");
                }
            }
            else if (StringUtils.Contains(verb, "Attribute", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (IAttribute attr in cls.Attributes)
                {
                    sb.Append(sectionSource);
                    sb.Replace("$AttributeDisplayName$", attr.DisplayName);
                    if (attr.Type == AttributeType.Keyword)
                    {
                        sb.Replace("$AttributeName$", attr.Name + ".objectName");
                    }
                    else
                    {
                        sb.Replace("$AttributeName$", attr.Name);
                    }
                }
            }
            else if (StringUtils.Contains(verb, "Class", StringComparison.InvariantCultureIgnoreCase) && sectionSource.Contains("$CreateAndRunFilterForClass$"))
            {
                foreach (IClass dependentClass in cls.GetDependentClasses(_restrictToParentMustExistsDependentClasses))
                {
                    if (!dependentClass.IsAbstract)
                    {
                        // Dependent classes that list this class among their component classes are
                        // skipped.
                        if (dependentClass.ComponentClasses.Find(cls.ID) == null)
                        {
                            sb.AppendLine("<<CreateFilter: " + dependentClass.Name + "DefaultFilter, " + dependentClass.Name + ">>");
                            sb.Append("  <<Columns: ");
                            int numberOfColumns = 0;
                            foreach (IAttribute attr in dependentClass.Attributes)
                            {
                                // A keyword attribute pointing back to this class is skipped, as
                                // are association classes' sequence1ID and sequence2ID.
                                if (attr.Type == AttributeType.Keyword)
                                {
                                    if (attr.RelatedClassID == cls.ID)
                                        continue;

                                    sb.Append(attr.Name + ".objectname/" + attr.DisplayName + ", ");
                                }
                                else
                                {
                                    if (dependentClass.IsAssociation && (attr.Name == "sequence1ID" || attr.Name == "sequence2ID"))
                                        continue;
                                    sb.Append(attr.Name + ", ");
                                }
                                // The count rises after each appended column and the loop stops
                                // once it exceeds 10, so at most 11 columns are listed.
                                if (++numberOfColumns > 10)
                                {
                                    break;
                                }
                            }
                            // Each column is written followed by ", ", so the last two characters
                            // are cut before closing the Columns tag.
                            sb.Length -= 2; // remove last ", "
                            sb.AppendLine(">>");
                            sb.AppendLine("<<End>>\n");
                            sb.AppendLine("<<FormattedFilter: " + dependentClass.Name + "DefaultFilter>>");
                            sb.AppendLine("<<End>>\n\n");
                        }
                    }
                }
            }
            return sb.ToString();
        }
    }
    #region Variable
    /// <summary>
    /// Name and Source are fixed at construction; only Value can change.
    /// </summary>
    public class Variable
    {
        public Variable(string name, string source, object initialValue = null)
        {
            Name = name;
            Source = source;
            Value = initialValue;
        }
        /// <summary>
        /// Unlike the other constructor, whose value defaults to null, this one starts with empty
        /// Source and Value strings.
        /// </summary>
        public Variable(string name)
        {
            Name = name;
            Source = "";
            Value = "";
        }

        public string Name { get; private set; }
        public string Source { get; private set; }
        public object Value { get; set; }
        /// <summary>
        /// When Value holds an array of variables, each element is cleared recursively and the
        /// array itself is kept; any other value is replaced by an empty string.
        /// </summary>
        public void Clear()
        {
            if (Value is Variable[])
            {
                foreach (Variable var in Value as Variable[])
                {
                    var.Clear();
                }
                return;
            }
            Value = "";
        }
    }
    #endregion
}

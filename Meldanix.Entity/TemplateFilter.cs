using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Meldanix.Data;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Entity
{
    /// <summary>
    /// This class provides methods to process Entity templates.
    /// </summary>
    public class TemplateFilter
    {
        /// <summary>
        /// These are the available report style types.  The style type can be used to
        ///  customize your output.  After filling in the String version of the macro data is stored into
        ///  the String Buffer
        /// </summary>
        public enum ReportStyle
        {
            /// <summary>
            /// TextStyle is the default report style.
            /// </summary>
            TextStyle = 0,
            /// <summary>
            /// HTMLStyle template supports HTML tags '&lt;' and '&gt;'
            /// </summary>
            HTMLStyle = 1,
            /// <summary>
            /// RTFStyle has not been implemented
            /// </summary>
            RTFStyle = 2
        };

        /// <summary>
        /// Parses the specified notification template for filtering instructions using the specified source as a reference 
        /// object.  
        /// </summary>
        /// <param name="refObject">A reference object, containing the filtered values for the notification.</param>
        /// <param name="templateText">The notification template that is to be filtered.</param>
        /// <exception cref="System.Exception">
        /// Failed to find usable source object interface for template processing - refObject is an invalid type
        /// or
        /// Template is missing '@end' tags - report may not be as desired
        /// or
        /// Too many '@end' tags encountered - output may be truncated
        /// </exception>
        public string FilterTemplate(string templateText, object refObject)
        {
            this.Template = templateText;
            _level = 0;
            _itemList = null;

            EntityItem item = null;

            //first determine what type of item is being passed in
            if (refObject == null)
            {
                item = null;
            }
            else
            {
                if (refObject is EntityItem)
                {
                    item = refObject as EntityItem;
                }
                else if (refObject is EntityItemList)
                {
                    _itemList = refObject as EntityItemList;
                    item = _itemList.Count > 0 ? _itemList[0] : null;
                }
                else
                {
                    throw new Exception("Failed to find usable source object interface for template processing - refObject is an invalid type");
                }
            }

            // The template is only scanned for a lowercase "<html" substring, so "<HTML" leaves
            // the style unchanged. Once set to HTML, the style stays set for later calls on this
            // instance.
            int len = this.Template.Length;
            if (this.Template.IndexOf("<html") >= 0)
            {
                this.Style = ReportStyle.HTMLStyle;
            }

            StringBuilder sb = new System.Text.StringBuilder(len * 2);
            // Rendering starts at offset 0 with the first list item as context. Blocks recurse
            // back into processSubSection at their own start offsets.
            processSubSection(sb, item, 0);

            // Each processSubSection call raises _level by one and lowers it again only when it
            // meets an end tag. The top-level pass ends with _level at 1 when every block tag has
            // a matching end, at 2 or more when end tags are missing, and at 0 when the top level
            // itself met an end tag.
            if (_level != 1)
            {
                //Had too many 'Start' tags or too many 'end' tags
                String str;
                if (_level > 1)
                {
                    str = "Template is missing '@end' tags - report may not be as desired";

                }
                else
                {
                    str = "Too many '@end' tags encountered - output may be truncated";
                }
                throw new Exception(str);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets or sets the repository that this filter should use to distribute query results.  This value
        /// is set automatically the constructor.  
        /// <remarks>
        /// It is important to note that templates make use of same data dictionary
        /// definitions that Entity uses when working with <see cref="Meldanix.Entity.TypeRepository"/> objects.  As a result, Meldanix recommends
        /// that you construct your own <i>virtual</i> types in your tempaltes.
        /// </remarks>
        /// <returns>The <see cref="Meldanix.Entity.TypeRepository"/> that this filter uses.</returns>
        public TypeRepository Repository
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style which the template filter should use.  
        /// </summary>
        public ReportStyle Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the template that this object references.  This is where entities can
        /// cache template text.
        /// </summary>
        public String Template
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current user's session object.  Most template filter operations require 
        /// administryia level privelages.  The operations will execution as the logged in user.  
        /// Their privlege level will determine what they can see in a template.
        /// </summary>
        public ISession Session
        {
            get;
            set;

        }

        /// <summary>
		/// Adds a local collection to the collection dictionary - This allows you to filter several 
        /// results (queries) in a single report.  
		/// </summary>
		public void AddLocalCollection(string key, IEnumerable<EntityItem> list)
        {
            _keyToCollectionOfResults.Add(key, list);
        }

        /// <summary>
        /// Invokes processing logic for a template using the specified resource ID and reference object.
        /// </summary>
        /// <param name="resourceID">The resource ID value for the EntityNotificationTemplate object to load.</param>
        /// <param name="refObject">A reference object, containing the filtered values for the notification.</param>
        /// <returns>The notifcation template text</returns>
        public String FilterTemplate(long resourceID, object refObject)
        {
            EntityItem template = this.Repository.GetItem(this.Session, "entitynotification", resourceID);

            String templateText = template.GetStringValue("entitytext");

            String retVal = FilterTemplate(templateText, refObject);

            return retVal;

        }

        /// <summary>
        /// Scans until we reach the command and matching terminator.
        /// 
        /// </summary>
        private void processSubSection(StringBuilder sb, EntityItem item, int iStart)
        {
            String macro;

            _level++;

            if (item != null)
            {
                long objectId = item.ID;
                long classId = item.Type.ID;
            }

            int iCur = iStart;
            // Text is copied verbatim up to each "<<". A "<<" with no later ">>" stops tag
            // scanning, and the rest of the template is copied as plain text.
            int end = this.Template.IndexOf("<<", iCur);

            while (end >= 0)  //Open tag found
            {

                if (end > iCur)  //Load all text from start to open tag
                {
                    sb.Append(this.Template.Substring(iCur, end - iCur));
                    iCur = end;
                }

                // This records the offset of the tag being handled, so a failure can be traced to
                // it. Nothing in this class reads the value back.
                _currentTagPos = end;  //In case an exception occurs
                iCur += 2;
                end = this.Template.IndexOf(">>", iCur);  //Find Close tag

                if (end >= 0)
                {
                    macro = this.Template.Substring(iCur, end - iCur);
                    iCur = end + 2;

                    // A true result means the tag was an end tag. The loop exits, and iCur already
                    // points past that tag, so text after it is not copied by this pass.
                    if (appendMacroData(sb, macro, item, ref iCur) == true)
                    {
                        _level--;
                        break;   //The macro was the 'end' terminator
                    }
                    else
                    {
                        end = this.Template.IndexOf("<<", iCur);
                    }
                }
                else  //No close tag found - no need to search more
                    break;
            }

            // This runs only when no further "<<" was found. When an end tag is hit, end is still
            // non-negative, so text after the end tag is left to the caller, which jumps past the
            // block with skipSubSection.
            if (end < 0 && iCur != this.Template.Length)  // Copy any remaining text to buffer
            {
                sb.Append(this.Template.Substring(iCur, this.Template.Length - iCur));
            }
        }

        /// <summary>
        /// The first character is stripped only if it matches. An empty string throws
        /// IndexOutOfRangeException, because source[0] is read without a length check.
        /// </summary>
        private bool testAndRemove(ref string source, char match)
        {
            if (source[0] == match)
            {
                source = source.Substring(1);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Processes tags in the template form and appends results to the string buffer
        /// </summary>	
        private bool appendMacroData(StringBuilder sb, string macro, EntityItem obj, ref int iCur)
        {
            // The first character selects the tag kind. An empty tag "<<>>" throws here.
            char cmd = macro[0];
            string id = macro.Substring(1);

            switch (cmd)
            {
                case '$': //<<$id>> CollectionDataSet
                    {
                        // "End" is matched case-insensitively, so "<<$end>>" and "<<$END>>" both
                        // close a block. Any other id is taken as a collection key.
                        if (id.Length == 3 && string.Compare(id, "End", true, CultureInfo.InvariantCulture) == 0)  //case Insensitive match
                        {
                            return true;
                        }

                        // After the block has been rendered for every element, iCur is moved past
                        // the block's matching end tag. The same body is re-read once per element
                        // from the same start offset.
                        processCollectionBlock(sb, id, obj, ref iCur);
                    }
                    break;

                case '@': //<<@id>> GoToQuery the Next dataset
                    {
                        if (id.Length == 3 && string.Compare(id, "End", true, CultureInfo.InvariantCulture) == 0)  //case Insensitive match
                        {
                            return true;
                        }

                        processFilterBlock(sb, id, obj, ref iCur);
                    }
                    break;

                case '!': //<<!id>> LookIn
                    {
                        if (id.Length == 3 && string.Compare(id, "End", true, CultureInfo.InvariantCulture) == 0)  //case Insensitive match
                        {
                            return true;
                        }

                        processRelatedObjectsBlock(sb, id, obj, ref iCur);
                    }
                    break;

                case '^': //<<^id>> Embedded Collection
                    {
                        if (id.Length == 3 && string.Compare(id, "End", true, CultureInfo.InvariantCulture) == 0)  //case Insensitive match
                        {
                            return true;
                        }

                        processEmbeddedCollectionBlock(sb, id, obj, ref iCur);
                    }
                    break;

                case '*':  // <<*[id]>> Lookup single record
                    if (id.Length == 3 && string.Compare(id, "End", true, CultureInfo.InvariantCulture) == 0)  //case Insensitive match
                    {
                        return true;
                    }

                    processLookupBlock(sb, id, obj, ref iCur);
                    break;

                case '#':
                    appendHTMLFilter(sb, id, obj);
                    break;

                case '%': // <<%id>> Output system info only	
                    // The whole macro is passed, including the '%', because appendSystemData reads
                    // the command at index 1.
                    appendSystemData(sb, macro, obj);
                    break;


                // The prefixes on these tags are decoded inside appendAttribute by peeling off
                // leading characters in a fixed order.
                default:  //<<id>>, <<-id>>, <<+id>>, <<~id>>, <<~+id>> Output attribute
                    appendAttribute(sb, macro, obj);
                    break;
            }

            return false;
        }

        private void processFilterBlock(StringBuilder sb, string macro, object obj, ref int iCur)
        {

            int subSecBegin = iCur;

            // The id "@" makes the tag "<<@@>>". It iterates the list given to FilterTemplate
            // instead of running a query.
            if (macro == "@") // The 'virtual' query for the collection.  Lets you iterate over the EntityList!
            {
                if (_itemList == null)
                {
                    throw new Exception("No object list available - cannot iterate over <<@@>> tag.");
                }

                foreach (EntityItem entObject in _itemList)
                {
                    processSubSection(sb, entObject, subSecBegin);
                }
            }
            else  // Normal query
            {
                // The Results object is disposed once the block has been rendered for every row,
                // including when rendering throws.
                using (Results query = executeFilter(macro, obj as EntityItem))
                {

                    foreach (EntityItem entObject in query)
                    {
                        processSubSection(sb, entObject, subSecBegin);
                    }
                }
            }

            // Scanning the block again finds where it ends. This must run even when there were no
            // rows, since then processSubSection never consumed the body.
            iCur = skipSubSection(subSecBegin, '@');  // Cache up to and continue with the text after the end block
        }

        private void processCollectionBlock(StringBuilder sb, string macro, object obj, ref int iCur)
        {
            int subSecBegin = iCur;
            // The dictionary indexer throws KeyNotFoundException when no collection was added
            // under this key with AddLocalCollection.
            IEnumerable<EntityItem> dataSetSource = _keyToCollectionOfResults[macro];

            foreach (EntityItem entObject in dataSetSource)
            {
                processSubSection(sb, entObject, subSecBegin);
            }

            iCur = skipSubSection(subSecBegin, '$');
        }

        private void processEmbeddedCollectionBlock(StringBuilder sb, string macro, object obj, ref int iCur)
        {
            int subSecBegin = iCur;
            String attrib = macro;
            EntityItem entObject = obj as EntityItem;

            if (!(obj is EntityItem))
            {
                throw new InvalidOperationException("The specified item is not an EntityItem.");
            }

            // FIND THE ENTRY IN THE BUCKET - THE NAME IS THE IDENTIFIER - NOT THE RELATED TYPE NAME
            IEnumerable<EntityItem> list = entObject.GetValue(attrib) as IEnumerable<EntityItem>;

            if (list == null)
            {
                throw new InvalidOperationException(String.Format("No sub collection with name '{0}' was found.", macro));
            }

            foreach (EntityItem item in list)
            {
                processSubSection(sb, item, subSecBegin);
            }

            iCur = skipSubSection(subSecBegin, '^');
        }

        private Results executeFilter(String macro, EntityItem item)
        {
            Query query;
            EntityFieldList fieldList;
            string attrib;

            bool contextFilter;

            // A leading '+' is dropped first and then a '~'. So "+~Type" turns the context filter
            // off, but "~+Type" leaves a '+' and keeps the filter on. The query is built from the
            // stripped name.
            attrib = macro.Substring(0);
            testAndRemove(ref attrib, '+');
            contextFilter = !testAndRemove(ref attrib, '~');

            if (item != null)
            {
                long objectId = item.Type.ID;
                long classId = item.ID;
            }

            // Build the query
            query = this.Repository.CreateQuery(this.Session, attrib);

            // Add the context filter; i.e. Filter only for related objects
            if (contextFilter && item != null)
            {
                fieldList = query.Type.FindRelationshipFields(item.Type);

                //If we found exactly one 
                if (fieldList.Count == 1)
                {
                    query.AddConstraint(fieldList[0].ColumnName, item.ID);
                }
                else
                {
                    throw new Exception(String.Format("Nested filter's relationship to current object is ambiguous or undefined: {0} related fields found in parent" +
                                                        " (should be 1) Current item type: {1}, Query type: {2}", fieldList.Count, item.Type.Name, query.Type.Name));
                }
            }

            return query.Execute((Meldanix.Entity.EntityDataAccess)null);
        }

        private void processRelatedObjectsBlock(StringBuilder sb, string macro, EntityItem item, ref int iCur)
        {
            String objSearchType = null;
            String attribute = null;

            // "<<!Type,attr>>" names the type to search and the relationship attribute. With no
            // comma, or with a comma in first position, the whole text is the type and the
            // attribute stays null.
            int idx = macro.IndexOf(',');

            if (idx > 0)
            {
                objSearchType = macro.Substring(0, idx);
                attribute = macro.Substring(idx + 1);
            }
            else
            {
                objSearchType = macro;
            }

            int subSecBegin = iCur;

            foreach (EntityItem entObject in GetObjectsRelatedTo(item, objSearchType, attribute))
            {
                processSubSection(sb, entObject, subSecBegin);
            }

            iCur = skipSubSection(subSecBegin, '!');  // Cache up to and continue with the text after the end block

        }

        private void processLookupBlock(StringBuilder sb, string macro, EntityItem item, ref int iCur)
        {
            int subSecBegin = iCur;

            // When no related record exists, the body is not rendered at all. It is still skipped,
            // so the text after the end tag continues normally.
            EntityItem entObject = item.GetRelatedItem(this.Session, macro);

            if (entObject != null)
                processSubSection(sb, entObject, subSecBegin);

            iCur = skipSubSection(subSecBegin, '*');  // Cache up to and continue with the text after the end block
        }

        private Int32 skipSubSection(int iStart, char matchCommand)
        {
            int iCur;
            int end;

            iCur = iStart;
            end = this.Template.IndexOf("<<", iCur);

            while (end >= 0)  //Open tag found
            {
                if (end > iCur)  //Load all text from start to open tag
                {
                    iCur = end;
                }

                iCur += 2;
                end = this.Template.IndexOf(">>", iCur);  //Find end

                if (end >= 0)
                {
                    end += 2;
                    char ch = this.Template[iCur];

                    // The test (end - iCur) == 6 holds for a command character plus "End" plus
                    // ">>". That is exactly a four-character tag body such as "@End".
                    if ((end - iCur) == 6 && ch == matchCommand && string.Compare(this.Template.Substring(iCur + 1, 3), "End", true, CultureInfo.InvariantCulture) == 0)
                        return end;  //Begining of <<Z/y/x/@End/>>
                    else if (ch == '@' || ch == '*' || ch == '!' || ch == '$' || ch == '^')
                        iCur = skipSubSection(end, ch);
                    else
                        iCur = end;

                    end = this.Template.IndexOf("<<", iCur);
                }
                else  //No matching close tag - just exit loop
                    break;
            }

            // This is reached when no matching end tag exists. The offset returned is the last
            // character, not the length.
            return this.Template.Length - 1;
        }

        /// <summary>
        /// This method executes a filter for an HTML notification.
        /// </summary>
        private void appendHTMLFilter(StringBuilder sb, string macro, object obj)
        {
            // The HTML filter only runs the query, so a context mismatch can still throw. Nothing
            // is appended to the buffer.
            string attrib = macro.Substring(0);

            string temp = attrib;
            testAndRemove(ref temp, '+');
            using (executeFilter(macro, obj as EntityItem))
            {
            }
        }

        /// <summary>
        /// This function can be used to separate any content between the given start bracket and end bracket
        /// in the given macro string.
        /// The method then returns the between values separated from the macro and modifies the passed in macro.
        /// </summary>
        private String getRemoveBetween(ref String macro, char startBracket, char endBracket)
        {
            string retval = "";
            int left = macro.IndexOf(startBracket);
            // The bracket must come after at least one character, since left > 0. The value ends
            // at the last closing bracket, and everything from the opening bracket onward is cut
            // from the macro. For example, "Due[dd/MM]" gives "dd/MM" and leaves "Due".
            if (left > 0)
            {
                int right = macro.LastIndexOf(endBracket);
                if (right > 0)
                {
                    retval = macro.Substring(left + 1, right - left - 1);
                    macro = macro.Substring(0, left); // macro is what is left after pulling the between value out

                }
            }
            return retval;
        }

        /// <summary>
        /// This function takes a legacy style format like '%w %2d/%2m/%4y' and converts it to
        /// .NET style format like 'd dd/MM/yyyy'.
        /// </summary>
        private String convertLegacyDateFormat(String format)
        {
            string retval = format;

            if (format.IndexOf('%') >= 0)
            {
                // This is a legacy format, convert it to .NET style

                retval = retval.Replace("%2d", "dd");
                retval = retval.Replace("%2m", "MM");
                retval = retval.Replace("%4y", "yyyy");
                retval = retval.Replace("%2y", "yy");

                retval = retval.Replace("%p", "tt");
                retval = retval.Replace("%m", "M");
                retval = retval.Replace("%y", "yy");
                retval = retval.Replace("%M", "mm");
                retval = retval.Replace("%S", "ss");
                retval = retval.Replace("%b", "MMM");
                retval = retval.Replace("%B", "MMMM");
                retval = retval.Replace("%a", "ddd");
                retval = retval.Replace("%A", "dddd");

                // The weekday and day-of-year are inserted as numbers with a space on each side.
                // Being digits, they pass through the date formatter unchanged.
                retval = retval.Replace("%w", String.Format(" {0} ", (int)_reportDateTime.DayOfWeek));
                retval = retval.Replace("%j", String.Format(" {0} ", _reportDateTime.DayOfYear.ToString()));
            }
            return retval;
        }

        private void appendSystemData(StringBuilder sb, string macro, EntityItem obj)
        {
            // The command letter is at index 1, after the '%'. A bare "<<%>>" throws here.
            char cmd = macro[1];

            switch (cmd)
            {
                case 'D':
                case 'd': //Date
                    String formatInfo = getRemoveBetween(ref macro, '[', ']');
                    if (formatInfo.Length > 0)
                    {
                        formatInfo = convertLegacyDateFormat(formatInfo);
                        sb.Append(_reportDateTime.ToString(formatInfo));
                    }
                    else
                    {
                        sb.Append(_reportDateTime.ToString());
                    }
                    break;

                case 'U':
                case 'u':
                    sb.Append(encodeForStyle(this.Session.User.Name));
                    break;

                case 'I':
                case 'i':
                    sb.Append(this.Session.User.ID.ToString());
                    break;

                case 'R':
                case 'r':
                    sb.Append(encodeForStyle(this.Session.User.RealName));
                    break;

                case 'O':
                case 'o':
                    sb.Append(getObjPopBaseURL());
                    // This needs a current item. When the template runs with no reference object,
                    // obj is null and the call throws.
                    sb.AppendFormat("/Entity/ItemPop.aspx?objectId={0}&classID={1}", obj.ID, obj.Type.ID);
                    break;

                case '{':  // <<%{parameterName}>>.
                    String param = getRemoveBetween(ref macro, '{', '}');
                    
                    // An unknown parameter name, or no parameters given to the constructor, writes
                    // nothing.
                    if (_parameters != null && _parameters.ContainsProperty(param))
                    {
                        sb.Append(_parameters[param].ToString());
                    }
                    break;

            }
        }

        private String getObjPopBaseURL()
        {
            return "http://AppServer";
        }

        private String encodeForStyle(String text)
        {
            if (this.Style == ReportStyle.HTMLStyle && text != null)
                return WebUtility.HtmlEncode(text);
            return text;
        }

        private void appendAttribute(StringBuilder sb, string macro, EntityItem obj)
        {
            bool popItemFlag;
            bool popObjectFlag;
            bool other;
            bool contextFilter;

            bool quickWrite;

            int idx;
            Int64 itemTypeID = 0;
            Int64 itemID = 0;
            object value = null;
            String strValue = null;
            String attrib = null;
            String formatInfo;

            attrib = macro.Substring(0);
            // The flags are stripped in this fixed order. "++Name" sets both link flags, "-" reads
            // the original value, and "~" skips field-type handling. Prefixes written in any other
            // order stay in the attribute name.
            popItemFlag = testAndRemove(ref attrib, '+');
            popObjectFlag = testAndRemove(ref attrib, '+');
            other = testAndRemove(ref attrib, '-');
            contextFilter = testAndRemove(ref attrib, '~');

            if (obj != null)
            {
                itemTypeID = obj.Type.ID;
                itemID = obj.ID;
            }

            formatInfo = getRemoveBetween(ref attrib, '[', ']');

            // FIND THE ENTRY IN THE BUCKET - THE NAME IS THE IDENTIFIER - NOT THE RELATED TYPE NAME
            if (!other)
            {
                // obj must not be null here, so an attribute tag outside any item context throws.
                value = obj.GetValueEx(attrib);
                strValue = value == null ? "" : value.ToString();
            }
            else
            {
                value = obj.GetOriginalValueEx(attrib);
                strValue = value == null ? "" : value.ToString();
            }

            // strValue is set to "" when the value is null, so it is never null at this point.
            if (strValue == null)
            {
                // QA BUG test 168243 had an extra slash that did not get stripped
                if (macro.IndexOfAny(new[] { '\\', '{', '}' }) > 0)
                {
                    throw new Exception(String.Format("Tag '<<{0}>>' appears to have been corrupted with unexpected characters.  Please fix the template or run the template cleanup script to remove the characters from this tag.", macro));
                }

                if (macro.IndexOf('.') < 0)
                    sb.Append(" ");
            }
            else
            {
                EntityField finalField;
                Int32 i;

                // A DataSetName on a non-list field means the stored value is an id. It is
                // replaced with its literal text only when it parses as an Int64.
                if (!contextFilter)
                {
                    // GENERIC FIELD HANDLING
                    FieldAddress fieldAdd = new FieldAddress(obj.Type, attrib);
                    finalField = fieldAdd.ResolveFinalField(Repository);

#pragma warning disable 612
                    if ((finalField.DataType != Meldanix.Entity.Common.EntityFieldType.ListValue) && (finalField.DataSetName.Length > 0))
                    {
                        Int64 listID = 0;
                        if (Int64.TryParse(strValue, out listID))
                        {

                            // Related Item Handling
                            strValue = this.Repository.GetDataSetLiteral(finalField.DataSetName, listID);
                        }
                    }
                    else if (finalField.DataType == Meldanix.Entity.Common.EntityFieldType.DatetimeValue || finalField.DataType == Meldanix.Entity.Common.EntityFieldType.DateValue)
                    {
                        if (formatInfo.Length == 0)
                        {
                            if (finalField.DataType == Meldanix.Entity.Common.EntityFieldType.DatetimeValue)
                            {
                                // With no format given, a datetime keeps only the text before the
                                // first space, which is the date part of its default string.
                                i = strValue.IndexOf(' ');
                                if (i != -1)
                                {
                                    strValue = strValue.Substring(0, i);
                                }
                            }
                        }
                        else if (strValue.Length > 0)
                        {
                            // The format is applied to the raw value, not to the string, so the
                            // original DateTime is formatted directly.
                            strValue = Convert.ToDateTime(value).ToString(formatInfo);
                        }
                    }
                }
                switch (this.Style)
                {
                    case ReportStyle.HTMLStyle:
                        // Encoding happens before the line-break tags are added, so the inserted
                        // "<p>" and "<br>" tags are not escaped. A value that starts with "\n" is
                        // not converted, because IndexOf must be greater than 0.
                        strValue = WebUtility.HtmlEncode(strValue);
                        if (strValue.IndexOf('\n') > 0)
                        {
                            strValue = strValue.Replace("\r\n\r\n", "<p>");
                            strValue = strValue.Replace("\r\n", "<br>");
                            strValue = strValue.Replace("\n\n", "<p>");
                            strValue = strValue.Replace("\n", "<br>");
                        }
                        break;

                    case ReportStyle.RTFStyle:

                        break;
                }

                quickWrite = false;

                if (popItemFlag)
                {
                    idx = macro.LastIndexOf('.');

                    // Test for "<+Obj.Attrib>".
                    if (idx > 0 && popObjectFlag)
                    {
                        // Make sure the attrib exists 
                        EntityItem relItem = obj.GetRelatedItem(this.Session, attrib);

                        if (relItem != null)
                        {
                            itemID = relItem.ID;
                            itemTypeID = relItem.Type.ID;
                        }
                        else
                            quickWrite = true;
                    }

                    // The opening anchor and the closing "</a>" below use the same condition, so
                    // the link tags stay balanced.
                    if ((popItemFlag && !quickWrite) == true)
                    {
                        sb.Append("<a href=\"");
                        sb.Append(this.getObjPopBaseURL());
                        sb.AppendFormat("/Workview/ObjectPop.aspx?objectId={0}&classID={1}\">", itemID, itemTypeID);
                    }
                }

                sb.Append(strValue);

                if (popItemFlag && quickWrite != true)
                    sb.Append("</a>");
            }
        }

        private int skipSubSection(string template, int iStart)
        {
            return iStart;
        }

        private EntityItemList GetObjectsRelatedTo(EntityItem sourceItem, string typeToSearchForObjectsIn, string relationshipAttributeName)
        {
            return sourceItem.GetRelatedItems(typeToSearchForObjectsIn, relationshipAttributeName);
        }

        /// <summary>
        /// Converts tags back to tagfilter compatibility
        /// </summary>
        /// <param name="source">The tag to clean up.</param>
        /// <param name="tagCleanup">Not used.</param>
        /// <returns>A filter friendly representation of the tag.</returns>
        public static string TemplateCleanup(string source, bool tagCleanup)
        {
            // The text inside "<<" and ">>" is copied with formatting runs removed. A '\\', '{' or
            // ';' begins a run, which is dropped up to and including the next space, '}' or
            // newline. Text outside tags is copied unchanged.
            bool inTag = false;
            bool extendedTag = false;
            char last = '\0';
            StringBuilder target = new StringBuilder(source.Length);

            foreach (char ch in source)
            {
                if (inTag == false)
                {
                    // A tag starts only at the second of two consecutive '<' characters. Dropped
                    // characters do not update last, so "<" followed by a dropped run and then "<"
                    // still counts as two.
                    if ((ch == '<') && (last == '<'))
                        inTag = true;

                    target.Append(ch);
                    last = ch;
                    continue;
                }

                if ((ch == '>') && (last == '>'))
                {
                    inTag = false;
                    extendedTag = false;

                    target.Append(ch);
                    last = ch;
                    continue;
                }

                if (extendedTag)
                {
                    switch (ch)
                    {
                        case ' ':
                        case '}':
                        case '\n':
                            extendedTag = false;
                            break;

                        default:
                            break;
                    }
                    continue;
                }

                switch (ch)
                {
                    case '\\':
                    case '{':
                    case ';':
                        extendedTag = true;
                        continue;

                    default:
                        break;
                }
                target.Append(ch);
                last = ch;
            }

            return target.ToString();
        }

        private Int32 _level = 0;
        private int _currentTagPos = 0;

        private EntityItemList _itemList;  // If used the result is referencable using the '@' char

        private Element _parameters = null;

        private Dictionary<string, IEnumerable<EntityItem>> _keyToCollectionOfResults = new Dictionary<string, IEnumerable<EntityItem>>();

        /// <summary>
        /// The report time is captured once, when the filter is built. Every date tag on this
        /// instance shows the same moment.
        /// </summary>
        private DateTime _reportDateTime = DateTime.Now;

        /// <summary>
        /// Constructor for the TemplateFilter class.
        /// </summary>
        /// <param name="session">The Entity session to use for this TemplateFilter.</param>
        /// <param name="parameters">A collection of additional parameters to use in the template.</param>
        public TemplateFilter(ISession session, Element parameters)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // The repository is chosen by the session's data source. That is why a null session is
            // refused first.
            this.Repository = TypeRepository.GetRepository(session.DataSourceName, "");
            this.Session = session;
            this.Style = TemplateFilter.ReportStyle.TextStyle;
            _parameters = parameters;
        }
    }
}

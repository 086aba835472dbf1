/*
 * Validates the configuration of WV workflow tasks and reports each problem as a
 * TaskConfigurationIssue on an IValidationResult. Most methods take a result, add issues to it and
 * return that same object, so a caller can run several checks into one result;
 * ValidateForParameters alone creates its own. Attribute setter checks read the ClassID from
 * args.Configuration, find that class in args.Repository, parse the setter XML and pass each
 * setter to ValidateAttributeValueAsync, which checks the value against its attribute's data type.
 * Template checks pull <<...>> macros from text and resolve attribute macros against a stack of
 * class IDs: filter macros push onto it and END macros pop from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// Abstract base for WV task validation services. It declares no fields, and each check reads
    /// what it needs from ValidationArgs, so checks can be called in any order on one shared
    /// result.
    /// </summary>
    internal abstract class WVValidationServiceBase : ValidationServiceBase
    {
        public WVValidationServiceBase(ConfigurationModule module) : base(module) { }

        #region WV Validation Methods
        /// <summary>
        /// Checks the application and class IDs in the task configuration. A missing ApplicationID
        /// is an error. An ApplicationID whose DatabaseID is 0 passes with no class checks.
        /// Otherwise ClassID must be present, and when forCreateObject is true the class must also
        /// exist and must not extend an external class.
        /// </summary>
        public IValidationResult ValidateForApplicationClass(IValidationResult result, ValidationArgs args, bool forCreateObject = false)
        {
            ItemID applicationID;
            // The return value of TryGetValue is not used; only the null test below decides
            // whether an application was chosen.
            args.Configuration.TryGetValue("ApplicationID", out applicationID);
            if (applicationID == null)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_APPLICATION_REQUIRED"), ValidationIssueSeverity.Error, "ApplicationID");
            }
            else if (applicationID.DatabaseID != 0)
            {
                ItemID classID;
                args.Configuration.TryGetValue("ClassID", out classID);
                if (classID == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_CLASS_REQUIRED"), ValidationIssueSeverity.Error, "ClassID");
                }
                else if (forCreateObject)
                {
                    WVClass cls = null;
                    // This is the synchronous lookup, unlike the async methods below. A class that
                    // is not found yields CLASS_DOES_NOT_EXIST; a class that is found but extends
                    // an external class yields the external-extension error, both on the ClassID
                    // field.
                    if (WVClass.TryFindByID(args.Repository as Repository, classID, out cls))
                    {
                        if (cls.GetExternalClassThisExtends() != null)
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_WFACTION_CANNOT_CREATE_EXTERNAL_EXTENSION"), ValidationIssueSeverity.Error, "ClassID");
                        }
                    }
                    else
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_WFACTION_CLASS_DOES_NOT_EXIST"), ValidationIssueSeverity.Error, "ClassID");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the other checks, this one starts a fresh result from Create instead of adding to
        /// one passed in, so the caller has to use the returned object. Parameters fails when the
        /// key is absent or equal to ItemID.None.
        /// </summary>
        public IValidationResult ValidateForParameters(ValidationArgs args)
        {
            IValidationResult result = Create<IValidationResult>();
            ItemID parameters;
            if (!args.Configuration.TryGetValue("Parameters", out parameters) || parameters == ItemID.None)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"), ValidationIssueSeverity.Error, "Parameters");
            }
            return result;
        }

        /// <summary>
        /// Checks a setter block in the configuration XML. An empty XML string, an xpath that
        /// matches nothing, or a matched node without children all yield the same
        /// ATTRIBUTES_REQUIRED issue on the "Attributes" field. Only a node with children has its
        /// values passed on to ValidateAttributeValuesAsync with the same xpath.
        /// </summary>
        public async Task<IValidationResult> ValidateForAttributeSettersAsync(IValidationResult result, ValidationArgs args, string xpath, System.Threading.CancellationToken cancellation)
        {
            if (StringUtils.IsNotNullOrEmpty(args.Configuration.Xml))
            {
                // Setting XmlResolver to null before loading stops the parser from resolving
                // external entities or DTDs referenced in the configuration text.
                XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
                xmlDoc.SecureLoadXml(args.Configuration.Xml);

                // SelectSingleNode returns only the first match, so only that node's children
                // decide whether the block counts as empty.
                XmlNode attributes = xmlDoc.SelectSingleNode(xpath);
                if (attributes == null || (attributes.HasChildNodes == false))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTES_REQUIRED"), ValidationIssueSeverity.Error, "Attributes");
                }
                else
                {
                    #region Validate the Attribute Values
                    // The callee parses the XML again, so the document loaded here serves only
                    // this presence test.
                    await ValidateAttributeValuesAsync(result, args, xpath, cancellation);
                    #endregion
                }
            }
            else
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTES_REQUIRED"), ValidationIssueSeverity.Error, "Attributes");
            }

            return result;
        }
        /// <summary>
        /// Validate Attribute Values
        /// </summary>
        /// <param name="xpath">Do Not Include the &lt;Attributes/ExtendedAttributes&gt; node</param>
        public async Task<IValidationResult> ValidateAttributeValuesAsync(IValidationResult result, ValidationArgs args, string xpath, CancellationToken cancellation)
        {
            // With no ClassID, or with a class that cannot be found, every setter is skipped and
            // the result is returned unchanged, because attribute types can only be resolved
            // through the class.
            ItemID classId;
            Boolean validateMacro = args.Configuration.TryGetValue("ClassID", out classId);
            if (!validateMacro)
            {
                return result;
            }

            WVClass cls = await WVClass.TryFindByIDAsync(args.Repository as Repository, classId, cancellation);
            if (cls == null)
            {
                return result;
            }

            // Every node the xpath selects is visited, and each must be an element because the
            // foreach casts it to XmlElement.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.SecureLoadXml(args.Configuration.Xml);

            XmlNodeList attributes = xmlDoc.SelectNodes(xpath);
            foreach (XmlElement attribute in attributes)
            {
                // A missing sourcetype attribute means SetterType.Constant. When it is present,
                // its text is read with Convert.ToInt64 and cast to SetterType, so it has to be a
                // whole number. A missing dataaddress attribute or Value child becomes an empty
                // string.
                XmlNode nodeSourceType = attribute.SelectSingleNode("@sourcetype");
                SetterType setterType = (nodeSourceType != null) ? (SetterType)Convert.ToInt64(nodeSourceType.InnerText) : SetterType.Constant;
                XmlNode nodeDataAddress = attribute.SelectSingleNode("@dataaddress");
                string dataAddress = (nodeDataAddress != null) ? nodeDataAddress.InnerText : String.Empty;
                XmlNode nodeValue = attribute.SelectSingleNode("Value");
                string value = (nodeValue != null) ? nodeValue.InnerText : String.Empty;
                // Every setter is reported under the fixed field name "Attributes" with stock
                // attributes disallowed, so a stock attribute ID here is judged only by the
                // class's own attributes.
                await ValidateAttributeValueAsync(result, args, "Attributes", dataAddress, value, setterType, false, cancellation);
            }

            return result;
        }

        /// <summary>
        /// Checks one setter value against the type of the attribute that its data address ends in.
        /// The attribute is resolved in order: stock attributes when allowStockAttributes is true,
        /// then the class's own attributes by class-attribute ID, then one special ID at
        /// institution level. An unresolved attribute is an error. A resolved one has its value
        /// parsed by data type; values beginning with "~" or "%", property setters and, for most
        /// types, empty values are not parsed.
        /// </summary>
        public async Task ValidateAttributeValueAsync(IValidationResult result, ValidationArgs args, string fieldName, string dataAddress, string value, SetterType setterType, Boolean allowStockAttributes, CancellationToken cancellation)
        {
            ItemID classId;
            // The ClassID and class lookup are repeated here because this public method may be
            // called without ValidateAttributeValuesAsync. With no class, nothing is added.
            Boolean validateMacro = args.Configuration.TryGetValue("ClassID", out classId);
            if (!validateMacro)
            {
                return;
            }

            WVClass cls = await WVClass.TryFindByIDAsync(args.Repository as Repository, classId, cancellation);
            if (cls == null)
            {
                return;
            }

            Boolean bEditAttributeFound = false;
            Meldanix.WorkView.AttributeType dataType = Meldanix.WorkView.AttributeType.Unknown;
            string attributeName = string.Empty;

            // Only the last element of the parsed data address names the attribute being set. An
            // empty address gives 0 through LastOrDefault, which must then match a stock or class
            // attribute with ID 0 or be reported as not in the class.
            long lastAttributeID = RepositoryUtils.ConvertStringToDataAddress(dataAddress).LastOrDefault<long>();

            
            WVAttribute.StockAttribute wvStockAttribute;

            if (allowStockAttributes)
            {
                // Stock attribute IDs double as SystemAttributeType values, so the enum cast
                // yields the data type. On this path the attribute variable stays null, which
                // later turns off the text length check.
                wvStockAttribute = WVAttribute.StockAttributes.StockAttributeList.FirstOrDefault(o => o.ID == lastAttributeID);
                if (wvStockAttribute != null)
                {
                    bEditAttributeFound = true;
                    Meldanix.Common.Core.WorkView.SystemAttributeType sysEnumValue = (Meldanix.Common.Core.WorkView.SystemAttributeType)wvStockAttribute.ID;
                    dataType = sysEnumValue.GetDataType();
                    attributeName = wvStockAttribute.Name;
                }
            }

            WVAttribute attribute = null;

            if (!bEditAttributeFound)
            {
                // A class attribute supplies its own DataType and its name. Messages show that
                // name as "name (id)", for example "Status (21)".
                attribute = await cls.TryFindAttributeByClassAttrIDAsync(Convert.ToInt64(lastAttributeID), cancellation);
                if (attribute != null)
                {
                    bEditAttributeFound = true;
                    dataType = attribute.DataType;
                    attributeName = await attribute.GetNameAsync();
                }
                else
                {
                    // ID 56 is accepted without being a class attribute only when the repository
                    // is at institution level. It is then checked as an Integer and labelled with
                    // the STR_OS_INSTITUTION text.
                    if ((lastAttributeID == 56) && (args.Repository as Repository).InstitutionLevel == global::Meldanix.InstitutionLevel.Institution)
                    {
                        bEditAttributeFound = true;
                        dataType = Meldanix.WorkView.AttributeType.Integer;
                        attributeName = Strings.GetString("STR_OS_INSTITUTION");
                    }
                }
            }

            if (!bEditAttributeFound)
            {
                // The message quotes both the unresolved attribute ID and the class ID, and the
                // method stops, so no value check runs.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_NOT_IN_CLASS", lastAttributeID, classId), ValidationIssueSeverity.Error, fieldName);
                return;
            }

            // A value beginning with "~" or "%" skips the type check, whatever its data type. This
            // test runs before the switch, so "~abc" passes even for an Integer attribute.
            if (value.StartsWith("~") || value.StartsWith("%"))
            {
                return;
            }

            // Don't check property values.
            if (setterType == SetterType.Property)
            {
                return;
            }

            // Each case parses the trimmed value and adds at most one issue when parsing fails.
            // Messages quote the trimmed value, except Relation and Boolean, which quote it as
            // given.
            switch (dataType)
            {
                // Integer and Lookup accept whatever Int64.TryParse takes after trimming, so " 42
                // " passes and "4.2" fails; an empty value is allowed.
                case Meldanix.WorkView.AttributeType.Integer:
                case Meldanix.WorkView.AttributeType.Lookup:
                    {
                        if (StringUtils.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        Int64 temp;
                        if (!Int64.TryParse(value.Trim(), out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_NUMERIC", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Currency:
                    {
                        if (StringUtils.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        decimal temp;
                        // Currency is parsed with the current culture and allows a sign,
                        // parentheses, a decimal point, group separators and a currency symbol, so
                        // under an en-US culture "($1,234.50)" parses as -1234.50. Exponents such
                        // as "1e3" are not allowed.
                        if (!decimal.TryParse(value.Trim(), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowParentheses | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowCurrencySymbol, System.Globalization.CultureInfo.CurrentCulture, out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_CURRENCY", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Float:
                    {
                        if (StringUtils.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        Double temp;
                        // Float uses Double.TryParse with its default styles and the current
                        // culture, which also accept exponents: "1e3" passes here even though
                        // Currency would reject it.
                        if (!Double.TryParse(value.Trim(), out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_NUMERIC", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.HighPrecisionNumber:
                    {
                        if (StringUtils.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        decimal temp;
                        // HighPrecisionNumber uses decimal.TryParse with default styles, so unlike
                        // Currency it rejects a currency symbol or parentheses: "(5)" fails here.
                        if (!decimal.TryParse(value.Trim(), out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_NUMERIC", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Date:
                case Meldanix.WorkView.AttributeType.Time:
                    {
                        // Here emptiness is tested after trimming, so a whitespace-only value
                        // passes. Date and Time share one DateTime.TryParse under the current
                        // culture, so a time-only value such as "14:30" also passes for a Date
                        // attribute.
                        if (StringUtils.IsNullOrEmpty(value.Trim()))
                        {
                            break;
                        }
                        DateTime temp;
                        if (!DateTime.TryParse(value.Trim(), out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_DATE", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Text:
                case Meldanix.WorkView.AttributeType.MultilineText:
                case Meldanix.WorkView.AttributeType.VeryLongText:
                case Meldanix.WorkView.AttributeType.ExpandableText:
                    {
                        // The length check needs a class attribute, so stock and special-ID text
                        // values are never limited, and a DataLength of 0 means no limit. With
                        // DataLength 10, "ABCDEFGHIJK" (11 characters) adds an issue quoting 11.
                        if (attribute != null)
                        {
                            if (value.Length > attribute.DataLength && attribute.DataLength != 0)
                            {
                                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_TEXT", value.Length, $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                            }
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Relation:
                    {
                        long relationId = 0;
                        // Relation accepts an empty or whitespace-only value, or any whole number:
                        // "123" passes and "ABC" is reported.
                        if (value.Trim().Length == 0 || long.TryParse(value.Trim(), out relationId))
                        {
                            break;
                        }
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_RELATION", value, $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        break;
                    }
                case Meldanix.WorkView.AttributeType.Boolean:
                    {
                        // Boolean accepts "true" or "false" in any letter case, or the exact
                        // strings "0" and "1" after trimming. Any other text, including an empty
                        // value, is reported.
                        if (Boolean.TryParse(value.Trim(), out Boolean temp))
                        {
                            break;
                        }
                        string val = value.Trim();
                        if (val != "0" && val != "1")
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_BOOL", value, $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                case Meldanix.WorkView.AttributeType.UnitedStatesSocialSecurity:
                    {
                        if (StringUtils.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        // The value is checked only as a plain whole number: "123456789" passes,
                        // but "123-45-6789" fails because of its dashes.
                        Int64 temp;
                        if (!Int64.TryParse(value.Trim(), out temp))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_IS_NUMERIC", value.Trim(), $"{attributeName} ({lastAttributeID})"), ValidationIssueSeverity.Error, fieldName);
                        }
                        break;
                    }
                default:
                    {
                        // Any data type without a case of its own is reported as unsupported, with
                        // no value or attribute in the message.
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_TYPE_NOT_SUP"), ValidationIssueSeverity.Error, fieldName);
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks every &lt;&lt;...&gt;&gt; macro in templateText against the configured class;
        /// when ClassID is missing or the class cannot be found, nothing is checked. Fixed system
        /// macros pass. Other macros are sorted by their third character: "%" for system and date
        /// macros, "@" and "#" for filter blocks and their END markers, "{" for macros that are
        /// skipped, and anything else for an attribute address resolved on the class on top of the
        /// context stack. Issues are reported on field; a space in an attribute macro is only a
        /// warning.
        /// </summary>
        public async Task<IValidationResult> ValidateTemplatesAsync(IValidationResult result, ValidationArgs args, string templateText, string field, System.Threading.CancellationToken cancellation)
        {
            ItemID classID;
            if (args.Configuration.TryGetValue("ClassID", out classID))
            {
                WVClass cls = await WVClass.TryFindByIDAsync(args.Repository as Repository, classID, cancellation);
                if (cls != null)
                {
                    #region Parse Macros
                    List<string> macros = new List<string>();
                    // Macro extraction: each pass takes the text from the first "<<" through the
                    // first ">>" that follows it and drops everything before it. For "Hi <<%U>> on
                    // <<#Cases>>" the list becomes "<<%U>>", "<<#Cases>>". A ">>" that occurs before
                    // "<<" is skipped, and parsing stops when no ">>" follows the next "<<".
                    while (templateText.Contains("<<") && templateText.Contains(">>"))
                    {
                        int open = 0, close = 0;
                        open = templateText.IndexOf("<<");
                        close = templateText.IndexOf(">>", open);
                        if (close < 0)
                        {
                            break;
                        }
                        // Adding 2 keeps ">>" in the stored macro, and cutting the text at close
                        // shortens it on every pass, so the loop always ends.
                        close += 2;
                        macros.Add(templateText.Substring(open, (close - open)));
                        templateText = templateText.Substring(close, templateText.Length - close);
                    }
                    #endregion

                    #region Verify Template Macros
                    // The stack holds the class that attribute macros are resolved against. It
                    // starts with the configured class; each filter macro pushes its filter's
                    // class, or -1 when the filter is not found, and each END macro pops one.
                    Stack<long> classContext = new Stack<long>();
                    classContext.Push(classID.DatabaseID);
                    foreach (string currentMacro in macros)
                    {
                        // Upper-casing lets the system macros and END markers match in any letter
                        // case, so "<<%u>>" and "<<#end>>" are recognised.
                        string macroInvariant = currentMacro.ToUpper();

                        if ((macroInvariant == "<<%I>>") ||
                            (macroInvariant == "<<%U>>") ||
                            (macroInvariant == "<<%R>>") ||
                            (macroInvariant == "<<%D>>") ||
                            (macroInvariant == "<<%DT>>") ||
                            (macroInvariant == "<<%DF>>") ||
                            (macroInvariant == "<<%DL>>") ||
                            (macroInvariant == "<<%DB>>"))
                        {
                            continue;
                        }

                        Boolean hasInvalidCharacter = false;
                        // For "%", "@" and "#" there is no space check. For any other leading
                        // character, a space anywhere in the macro adds a warning and skips every
                        // further check of that macro.
                        switch (currentMacro.Substring(2, 1)[0])
                        {
                            case ('%'):
                                break;
                            case ('@'):
                                break;
                            case ('#'):
                                break;
                            default:
                                {
                                    if ((currentMacro.Contains(' ')))
                                    {
                                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_TEMPLATE_CONTAINS_INVALID_CHAR", currentMacro), ValidationIssueSeverity.Warning, field);
                                        hasInvalidCharacter = true;
                                    }
                                    break;
                                }
                        }

                        if (hasInvalidCharacter == true)
                        {
                            continue;
                        }

                        switch (currentMacro.Substring(2, 1)[0])
                        {
                            // Macros starting "<<{" are accepted without any check.
                            case ('{'):
                                break;
                            case ('%'):
                                {
                                    // Only "%D" macros are checked further: the character after
                                    // "D" must be T, F, L, B or "[". Plain forms such as "<<%DT>>"
                                    // were already accepted above, so this catches "<<%DX>>" and
                                    // also a bare "<<%D" form whose next character is ">". Other
                                    // "%" letters pass unchecked.
                                    char macroID = Convert.ToChar(currentMacro.Substring(3, 1).ToUpper());
                                    char dateMacroID = currentMacro.Length > 4? Convert.ToChar(currentMacro.Substring(4, 1).ToUpper()) : '\0';
                                    if (macroID == 'D' && (!new char[] { 'T', 'F', 'L', 'B', '[' }.Contains(dateMacroID)))
                                    {
                                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_DATE_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                    }
                                }
                                break;
                            case ('@'):
                            case ('#'):
                                {
                                    // "<<@@>>" is accepted and leaves the class stack untouched.
                                    if (currentMacro == "<<@@>>")
                                    {
                                        //Progress Link
                                    }
                                    else if (macroInvariant == "<<@END>>")
                                    {
                                        // Each END closes the most recent filter block, so the
                                        // attribute macros that follow are resolved against the
                                        // enclosing class again.
                                        classContext.Pop();
                                    }
                                    else if (macroInvariant == "<<#END>>")
                                    {
                                        classContext.Pop();
                                    }
                                    else if (currentMacro.StartsWith("<<@~") || currentMacro.StartsWith("<<#~") ||
                                        currentMacro.StartsWith("<<#+"))
                                    {
                                        // These prefixed filter macros carry a filter name.
                                        // Substring(4, Length - 6) strips the four leading
                                        // characters and the closing ">>", so "<<#~Open Cases>>"
                                        // looks up "Open Cases".
                                        WVFilter filter = await WVFilter.TryFindByNameAsync(args.Repository as Repository, currentMacro.Substring(4, currentMacro.Length - 6), cancellation);
                                        if (filter == null)
                                        {
                                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_FILTER_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                            // If a filter is not found, a placeholder is pushed so
                                            // the END macro that closes this block stays balanced,
                                            // and attribute macros inside the block are not checked.
                                            classContext.Push(-1);
                                            continue;
                                        }
                                        classContext.Push(filter.ClassID.DatabaseID);
                                    }
                                    else
                                    {
                                        Int64 temp = 0;
                                        // Strips "<<", the prefix character and ">>": "<<#42>>"
                                        // gives "42" and "<<#Cases>>" gives "Cases".
                                        string filterIDOrName = currentMacro.Substring(3, currentMacro.Length - 5);

                                        // Try using the old format (<<#id>> or <<#key>>
                                        if (Int64.TryParse(filterIDOrName, out temp))
                                        {
                                            // A numeric name is tried only as a filter ID. If no
                                            // filter has that ID, the macro is reported and no
                                            // filter named by those digits is looked for.
                                            WVFilter filter = await WVFilter.TryFindByIDAsync(args.Repository as Repository, new ItemID(RepositoryItemType.Filter, temp), cancellation);
                                            if (filter == null)
                                            {
                                                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_FILTER_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                                classContext.Push(-1);
                                                continue;
                                            }
                                            classContext.Push(filter.ClassID.DatabaseID);
                                        }
                                        else
                                        {
                                            // Use the new format <<#filtername>>
                                            WVFilter filter = await WVFilter.TryFindByNameAsync(args.Repository as Repository, filterIDOrName, cancellation).ConfigureAwait(false);
                                            if (filter == null)
                                            {
                                                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_FILTER_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                                classContext.Push(-1);
                                                continue;
                                            }
                                            classContext.Push(filter.ClassID.DatabaseID);
                                        }
                                    }
                                    break;
                                }
                            default:
                                {
                                    #region ClassContext Checks
                                    // Every "*", "+" and "-" is removed from an attribute macro,
                                    // and the outer "<<" and ">>" are cut off next, so "<<Name+>>"
                                    // is resolved as "Name".
                                    string temp = currentMacro;
                                    temp = temp.Replace("*", "");
                                    temp = temp.Replace("+", "");
                                    temp = temp.Replace("-", "");
                                    try
                                    {
                                        // Peek throws when END macros have emptied the stack. The
                                        // catch below turns that, or any failure in the lookups,
                                        // into an invalid attribute macro error.
                                        Int64 classIDFromStack = classContext.Peek();
                                        // A -1 left by an unknown filter skips the check, because
                                        // that filter's class is unknown and its error is already
                                        // reported.
                                        if (classIDFromStack < 0)
                                        {
                                            break;
                                        }
                                        // Example: check to see if attribute is on €Document
                                        // Example: Check to see if GET_RELATION(10+**+51).SR+21821(This Attribute should be on €SubRequest to avoid the Error)
                                        WVClass stackClass = await WVClass.TryFindByIDAsync(args.Repository as Repository, new ItemID(RepositoryItemType.Class, classIDFromStack), cancellation);
                                        // A class ID on the stack that no longer names a class
                                        // falls back to the configured class instead of adding an
                                        // issue.
                                        if (stackClass == null)
                                        {
                                            stackClass = cls;
                                        }

                                        string dottedAddress = temp.Substring(2, temp.Length - 4);
                                        // An empty numeric address means the dotted path did not
                                        // resolve on that class.
                                        if (StringUtils.IsNullOrEmpty(await stackClass.ToNumericAddressAsync(dottedAddress, false)))
                                        {
                                            // Only allow the <<CLASSID>> macro without a valid dotted address for Notification Messages.
                                            if (!(dottedAddress.Equals("classid", StringComparison.InvariantCultureIgnoreCase) && field.Equals("Message", StringComparison.InvariantCultureIgnoreCase)))
                                            {
                                                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_ATTRIBUTE_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_INVALID_ATTRIBUTE_MACRO", currentMacro), ValidationIssueSeverity.Error, field);
                                    }
                                    #endregion
                                    break;
                                }
                        }
                    }
                    #endregion
                }
            }
            return result;
        }

        /// <summary>
        /// An empty value passes. Otherwise the value must parse as Int64: "-5" passes and "5a"
        /// adds the numeric-or-empty error.
        /// </summary>
        public IValidationResult ValidateForNumericValue(IValidationResult result, ValidationArgs args, string value, string field)
        {
            Int64 temp;
            if ((value.Length > 0) && !Int64.TryParse(value, out temp))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_VALUE_MUST_BE_NUMERIC_OR_EMPTY"), ValidationIssueSeverity.Error, field);
            }
            return result;
        }

        /// <summary>
        /// Requires a whole number above zero. "" and "abc" get the numeric message, "0" and "-3"
        /// get the positive message, and "7" passes. Each call adds at most one issue.
        /// </summary>
        public IValidationResult ValidateForPositiveNumericValue(IValidationResult result, ValidationArgs args, string value, string field)
        {
            Int64 temp;
            if (!Int64.TryParse(value, out temp))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_VALUE_MUST_BE_NUMERIC_OR_EMPTY"), ValidationIssueSeverity.Error, field);
            }
            else if (temp <= 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_VALUE_MUST_BE_A_POSITIVE_NUMERIC"), ValidationIssueSeverity.Error, field);
            }
            return result;
        }
        #endregion
    }
}

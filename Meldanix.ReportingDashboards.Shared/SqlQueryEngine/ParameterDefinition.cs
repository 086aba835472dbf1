using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine
{
    /// <summary>
    /// Wraps an InputParameter element. Settings live in attributes, the help text in a CDATA
    /// child, and each occurrence of the symbol in a MatchInfo child.
    /// </summary>
    internal class ParameterDefinition : IParameterDefinition
    {
        internal readonly XmlElement _xmlElem;

        /// <summary>
        /// For creating a new instance from scratch.
        /// </summary>
        internal static ParameterDefinition Create(XmlDocument xmlDoc, string symbol, TextMatchInfo matchInfo)
        {
            // Only a null or empty symbol is rejected, so whitespace passes. The new element is
            // not attached to xmlDoc.
            if (string.IsNullOrEmpty(symbol))
            {
                throw new ArgumentException("Symbol cannot be null");
            }
            XmlElement parameterElement = xmlDoc.CreateElement("InputParameter");
            parameterElement.SetAttribute("symbol", symbol);
            ParameterDefinition parameter = new ParameterDefinition(parameterElement);
            // A new parameter always starts with exactly one occurrence. Further occurrences are
            // added with AddMatchIndex.
            parameter.AddMatchIndex(matchInfo);
            return parameter;
        }

        /// <summary>
        /// For constructing a new instance that wraps an existing XmlElement.
        /// </summary>
        internal ParameterDefinition(XmlElement xmlElem)
        {
            _xmlElem = xmlElem ?? throw new ArgumentNullException("xmlElem");
        }

        /// <summary>
        /// A symbol that is used in the SQL command that references this parameter.
        /// </summary>
        public string Symbol => _xmlElem.GetAttribute("symbol");

        /// <summary>
        /// Locations of the symbol in the SQL command string.
        /// </summary>
        public IEnumerable<TextMatchInfo> MatchIndices
        {
            get
            {
                IEnumerable<XmlElement> matchInfoElements = _xmlElem.SelectNodes("./MatchInfo").OfType<XmlElement>();
                foreach (XmlElement matchElement in matchInfoElements)
                {
                    // GetAttribute returns an empty string for a missing attribute, and
                    // Convert.ToInt32 throws FormatException on it. Every MatchInfo element
                    // therefore needs both index and length.
                    int index = Convert.ToInt32(matchElement.GetAttribute("index"));
                    int length = Convert.ToInt32(matchElement.GetAttribute("length"));

                    yield return new TextMatchInfo(index, length);
                }
            }
        }

        /// <summary>
        /// The caption is used when the user is being prompted for input.  The caption serves
        /// as a label that informs the user.
        /// </summary>
        public string Caption
        {
            get
            {
                return _xmlElem.GetAttribute("caption");
            }
            set
            {
                _xmlElem.SetAttribute("caption", value);
            }
        }

        /// <summary>
        /// The help text is used when the user is being prompted for input. The help text
        /// may provide instructions to assist the user when entering input.
        /// </summary>
        public string HelpText
        {
            get
            {
                if (_xmlElem.SelectSingleNode("./HelpText") is XmlElement helpElement)
                {
                    if (helpElement.FirstChild is XmlCDataSection cDataSection)
                    {
                        return cDataSection.InnerText;
                    }
                }
                return "";
            }
            set
            {
                // GetOrCreateXmlElement leaves a HelpText element behind even when value is empty.
                // The getter still returns an empty string for it.
                var helpElement = UtilityMethods.GetOrCreateXmlElement(_xmlElem, "./HelpText");
                // An existing CDATA section is rewritten in place, so the element keeps a single
                // text child.
                if (helpElement.FirstChild is XmlCDataSection cDataSection)
                {
                    cDataSection.InnerText = value;
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    cDataSection = _xmlElem.OwnerDocument.CreateCDataSection(value);
                    helpElement.AppendChild(cDataSection);
                }
            }
        }

        /// <summary>
        /// Restricts input to the specific type. Prevents the user from entering any non-matching
        /// text. This is useful for restricting input to set valid values including dates.
        /// </summary>
        public InputDataType DataType
        {
            get
            {
                // Stored as the integer value. IsDefined maps integers outside InputDataType to
                // Unknown.
                if (Enum.TryParse(_xmlElem.GetAttribute("dataType"), true, out InputDataType inputType)
                    && Enum.IsDefined(typeof(InputDataType), inputType))
                {
                    return inputType;
                }
                return InputDataType.Unknown;
            }
            set
            {
                _xmlElem.SetAttribute("dataType", ((int)value).ToString());
            }
        }

        /// <summary>
        /// The Allow Runtime Operator enables the user to select an operator (and optional logical operator)
        /// at runtime.
        /// </summary>
        public bool AllowRuntimeOperator
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("allowRuntimeOperator"), out bool allowRuntime))
                {
                    return allowRuntime;
                }
                return false;
            }
            set
            {
                _xmlElem.SetAttribute("allowRuntimeOperator", value.ToString());
            }
        }

        /// <summary>
        /// The Allow Like Operator indicates that the user may use an "%" in the input like operator
        /// either by editing the default operator at design-time or providing input that uses a "%" at runtime.
        /// </summary>
        public bool AllowLikeOperator
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("allowLikeOperator"), out bool allowLike))
                {
                    return allowLike;
                }
                return false;
            }
            set
            {
                _xmlElem.SetAttribute("allowLikeOperator", value.ToString());
            }
        }

        /// <summary>
        /// The select list associated with the input parameter.  The select list may either be a static
        /// list of preset items or a SQL select statement that may automatically fill from any other
        /// input parameter.
        /// </summary>
        public string SelectListName
        {
            get
            {
                // A missing attribute is reported as null, not as an empty string.
                string selectListRef = _xmlElem.GetAttribute("selectListName");
                if (!selectListRef.IsNullOrEmpty())
                {
                    return selectListRef;
                }
                return null;
            }
            set
            {
                // Name and ID are mutually exclusive references, and setting either one removes
                // the other attribute.
                _xmlElem.SetAttribute("selectListName", value);
                _xmlElem.RemoveAttribute("selectListID");
            }
        }

        public long SelectListID
        {
            get
            {
                string selectListRef = _xmlElem.GetAttribute("selectListID");
                if (!selectListRef.IsNullOrEmpty())
                {
                    // 0 means no ID is stored. A non-numeric value makes Convert.ToInt64 throw.
                    return Convert.ToInt64(selectListRef);
                }
                return 0;
            }
            set
            {
                _xmlElem.SetAttribute("selectListID", value.ToString());
                _xmlElem.RemoveAttribute("selectListName");
            }
        }

        /// <summary>
        /// Restricts user input to only allow the selection value.  Disables the manual edit textbox.
        /// </summary>
        public bool RestrictUserInputToSelectList
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("restrictToSelectList"), out bool restrictToSelectList))
                {
                    return restrictToSelectList;
                }
                return false;
            }
            set
            {
                _xmlElem.SetAttribute("restrictToSelectList", value.ToString());
            }
        }

        /// <summary>
        /// Whether or not multiple items can be selected in the user interface. This only applies
        /// to input parameters that have a select list.
        /// </summary>
        public bool AllowMultipleSelections
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("allowMultipleSelections"), out bool allowMultipleSelections))
                {
                    return allowMultipleSelections;
                }
                return false;
            }
            set
            {
                _xmlElem.SetAttribute("allowMultipleSelections", value.ToString());
            }
        }

        /// <summary>
        /// Indicates whether or not the prompt for values dialog is displayed when the report is ran
        /// if at all possible.  If there are any  potential issues displaying the dialog (prompting for input)
        /// such as warnings and/or errors, then the dialog will not be displayed.
        /// </summary>
        public bool PromptForValuesDomain
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("promptForValuesDomain"), out bool prompt))
                {
                    return prompt;
                }
                return false;
            }
            set
            {
                _xmlElem.SetAttribute("promptForValuesDomain", value.ToString());
            }
        }

        /// <summary>
        /// An internal property used to order (sort) the input parameters in the user interface.
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                // A missing or non-integer order returns int.MaxValue, so such parameters sort
                // after all ordered ones.
                if (!int.TryParse(_xmlElem.GetAttribute("displayOrder"), out int displayOrder))
                {
                    return int.MaxValue;
                }
                return displayOrder;
            }
            set
            {
                _xmlElem.SetAttribute("displayOrder", value.ToString());
            }
        }

        /// <summary>
        /// Whether or not the input parameter requires user input.
        /// </summary>
        public bool RequireInput
        {
            get
            {
                if (bool.TryParse(_xmlElem.GetAttribute("requireInput"), out bool required))
                {
                    return required;
                }
                // Unlike the other flags, a missing or unparsable value defaults to true.
                return true;
            }
            set
            {
                _xmlElem.SetAttribute("requireInput", value.ToString());
            }
        }

        internal void AddMatchIndex(TextMatchInfo matchInfo)
        {
            XmlElement matchInfoElement = _xmlElem.OwnerDocument.CreateElement("MatchInfo");
            matchInfoElement.SetAttribute("index", matchInfo.Index.ToString());
            matchInfoElement.SetAttribute("length", matchInfo.Length.ToString());

            // Each new MatchInfo is appended after the existing ones, so MatchIndices returns them
            // in insertion order.
            _xmlElem.AppendChild(matchInfoElement);
        }

        internal void ClearMatchIndices()
        {
            //We need to query the list of elements and pull the list into memory before we loop
            //otherwise we'll loose the collection as soon as the first element is removed
            foreach (XmlElement matchElement in _xmlElem.SelectNodes("./MatchInfo").OfType<XmlElement>().ToList())
            {
                _xmlElem.RemoveChild(matchElement);
            }
        }

        public override string ToString()
        {
            // With three matches on symbol @Start this gives "@Start (Occurrence: 3)". Zero
            // matches also take this longer form.
            int numMatches = MatchIndices.Count();
            if (numMatches == 1)
            {
                return Symbol;
            }

            return string.Format("{0} (Occurrence: {1})", Symbol, numMatches);
        }
    }
}

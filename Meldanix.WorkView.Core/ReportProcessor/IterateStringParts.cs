using System;
using Meldanix.Entity;
using System.Text.RegularExpressions;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>
    /// Splits a resolved string on a delimiter and outputs each piece as "Part".
    /// </summary>
    internal class IterateStringParts : TemplateBlock
    {
        #region Private Members

        private String[] _stringParts; //Stores the substrings
        private String _delimiter = ","; //Stores the delimiter string
        #endregion

        internal IterateStringParts(TemplateBlock parent, string macro, string filterSpec)
            : base(parent, MacroType.IterateStringParts, filterSpec)
        {
            parseForParameters(macro);
            MaintainsDataCount = true;

            //Save off the delimiter
            if (_valueParts.Length > 1)
            {
                _delimiter = _valueParts[1];

                //Some delimiters are special characters and should be escaped by the .NET regex escaping method
                _delimiter = Regex.Unescape(_delimiter);
            }
        }

        protected internal override void Execute(object sourceObject)
        {
            //Check to see if a string was specified
            if (_valueParts.Length == 0 || StringUtils.IsNullOrEmpty(_valueParts[0]))
            {
                // The first parameter, the string to split, is required.
                throw new Exception("IterateStringParts - Failed to resolve string to parse.");
            }

            //Check to see if the user specified a new delimiter
            if (_valueParts.Length > 1)
            {
                //especially for "." delimter
                _delimiter = ResolveMetadataValue(sourceObject, _valueParts[1], true, false).ToString();
            }

            //Split () the string by the delimiter and store it off
            string str = ResolveMetadataValue(sourceObject, _valueParts[0], false, false).ToString();
            // Only the first character of the delimiter is used; empty parts between adjacent
            // delimiters are kept.
            _stringParts = str.Split(_delimiter[0]);

            //Output the parts
            foreach (string part in _stringParts)
            {
                //Create a new EntityItem
                EntityItem workItemMap = new EntityItem();
                workItemMap["Part"] = part;
                executeComponents(workItemMap);
            }
        }
    }
}

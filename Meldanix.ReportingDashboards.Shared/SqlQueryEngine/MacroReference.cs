/*
 * Wraps a MacroReference XML element that records a named macro found in query text, its position
 * (posIndex, posLength) and an optional raw argument string. All state lives in the element:
 * Create builds a detached element that the caller must append, the constructor wraps an existing
 * one, and every property reads attributes or children afresh on each access. Arguments splits the
 * raw string with the CsvParser pattern and tags each piece as an input-parameter reference or a
 * literal, using the InputParameter pattern.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using static Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine.ParseRegex;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine
{
    internal class MacroReference : IMacroReference
    {
        internal readonly XmlElement _xmlElem;

        /// <summary>
        /// For creating a new instance from scratch.
        /// </summary>
        internal static MacroReference Create(XmlDocument xmlDoc, string name, string args, int posIndex, int posLength)
        {
            XmlElement macroReferenceElement = xmlDoc.CreateElement("MacroReference");
            macroReferenceElement.SetAttribute("name", name);
            macroReferenceElement.SetAttribute("posIndex", posIndex.ToString());
            macroReferenceElement.SetAttribute("posLength", posLength.ToString());

            // Null or whitespace-only arguments produce no Arguments child, so ArgumentsGlob later
            // reads an empty string for them.
            if (!string.IsNullOrWhiteSpace(args))
            {
                XmlElement argsElement = xmlDoc.CreateElement("Arguments");
                macroReferenceElement.AppendChild(argsElement);
                // Arguments are kept in a CDATA section, so characters that would otherwise need
                // escaping are stored verbatim.
                XmlCDataSection cDataSection = xmlDoc.CreateCDataSection(args);
                argsElement.AppendChild(cDataSection);
            }

            return new MacroReference(macroReferenceElement);
        }

        /// <summary>
        /// For constructing a new instance that wraps an existing XmlElement.
        /// </summary>
        internal MacroReference(XmlElement xmlElem)
        {
            _xmlElem = xmlElem ?? throw new ArgumentNullException("xmlElem");
        }

        public string Name => _xmlElem.GetAttribute("name");

        public string ArgumentsGlob {
            get
            {
                // Only a CDATA first child counts; an Arguments element that holds plain text or
                // nothing returns an empty string.
                if (_xmlElem.SelectSingleNode("./Arguments") is XmlElement argsElement)
                {
                    if (argsElement.FirstChild is XmlCDataSection cDataSection)
                    {
                        return cDataSection.InnerText;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Parsing runs again on each enumeration, since ParseArgs is a lazy iterator over the
        /// element's current content.
        /// </summary>
        public IEnumerable<KeyValuePair<MacroArgumentType, string>> Arguments => ParseArgs(ArgumentsGlob);

        internal static IEnumerable<KeyValuePair<MacroArgumentType, string>> ParseArgs(string glob)
        {
            var matches = CsvParser.Matches(glob);

            foreach (Match match in matches)
            {
                // Each match is trimmed before it is tested and returned, so the InputParameter
                // test sees the text without surrounding whitespace.
                var text = match.Value.Trim();
                if (InputParameter.IsMatch(text))
                {
                    yield return new KeyValuePair<MacroArgumentType, string>(MacroArgumentType.InputParameter, text);
                }
                else
                {
                    yield return new KeyValuePair<MacroArgumentType, string>(MacroArgumentType.Literal, text);
                }
            }
        }

        public int PosIndex
        {
            get
            {
                // A missing or non-numeric attribute gives -1, the same sentinel that PosLength
                // uses.
                if (int.TryParse(_xmlElem.GetAttribute("posIndex"), out int index))
                {
                    return index;
                }
                return -1;
            }
        }

        public int PosLength
        {
            get
            {
                if (int.TryParse(_xmlElem.GetAttribute("posLength"), out int length))
                {
                    return length;
                }
                return -1;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

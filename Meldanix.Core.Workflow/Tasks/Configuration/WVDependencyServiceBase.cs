/*
 * Collects the repository items a WorkView task configuration depends on, and the property names
 * it refers to. The base dependency list holds only the ApplicationID and ClassID items, and the
 * protected helpers read comma- or dot-separated data addresses, XML parameter nodes and template
 * text with <<...>> tokens. Template parsing starts from the configured class and walks the tokens
 * left to right with one position index. An @ token opens a nested section, resolved against the
 * referenced filter's class, until an End token closes it. Filters and data-type components found
 * along the way go into one shared list, in the order they are met.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class WVDependencyServiceBase : ITaskTypeDependencyService
    {
        protected enum Mode { CheckAll, CheckFirstOnly, CheckFirstAndFinalOnly, CheckAlt, CheckAltFirstOnly, CheckAltFirstAndFinalOnly };

        public WVDependencyServiceBase(ConfigurationModule module)
        {
        }

        /// <summary>
        /// Returns at most two IDs, application first and then class, and leaves out either one
        /// when its lookup yields null. The result is built synchronously, so the returned task is
        /// already complete.
        /// </summary>
        public virtual System.Threading.Tasks.Task<IEnumerable<ItemID>> GetDependenciesAsync(Meldanix.Common.Core.Repository.IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> itemIDs = new List<ItemID>();
            ItemID id;
            id = getApplicationID(configuration);
            if (id != null)
            {
                itemIDs.Add(id);
            }
            id = getClassID(configuration);
            if (id != null)
            {
                itemIDs.Add(id);
            }
            return System.Threading.Tasks.Task.FromResult(itemIDs.AsEnumerable());
        }

        /// <summary>
        /// The base type names no properties, so the sequence is empty unless it is overridden.
        /// </summary>
        public virtual IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            yield break;
        }

        /// <summary>
        /// Without any "&lt;&lt;" the method returns at once and does not touch the repository.
        /// Tokens resolve against the configured class, or class 0 when there is no ClassID.
        /// Templates containing &lt;&lt;rp-2.0&gt;&gt; yield nothing.
        /// </summary>
        protected async Task<IEnumerable<ItemID>> GetDependenciesFromWVTokensAsync(Meldanix.Configuration.Repository.Repository repository, ITaskConfiguration configuration, string text, CancellationToken cancellation)
        {
            if (text.IndexOf("<<") <= -1)
            {
                return Enumerable.Empty<ItemID>();
            }
            ItemID id = getClassID(configuration);
            long startingClassId = id == null ? 0 : id.DatabaseID;
            if (!IsReportProcessorTemplate(text))
            {
                List<ItemID> dependencies = new List<ItemID>();
                foreach (ItemID rId in await generateReferenceListAsync(repository, text, startingClassId))
                {
                    dependencies.Add(rId);
                }
                return dependencies;
            }
            return Enumerable.Empty<ItemID>();
        }

        /// <summary>
        /// Yields one name for each &lt;&lt;%V...&gt;&gt; or &lt;&lt;%{...}&gt;&gt; token, in text
        /// order. A token with any other fourth character, or with an empty name, is skipped. An
        /// opening with no later "&gt;&gt;" ends the sequence.
        /// </summary>
        protected IEnumerable<string> GetPropertyNamesFromWVTokens(string text)
        {
            bool isReportProcessorTemplate = IsReportProcessorTemplate(text);
            int startingIndex = text.IndexOf("<<%");
            while (startingIndex != -1)
            {
                var pName = "";
                int endingIndex = text.IndexOf(">>", startingIndex);
                if (endingIndex < 0)
                {
                    yield break;
                }
                // Index +3 is the character after "<<%".
                char testChar = text[startingIndex + 3];
                // Example: in "<<%VName>>" the ">>" is at index 8, so Substring(4, 8 - 0 - 4)
                // gives "Name".
                if (testChar == 'V' || testChar == 'v')  /* If we are using an existing application */
                {
                    pName = text.Substring(startingIndex + 4, endingIndex - startingIndex - 4);
                }
                else if (testChar == '{')  /* We are talking about a class name or subsection name */
                {
                    // One less character is taken here: "<<%{Cls}>>" gives Substring(4, 3) =
                    // "Cls", which drops the closing brace.
                    pName = text.Substring(startingIndex + 4, endingIndex - startingIndex - 5);
                }
                if (StringUtils.IsNotNullOrEmpty(pName))
                {
                    yield return pName;
                }
                // Searching resumes at the closing ">>".
                startingIndex = text.IndexOf("<<%", endingIndex);
            }
            yield break;
        }

        /// <summary>
        /// A part that does not parse comes out as 0, so "5,x,7" yields 5, 0, 7. Null or empty
        /// input yields nothing.
        /// </summary>
        protected IEnumerable<long> getDataAddressComponents(ITaskConfiguration configuration, string dataAddress)
        {
            if (StringUtils.IsNotNullOrEmpty(dataAddress))
            {
                string[] components = dataAddress.Split(',');
                foreach (string c in components)
                {
                    long val = 0;
                    long.TryParse(c, out val);
                    yield return val;
                }
            }
            yield break;
        }

        /// <summary>
        /// Same conversion for the address stored in the named property, but split on dots:
        /// "12.abc.7" yields 12, 0, 7.
        /// </summary>
        protected IEnumerable<long> getDataAddressComponentsFromProperty(ITaskConfiguration configuration, string propertyName)
        {
            string address;
            if (configuration.TryGetValue(propertyName, out address) && StringUtils.IsNotNullOrEmpty(address))
            {
                string[] components = address.Split('.');
                foreach (string c in components)
                {
                    long val = 0;
                    long.TryParse(c, out val);
                    yield return val;
                }
            }
            yield break;
        }

        protected ItemID getApplicationID(ITaskConfiguration configuration)
        {
            return getItemIDByPropertyName(configuration, "ApplicationID");
        }

        protected ItemID getClassID(ITaskConfiguration configuration)
        {
            return getItemIDByPropertyName(configuration, "ClassID");
        }

        /// <summary>
        /// Returns whatever the configuration lookup wrote to the out argument. Callers treat null
        /// as absent.
        /// </summary>
        protected ItemID getItemIDByPropertyName(ITaskConfiguration configuration, string propertyName)
        {
            ItemID id = null;
            configuration.TryGetValue(propertyName, out id);
            return id;
        }

        /// <summary>
        /// Parses the configuration XML again on every call, with the XML resolver cleared. It then
        /// selects the first baseNodeName match and the first targetNode match beneath it. Empty
        /// XML or a missing base node gives null.
        /// </summary>
        protected XmlNode getSpecificXMLNode(ITaskConfiguration configuration, string baseNodeName, string targetNode)
        {
            if (Meldanix.StringUtils.IsNullOrEmpty(configuration.Xml))
            {
                return null;
            }
            XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
            Meldanix.SecureXmlDocument.SecureLoadXml(xmlDoc, configuration.Xml);
            XmlNode redactionNode = xmlDoc.SelectSingleNode(baseNodeName);
            if (redactionNode == null)
            {
                return null;
            }
            return redactionNode.SelectSingleNode(targetNode);
        }

        /// <summary>
        /// Returns the dataaddress attribute text of each selected node, in document order.
        /// </summary>
        protected static List<string> GetDataAddressesFromXMLParameters(XmlNode allParameterNode, string nodeName)
        {
            List<string> dataAddresses = new List<string>();
            if (allParameterNode == null)
            {
                return dataAddresses;
            }
            XmlNodeList allNodes = allParameterNode.SelectNodes(nodeName);
            if (allNodes == null)
            {
                return dataAddresses;
            }
            for (int i = 0; i < allNodes.Count; i++)
            {
                XmlNode child = allNodes[i];
                if (child != null)
                {
                    XmlNode attribute = child.SelectSingleNode("@dataaddress");
                    if (attribute == null)
                    {
                        // This leaves the whole loop, so later nodes are not collected even if
                        // they have the attribute.
                        break;
                    }
                    dataAddresses.Add(attribute.InnerText);
                }
            }
            return dataAddresses;
        }

        /// <summary>
        /// Collects the Value child text only for parameters whose sourcetype converts to
        /// SetterType.Property. The scan stops under the same rule as above.
        /// </summary>
        protected static List<string> GetPropertyNamesFromXMLParameters(XmlNode allParameterNode, string nodeName)
        {
            List<string> strValues = new List<string>();
            if (allParameterNode == null)
            {
                return strValues;
            }
            XmlNodeList allNodes = allParameterNode.SelectNodes(nodeName);
            if (allNodes == null)
            {
                return strValues;
            }
            for (int i = 0; i < allNodes.Count; i++)
            {
                XmlNode child = allNodes[i];
                if (child != null)
                {
                    XmlNode attribute = child.SelectSingleNode("@dataaddress");
                    if (attribute == null)
                    {
                        break;
                    }
                    // With no sourcetype attribute the parameter stays Literal and adds nothing.
                    SetterType st = SetterType.Literal;
                    attribute = child.SelectSingleNode("@sourcetype");
                    if (attribute != null)
                    {
                        try
                        {
                            st = (SetterType)OnBaseUtility.ConvertToInt32(attribute.InnerText); ;
                        }
                        catch (InvalidCastException)
                        {
                            // A failed conversion also ends the whole scan, not just this node.
                            break;
                        }
                    }
                    if (st == SetterType.Property)
                    {
                        XmlNode valNode = child.SelectSingleNode("Value");
                        if (valNode != null)
                        {
                            strValues.Add(valNode.InnerText);
                        }
                    }
                }
            }
            return strValues;
        }

        #region private routines
        /// <summary>
        /// Walks the provided template text to all referenced dependencies.
        /// </summary>
        /// <param name="repository">Configuration Service used to operate upon repository items.</param>
        /// <param name="template">String to walk searching for references.</param>
        /// <param name="startingClassID">The ClassID as an context.  Some tokens are relative to certain Class contexts.</param>
        /// <returns>A list of Configuration References.</returns>
        private async Task<List<ItemID>> generateReferenceListAsync(Meldanix.Configuration.Repository.Repository repository, string template, long startingClassID = 0)
        {
            List<ItemID> list = new List<ItemID>();
            // If the starting class cannot be loaded, the list stays empty and the template is not
            // parsed.
            WVClass wvClass = await repository.TryGetRepositoryItemAsync<WVClass>(RepositoryItemType.Class, startingClassID, System.Threading.CancellationToken.None);
            if (wvClass == null)
                return list;

            int iCurr = 0;
            iCurr = await referencesFromSubSectionAsync(list, repository, wvClass, template, iCurr, System.Threading.CancellationToken.None);

            return list;
        }

        private bool IsReportProcessorTemplate(string template)
        {
            return template.IndexOf("<<rp-2.0>>", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private async Task<int> referencesFromSubSectionAsync(List<ItemID> list, Meldanix.Configuration.Repository.Repository repository, WVClass wvClass, string template, int iCurr, CancellationToken cancellation)
        {
            int beginMacro = template.IndexOf("<<", iCurr);
            while (beginMacro >= 0)
            {
                // IndexOf searched from iCurr, so this moves iCurr to the token start, and the
                // next step skips the "<<".
                if (beginMacro > iCurr)
                    iCurr = beginMacro;

                iCurr += 2;

                int endMacro = template.IndexOf(">>", iCurr);       // starting at %
                if (endMacro < 0)
                    break; // there is something really wrong with the tempalate....

                string macro = template.Substring(iCurr, endMacro - iCurr);

                // update current pointer so we can continue parsing (when we return from %Begin)
                iCurr = endMacro + 2;

                // An @ macro may consume further tokens, so its returned position replaces iCurr
                // before the next search.
                var retVal = await referencesFromMacroDataAsync(list, repository, macro, wvClass, template, iCurr, cancellation);
                bool isEndSection = retVal.Item1;

                iCurr = retVal.Item2;

                if (isEndSection)
                    break;

                beginMacro = template.IndexOf("<<", iCurr);
            }

            return iCurr;
        }

        /// <summary>
        /// Dispatches on the first macro character. It returns whether the macro closed the current
        /// section, plus the position to continue from, which only an @ section advances.
        /// </summary>
        private async Task<Tuple<bool, int>> referencesFromMacroDataAsync(List<ItemID> list, Meldanix.Configuration.Repository.Repository repository, string macro, WVClass wvClass, string template, int iCur, CancellationToken cancellation)
        {
            char macroToken = macro[0];
            string content = macro.Substring(1);

            switch (macroToken)
            {
                // The filter number may be preceded by one leading + and then one ~, each stripped
                // once. A found filter is recorded, but the class context does not change.
                case '#':
                    {
                        // remove our task type and all others tokens that may have been
                        // left after the converter saving
                        if (content[0] == '+') content = content.Substring(1);
                        if (content[0] == '~') content = content.Substring(1);

                        // get filter reference if present
                        Meldanix.Configuration.Repository.Items.WVFilter f = await getFilterReferenceAsync(repository, content, cancellation);
                        if (f != null)
                        {
                            list.Add(new ItemID(RepositoryItemType.Filter, f.DatabaseID));
                        }

                        break;
                    }

                // "End" in any letter case, exactly three characters after the "!", closes the
                // section.
                case '!':
                    {
                        if (content.Length == 3 && string.Equals(content, "End", System.StringComparison.OrdinalIgnoreCase))
                            return Tuple.Create(true, iCur);
                        break;
                    }

                case '%':
                case '*':
                case '=':
                    {
                        break;
                    }

                // @End closes the section like !End. Any other @ token opens a nested section.
                case '@':
                    {
                        if (content.Length == 3 && string.Equals(content, "End", System.StringComparison.OrdinalIgnoreCase))
                            return Tuple.Create(true, iCur);

                        // remove our task type and all others tokens that may have been
                        // left after the converter saving
                        if (content[0] == '+') content = content.Substring(1);
                        if (content[0] == '~') content = content.Substring(1);

                        // get filter reference if present
                        Meldanix.Configuration.Repository.Items.WVFilter f = await getFilterReferenceAsync(repository, content, cancellation);
                        if (f != null)
                        {
                            list.Add(new ItemID(RepositoryItemType.Filter, f.DatabaseID));
                            // Tokens inside the nested section resolve against the filter's class.
                            // The change is local to this call, so tokens after the section's end
                            // use the outer class again. If the filter is not found, the current
                            // class stays in effect.
                            wvClass = await WVClass.FromIDAsync(repository, f.ClassID, cancellation);
                        }

                        // start a new section using the new Class id
                        iCur = await referencesFromSubSectionAsync(list, repository, wvClass, template, iCur, cancellation);

                        break;
                    }

                // data element
                default:
                    {
                        // remove our task type and all others tokens that may have been
                        // left after the converter saving

                        content = macro.Substring(0);
                        // The whole macro, first character included, is the element name. For
                        // example, "+-Name[2]" loses one leading + and one leading -, and the
                        // bracket cut below leaves "Name".
                        testAndRemove(ref content, '+');
                        testAndRemove(ref content, '-');
                        getRemoveBracketString(ref content);

                        if (content == null)
                            return Tuple.Create(false, iCur);

                        // A null result from the class adds nothing and leaves the position
                        // unchanged.
                        content = await wvClass.ToNumericAddressAsync(content, false);

                        if (content == null)
                            return Tuple.Create(false, iCur);

                        // Each part that parses becomes an AppDataType ID, so "10.20" adds 10 and
                        // 20. Non-numeric parts are skipped.
                        foreach (string s in content.Split('.'))
                        {
                            long l = 0;
                            if (long.TryParse(s, out l))
                            {
                                list.Add(new ItemID(RepositoryItemType.AppDataType, l));
                            }
                        }
                        break;
                    }
            }
            return Tuple.Create(false, iCur);
        }

        /// <summary>
        /// Only a macro that parses entirely as a long triggers a lookup: "12" loads filter 12,
        /// while "12x" returns null without touching the repository.
        /// </summary>
        private async Task<Meldanix.Configuration.Repository.Items.WVFilter> getFilterReferenceAsync(Meldanix.Configuration.Repository.Repository repository, string macro, CancellationToken cancellation)
        {
            Meldanix.Configuration.Repository.Items.WVFilter f = null;

            long id = 0;
            if (long.TryParse(macro, out id))
            {
                f = await Meldanix.Configuration.Repository.Items.WVFilter.FromIDAsync(repository, new ItemID(RepositoryItemType.Filter, id), cancellation);
            }

            return f;
        }
        /// <summary>
        /// Removes at most one leading occurrence and reports whether it did.
        /// </summary>
        private bool testAndRemove(ref string source, char match)
        {
            // pick first char
            if (source[0] == match)
            {
                source = source.Substring(1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the text between the first start bracket and the last end bracket, so "a(b)c"
        /// gives "b". A start bracket that is missing or at index 0 gives an empty string.
        /// </summary>
        private string getBetween(string macro, char startBracket, char endBracket)
        {
            string retVal = "";
            int sDelim = macro.IndexOf(startBracket);
            if (sDelim > 0)
            {
                // find last brace
                int eDelim = macro.LastIndexOf(endBracket);
                if (eDelim > 0)
                {
                    retVal = macro.Substring(sDelim + 1, (eDelim - sDelim - 1));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Cuts macro at its first '[' and returns the text up to the last ']', so "Name[2]"
        /// returns "2" and leaves "Name". A '[' at index 0 or a missing ']' leaves macro unchanged.
        /// </summary>
        private string getRemoveBracketString(ref string macro)
        {
            string retVal = "";
            // find any and all bracketted parts
            int sDelim = macro.IndexOf('[');
            if (sDelim > 0)
            {
                // find last brace
                int eDelim = macro.LastIndexOf(']');
                if (eDelim > 0)
                {
                    retVal = macro.Substring(sDelim + 1, (eDelim - sDelim - 1));
                    macro = macro.Substring(0, sDelim);
                }
            }

            return retVal;
        }
        #endregion private routines
    }
}

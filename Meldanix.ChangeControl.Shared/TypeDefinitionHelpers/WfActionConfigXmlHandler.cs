using Schema = FenteLor;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using System.Xml;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    /// <summary>
    /// Gets a reader for the wfactioncfg and wfrulecfg configxml information.
    /// </summary>
    public class WfActionConfigXmlHandler
    {
        /// <summary>
        /// The column ordinal of the workflow text value that makes up the XML in the wfactioncfg.configxml field.
        /// </summary>
        public const int WorkflowTextColumnOrdinal = 2;

        // EnvironmentValue to its xml path to the EnvironmentValue information.
        private static readonly Dictionary<EnvironmentValueType, string> _xmlPathToEnvironmentValue = new Dictionary<EnvironmentValueType, string>()
        {
            { EnvironmentValueType.WebServicesUrl, "//WSDL/@location" },
            { EnvironmentValueType.WebServicesActivityUrl, "//WSDL/@location" },
            { EnvironmentValueType.ExternalServiceUrl, "//EndPoint/@address" },
            { EnvironmentValueType.SqlQueryUrl, "//URI/URI" },
            { EnvironmentValueType.XmlQueryUrl, "//Settings/URL" },
        };

        /// <summary>
        /// Keys pair an action type with an add-in type; built-in actions use an empty add-in type,
        /// so a lookup must pass string.Empty rather than null to match them. The add-in key is
        /// stored lower-cased, so callers must lower-case the add-in type before lookup or the
        /// entry is never found.
        /// </summary>
        private static readonly Dictionary<(ActionType, string), EnvironmentValueType> _actionTypeToEVType = new Dictionary<(ActionType, string), EnvironmentValueType>()
        {
            { (ActionType.CallExternalService, string.Empty), EnvironmentValueType.WebServicesUrl },
            { (ActionType.CallWSActivity, string.Empty), EnvironmentValueType.WebServicesActivityUrl },
            { (ActionType.XmlQuery, string.Empty), EnvironmentValueType.XmlQueryUrl },
            { (ActionType.SqlQuery, string.Empty), EnvironmentValueType.SqlQueryUrl },
            { (ActionType.AddIn, "FD66FD86-1EE8-401E-AAB6-8C1B52E4C7B9".ToLower()), EnvironmentValueType.ExternalServiceUrl },
        };

        /// <summary>
        /// Gets the environment value from the xml blob.
        /// </summary>
        /// <param name="xml">The config XML for the action.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <returns>The environment value that was found.</returns>
        public static string GetEnvironmentValue(string xml, EnvironmentValueType valueType)
        {
            // Returns an empty string when the value type has no known path, the XML does not
            // parse, or the node is absent, so callers cannot tell those cases apart.
            var updatedValue = string.Empty;

            if (_xmlPathToEnvironmentValue.TryGetValue(valueType, out var path))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    SecureXmlDocument.SecureLoadXml(doc, xml);

                    // SelectSingleNode returns only the first match, so if the path occurs more
                    // than once only the first occurrence is read.
                    XmlNode node = doc.SelectSingleNode(path);
                    if (node != null)
                    {
                        updatedValue = node.InnerText;
                    }
                }
                catch (XmlException)
                {
                    // Failed to parse the XML
                }
            }

            return updatedValue;
        }

        /// <summary>
        /// Gets the configured environment value type for an action.
        /// </summary>
        /// <param name="actionType">The type of the action.</param>
        /// <param name="addInType">The add-in type of the action.</param>
        /// <returns>Environment value type for the action or 0 if there isn't one.</returns>
        public static EnvironmentValueType GetConfiguredValueType(ActionType actionType, string addInType)
        {
            // A missing pair yields 0, which is not one of the mapped types; callers treat 0 as
            // "no environment value".
            if (_actionTypeToEVType.TryGetValue((actionType, addInType), out var evType))
            {
                return evType;
            }

            return 0;
        }

        /// <summary>
        /// Tries to clear the environment value from the configured value type.
        /// </summary>
        /// <param name="configuredValueType">Type of the configured value.</param>
        /// <param name="fullXml">The full XML.</param>
        /// <param name="updatedXml">The updated XML.</param>
        /// <returns>True if the configuration value was cleared.</returns>
        public static bool TryClearEnvironmentValue(EnvironmentValueType configuredValueType, string fullXml, out string updatedXml)
        {
            // Clearing is setting the node's text to an empty string; the node itself stays in the
            // XML.
            return TrySetEnvironmentValue(configuredValueType, fullXml, string.Empty, out updatedXml);
        }

        /// <summary>
        /// Tries to set the environment value from the configured value type.
        /// </summary>
        /// <param name="configuredValueType">Type of the configured value.</param>
        /// <param name="fullXml">The full XML.</param>
        /// <param name="newValue">Value which the environment value will be set to.</param>
        /// <param name="updatedXml">The updated XML.</param>
        /// <returns>True if the configuration value was set to the specified value.</returns>
        public static bool TrySetEnvironmentValue(EnvironmentValueType configuredValueType, string fullXml, string newValue, out string updatedXml)
        {
            // updatedXml is empty on every path except a successful set, including the
            // parse-failure path.
            updatedXml = string.Empty;

            if (_xmlPathToEnvironmentValue.TryGetValue(configuredValueType, out var path))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    SecureXmlDocument.SecureLoadXml(doc, fullXml);

                    XmlNode node = doc.SelectSingleNode(path);
                    if (node != null)
                    {
                        // Assigning InnerText replaces any child nodes with one text node, so
                        // newValue is escaped as text and never parsed as markup.
                        node.InnerText = newValue;

                        // Serializes the whole document, not just the node, so the result replaces
                        // the full configxml.
                        updatedXml = node.OwnerDocument.OuterXml;
                        return true;
                    }
                }
                catch (XmlException)
                {
                    // Failed to parse the XML
                    // No need to keep trying to find blobs, there is only on XML blob per action.
                    return false;
                }
            }

            // False means either an unmapped value type or a path that matched no node.
            return false;
        }

        /// <summary>
        /// Gets the combined xml from seqnum sorted rows.
        /// </summary>
        /// <param name="actionCfgRows">The action CFG rows to combine.</param>
        /// <returns>Xml of all rows combined.</returns>
        public static string GetCombinedXml(IEnumerable<DatabaseRow> actionCfgRows)
        {
            // DatabaseRow overload; reads the same SEQNUM and CONFIGXML columns as the
            // IReadOnlyRow overload.
            return GetCombinedXmlGeneric(actionCfgRows, row => row.GetColumnAsLong(wfactioncfg.Columns.SEQNUM), row => row.GetColumnAsString(wfactioncfg.Columns.CONFIGXML));
        }

        /// <summary>
        /// Gets the combined xml from seqnum sorted rows.
        /// </summary>
        /// <param name="actionCfgRows">The action CFG rows to combine.</param>
        /// <returns>Xml of all rows combined.</returns>
        public static string GetCombinedXml(IEnumerable<IReadOnlyRow> actionCfgRows)
        {
            return GetCombinedXmlGeneric(actionCfgRows, row => row.GetColumnAsLong(wfactioncfg.Columns.SEQNUM), row => row.GetColumnAsString(wfactioncfg.Columns.CONFIGXML));
        }

        /// <summary>
        /// Gets the combined xml from seqnum sorted rows.
        /// </summary>
        /// <param name="actionCfgRows">The action CFG rows to combine.</param>
        /// <returns>Xml of all rows combined.</returns>
        public static string GetCombinedXml(IEnumerable<Schema.wfactioncfg> actionCfgRows)
        {
            return GetCombinedXmlGeneric(actionCfgRows, row => row.seqnum, row => row.configxml);
        }

        /// <summary>
        /// Configuration XML may be split across several rows; joining them in seqnum order
        /// rebuilds the document. OrderBy is stable, so rows with equal seqnum keep their input
        /// order. An empty input gives an empty string.
        /// </summary>
        private static string GetCombinedXmlGeneric<T>(IEnumerable<T> actionCfgRows, System.Func<T, long> getSeqnum, System.Func<T, string> getXml)
        {
            var xml = actionCfgRows
                   .OrderBy(item => getSeqnum(item))
                   .Select(row => getXml(row));

            // Joined with no separator, so each row's fragment must continue exactly where the
            // previous one ended.
            return string.Join(string.Empty, xml);
        }

        /// <summary>
        /// Gets if the table has a XML blob that stores configuration data.
        /// </summary>
        /// <param name="tableName">The table name</param>
        /// <returns>If the table has a xml blob that stores configuration data</returns>
        public static bool HasWfXmlBlob(string tableName)
        {
            // Table names are compared ignoring case, so "WFACTIONCFG" and "wfactioncfg" both
            // match.
            if (StringUtils.EqualsIgnoreCultureIgnoreCase(tableName, wfactioncfg.TableName) ||
                StringUtils.EqualsIgnoreCultureIgnoreCase(tableName, wfrulecfg.TableName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the Workflow Blob value on a row (if the blob isn't writable after create, you may need to delete and
        /// recreate the row).
        /// </summary>
        /// <param name="tableName">The table name of the row</param>
        /// <param name="row">The data object to modify</param>
        /// <param name="newValue">The value to set, this could be the full XML of the row or a subset of the XML, based
        /// on the WriteLocation</param>
        public static void SetWfBlobValue(string tableName, Meldanix.Data.DataObject row, string newValue)
        {
            // Rows for other tables are left unchanged without error; a row whose runtime type
            // does not match its table name makes the cast yield null.
            if (StringUtils.EqualsIgnoreCultureIgnoreCase(tableName, wfactioncfg.TableName))
            {
                (row as FenteLor.wfactioncfg).configxml = newValue;
            }
            else if (StringUtils.EqualsIgnoreCultureIgnoreCase(tableName, wfrulecfg.TableName))
            {
                (row as FenteLor.wfrulecfg).configxml = newValue;
            }
        }
    }
}

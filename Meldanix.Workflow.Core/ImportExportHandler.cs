using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Static helpers that find the dependencies of actions, rules and rule sets for export, and
    /// after import rewrite their stored configuration so references use the newly assigned
    /// identifiers.
    /// </summary>
    public class ImportExportHandler
    {
        #region Globals
        /// <summary>
        /// Held for instances only; the static methods take the data source name as an argument.
        /// </summary>
        private string _dataSourceName;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a handler for the given data source.
        /// </summary>
        public ImportExportHandler(string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);
            _dataSourceName = dataSourceName;
        }
        #endregion

        #region Actions
        #region “Public” Static Methods
        /// <summary>
        /// Perform post export operations for the action object type.
        /// </summary>
        public static IEnumerable<ObjectIdentifier> PostActionExport(string dataSourceName, long actionID,
            long actionType, string addintypeAsString, ITaskConfigurationProviderCache cache)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(actionID);
            Guard.DoNotVerify(actionType);
            Guard.DoNotVerify(addintypeAsString);
            List<ObjectIdentifier> identifiers = new List<ObjectIdentifier>();

            #region Grab Task Type ID and Service
            Guid typeID;
            // Add-in actions carry their task type as GUID text; if that text does not parse, no
            // dependencies are reported rather than failing the export.
            if (actionType == (long)ActionType.AddIn)
            {
                if (!Guid.TryParse(addintypeAsString, out typeID))
                {
                    return identifiers;
                }
            }
            else
            {
                // Built-in action types map to a fixed task type ID through the enumeration.
                typeID = ((ActionType)actionType).GetActionTypeID();
            }

            ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
            ITaskTypeImportExportService taskTypeImportExport;
            // Task types without an import/export service have no extra dependencies, so an empty
            // list is returned.
            if (!taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
            {
                return identifiers;
            }
            #endregion

            #region Grab Task Configuration and Update Dependencies
            ITaskConfiguration config = GetTaskConfigurationProvider().GetStudioTaskConfiguration<action>(cache, actionID);

            if (config != null)
            {
                // The task type service decides which other repository items this configuration
                // refers to; items whose table has no key column mapping are dropped below.
                IEnumerable<ItemID> dependencies = taskTypeImportExport.GetAdditionalItemsForExport(dataSourceName, config);

                foreach (ItemID dependency in dependencies)
                {
                    ObjectIdentifier identifier = ConvertToObjectIdentifier(dependency);
                    if (identifier != null)
                    {
                        identifiers.Add(identifier);
                    }
                }
            }
            #endregion

            return identifiers;
        }

        /// <summary>
        /// Perform post import operations for the action object type, including updating identity
        /// </summary>
        /// <param name="actionID">Actionnum of the action imported.</param>
        /// <param name="actionType">Actiontypenum of the action imported.</param>
        /// <param name="mappings">List of ID to ID mappings.</param>
        public static void PostActionImport(string dataSourceName, long actionID, long actionType, string addintypeAsString, IDictionary<ImportId, long> mappings, ITaskConfigurationProviderCache cache)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(actionID);
            Guard.DoNotVerify(actionType);
            Guard.DoNotVerify(addintypeAsString);
            Guard.DoNotVerify(mappings);

            #region Grab Service
            Guid typeID;
            if (actionType == (long)ActionType.AddIn)
            {
                if (!Guid.TryParse(addintypeAsString, out typeID))
                {
                    return;
                }
            }
            else
            {
                typeID = ((ActionType)actionType).GetActionTypeID();
            }
            ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
            ITaskTypeImportExportService taskTypeImportExport;
            if (!taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
            {
                return;
            }
            #endregion

            #region Determine If LifeCycle Property is Assigned - Abort If Needed
            WFDataAccess dbAccess = new WFDataAccess(dataSourceName);
            // This empty configuration receives only the values the task type service writes into
            // it, and each of those is then stored on the action one property at a time.
            ITaskConfiguration config = new TaskConfigurationImpl();

            // Timer event actions are only rewritten when a lifecycle property is assigned to
            // them; otherwise their stored configuration is left as imported.
            if (actionType == (long)ActionType.TimerEvent
                && !dbAccess.IsLifeCyclePropertyAssigned(actionID)) // check if property is assigned. if not, no update required
            {
                return;
            }
            #endregion

            #region Attempt to Update Configuration with New Identities
            ITaskConfiguration importedConfiguration = GetTaskConfigurationProvider().GetStudioTaskConfiguration<action>(cache, actionID);

            if (importedConfiguration != null)
            {
                // The service reads the imported configuration and writes the remapped values into
                // config; only keys it writes are saved back, so any other stored property keeps
                // its imported value.
                taskTypeImportExport.GetUpdatedConfiguration(dataSourceName, mappings, importedConfiguration, config);

                foreach (KeyValuePair<string, object> item in config)
                {
                    WorkflowServerUtils.SetActionConfigurationProperty(dataSourceName, actionID, item.Key, item.Value);
                }
            }
            #endregion
        }

        /// <summary>
        /// Perform post export operations that require additional object types
        /// </summary>
        public static IEnumerable<ObjectIdentifier> PostRuleExport(string dataSourceName, long ruleID,
            long ruleType, string addintypeAsString, ITaskConfigurationProviderCache cache)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(ruleType);
            Guard.DoNotVerify(addintypeAsString);
            List<ObjectIdentifier> identifiers = new List<ObjectIdentifier>();

            #region Grab Task Type ID and Service
            Guid typeID;
            // Add-in rules carry their task type as GUID text; text that does not parse gives an
            // empty result instead of an error.
            if (ruleType == (long)RuleType.AddIn)
            {
                if (!Guid.TryParse(addintypeAsString, out typeID))
                {
                    return identifiers;
                }
            }
            else
            {
                typeID = ((RuleType)ruleType).GetRuleTypeID();
            }

            ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
            ITaskTypeImportExportService taskTypeImportExport;
            // Rule types without an import/export service add nothing to the export.
            if (!taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
            {
                return identifiers;
            }
            #endregion

            #region Grab Task Configuration and Update Dependencies
            ITaskConfiguration config = GetTaskConfigurationProvider().GetStudioTaskConfiguration<ruletable>(cache, ruleID);

            if (config != null)
            {
                IEnumerable<ItemID> dependencies = taskTypeImportExport.GetAdditionalItemsForExport(dataSourceName, config);

                foreach (ItemID dependency in dependencies)
                {
                    ObjectIdentifier identifier = ConvertToObjectIdentifier(dependency);
                    if (identifier != null)
                    {
                        identifiers.Add(identifier);
                    }
                }
            }
            #endregion

            return identifiers;
        }

        /// <summary>
        /// Perform post import operations for the rule object type, including updating identity
        /// </summary>
        /// <param name="ruleID">Rulenum of the rule imported.</param>
        /// <param name="ruleType">Rule type of the rule imported.</param>
        /// <param name="mappings">List of ID to ID mappings.</param>
        public static void PostRuleImport(string dataSourceName, long ruleID, long ruleType, string addintypeAsString, IDictionary<ImportId, long> mappings, ITaskConfigurationProviderCache cache)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(ruleType);
            Guard.DoNotVerify(addintypeAsString);
            Guard.DoNotVerify(mappings);

            #region Grab Service
            Guid typeID;
            if (ruleType == (long)RuleType.AddIn)
            {
                if (!Guid.TryParse(addintypeAsString, out typeID))
                {
                    return;
                }
            }
            else
            {
                typeID = ((RuleType)ruleType).GetRuleTypeID();
            }
            ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
            ITaskTypeImportExportService taskTypeImportExport;
            if (!taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
            {
                return;
            }
            #endregion

            #region Attempt to Update Configuration with New Identities
            ITaskConfiguration importedConfiguration = GetTaskConfigurationProvider().GetStudioTaskConfiguration<ruletable>(cache, ruleID);

            if (importedConfiguration != null)
            {
                // Only the keys the service places into this new configuration are written back to
                // the rule.
                ITaskConfiguration config = new TaskConfigurationImpl();
                taskTypeImportExport.GetUpdatedConfiguration(dataSourceName, mappings, importedConfiguration, config);

                foreach (KeyValuePair<string, object> item in config)
                {
                    WorkflowServerUtils.SetRuleConfigurationProperty(dataSourceName, ruleID, item.Key, item.Value);
                }
            }
            #endregion
        }

        /// <summary>
        /// Used to get the dependent identifiers from the wfActionCfg blob from the action table.
        /// </summary>
        /// <param name="actionID"> The ID of the current action object. </param>
        /// <param name="actionCfgXml"> The current wfactioncfg xml content. </param>
        /// <returns> A collection of ObjectIdentifier objects that represent the dependents of the action xml. </returns>
        public static (IEnumerable<ObjectIdentifier> identifierList, bool identifiersResolved) GetIdentifiersFromWfActionCfgList(string dataSourceName, long actionID, string actionCfgXml)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(actionID);
            Guard.DoNotVerify(actionCfgXml);
            List<ObjectIdentifier> identifierList = new List<ObjectIdentifier>();
            // False tells the caller that no service could read this XML, which differs from a
            // service that found no dependencies; it also stays false for empty XML or an action
            // whose type ID cannot be read.
            bool identifiersResolved = false;

            if (StringUtils.IsNotNullOrEmpty(actionCfgXml)
                && new WFDataAccess(dataSourceName).GetActionTypeIDForAction(actionID, out _, out Guid typeID))
            {
                #region Grab Service
                ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
                ITaskTypeImportExportXmlService taskTypeImportExport;
                if (taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
                {
                    identifiersResolved = true;

                    #region Get ItemIDs
                    IEnumerable<ItemID> dependencies = taskTypeImportExport.GetDependenciesFromXml(actionCfgXml, dataSourceName, actionID);
                    foreach (ItemID dependency in dependencies)
                    {
                        ObjectIdentifier identifier = ConvertToObjectIdentifier(dependency);
                        if (identifier != null)
                        {
                            identifierList.Add(identifier);
                        }
                    }
                    #endregion
                }
                else
                {
                    identifiersResolved = false;
                }
                #endregion
            }

            return (identifierList, identifiersResolved);
        }

        /// <summary>
        /// Used to update the xml content of all the wfactioncfg objects for a given action if needed.
        /// </summary>
        /// <param name="currentWfActionCfgObjects">A collection of DatabaseObjects that represent rows in the wfactioncfg table that are part of a single xml.</param>
        /// <param name="importRows">The current list of imported rows being processed.</param>
        /// <param name="objectModifierList">List of objects modifications.</param>
        /// <param name="wfActionCfgObjects">An updated collection of wfactioncfg objects.</param>
        /// <returns>``True`` if the xml was updated, otherwise ``False``.</returns>
        public static bool TryGetUpdatedWfActionCfgObjects(string dataSourceName, IEnumerable<wfactioncfg> currentWfActionCfgObjects, IEnumerable<ImportRow> importRows, List<ObjectModifier> objectModifierList, out IEnumerable<wfactioncfg> wfActionCfgObjects)
        {
            Guard.DoNotVerify(importRows);
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(currentWfActionCfgObjects);
            Guard.DoNotVerify(objectModifierList);
            wfActionCfgObjects = Enumerable.Empty<wfactioncfg>();
            List<wfactioncfg> updatedObjects = new List<wfactioncfg>();

            #region Create List of ImportIDs and IDs
            // Unlike the rule path, an empty mapping does not stop processing here; the task type
            // service still rewrites the XML, and any text it returns is split into new rows.
            IDictionary<ImportId, long> mappings = ConvertToItemIDMappingList(objectModifierList);
            #endregion

            if (Enumerable.Any(currentWfActionCfgObjects))
            {
                // Configuration text is stored across several rows, so the pieces must be joined
                // in seqnum order before the XML is parsed or rewritten; joining in any other
                // order yields broken XML.
                IEnumerable<wfactioncfg> orderedObjects = currentWfActionCfgObjects.OrderBy(o => o.seqnum);

                #region Grab Xml Content And Type ID
                // Every row in the set is expected to belong to one action, so the last actionnum
                // read stands for all of them; if the input is empty this stays 0, but that branch
                // is never reached.
                long actionID = 0;
                StringBuilder xmlContentBuilder = new StringBuilder();
                foreach (wfactioncfg obj in orderedObjects)
                {
                    actionID = obj.actionnum;
                    xmlContentBuilder.Append(obj.configxml);
                }
                WFDataAccess dbAccess = new WFDataAccess(dataSourceName);
                if (dbAccess.GetActionTypeIDForAction(actionID, out _, out Guid typeID))
                {
                    #region Grab Service
                    ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
                    ITaskTypeImportExportXmlService taskTypeImportExport;
                    if (taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
                    {
                        #region Get Action Row
                        // The action row is matched on the imported data object's actionnum, while
                        // the rule lookup matches on the data object's rulenum; First throws if no
                        // imported action row carries this action number, so the caller must pass
                        // the rows that include the owning action.
                        ImportRow row = importRows.Where(x => (x.TableName.Equals(action.TableName) && x.ImportedDataObject.GetColumnAsLong("actionnum") == actionID)).First();
                        #endregion

                        #region Update Cfg
                        string updatedCfg = taskTypeImportExport.UpdateXmlDependencies(mappings, xmlContentBuilder.ToString(), dataSourceName, importRows, row);

                        // The updated text is split again and renumbered from seqnum 0, and the
                        // flags of the first ordered row are copied onto every new piece, so all
                        // pieces of one action share the same flags.
                        foreach (wfactioncfg obj in ConvertToWFActionCfgObjects(actionID, orderedObjects.First().flags, updatedCfg))
                        {
                            updatedObjects.Add(obj);
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            wfActionCfgObjects = updatedObjects;
            // True only when at least one rebuilt row exists; a missing type ID, a missing service
            // or whitespace-only updated text all leave the list empty and give false.
            return wfActionCfgObjects.HasItems();
        }
        #endregion
        #endregion

        #region Rules
        #region “Public” Static Methods
        /// <summary>
        /// Used to update the xml content of all the wfrulecfg objects for a given rule if needed.
        /// </summary>
        /// <param name="currentWfRuleCfgObjects">A collection of DatabaseObjects that represent rows in the wfrulecfg table that are part of a single xml.</param>
        /// <param name="objectModifierList">List of objects modifications.</param>
        /// <param name="importRows"> A collection of DatabaseObjects that represent rows that were filtered to be imported.</param>
        /// <param name="wfRuleCfgObjects">An updated collection of wfrulecfg objects.</param>
        /// <returns>``True`` if the xml was updated, otherwise ``False``.</returns>
        public static bool TryGetUpdatedWfRuleCfgObjects(string dataSourceName, IEnumerable<wfrulecfg> currentWfRuleCfgObjects, List<ObjectModifier> objectModifierList, IEnumerable<ImportRow> importRows, out IEnumerable<wfrulecfg> wfRuleCfgObjects)
        {
            Guard.DoNotVerify(importRows);
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(currentWfRuleCfgObjects);
            Guard.DoNotVerify(objectModifierList);
            wfRuleCfgObjects = Enumerable.Empty<wfrulecfg>();
            List<wfrulecfg> updatedObjects = new List<wfrulecfg>();

            #region Create List of ImportIDs and IDs
            IDictionary<ImportId, long> mappings = ConvertToItemIDMappingList(objectModifierList);
            // With no identifier mappings there is nothing to rewrite, so no rule rows are
            // produced and false is returned before any database or service lookup.
            if (mappings.Count == 0)
            {
                return false;
            }
            #endregion

            if (Enumerable.Any(currentWfRuleCfgObjects))
            {
                IEnumerable<wfrulecfg> orderedObjects = currentWfRuleCfgObjects.OrderBy(o => o.seqnum);

                #region Grab Xml Content And Type ID
                long ruleID = 0;
                StringBuilder xmlContentBuilder = new StringBuilder();
                foreach (wfrulecfg obj in orderedObjects)
                {
                    ruleID = obj.rulenum;
                    xmlContentBuilder.Append(obj.configxml);
                }
                WFDataAccess dbAccess = new WFDataAccess(dataSourceName);
                if (dbAccess.GetRuleTypeIDForRule(ruleID, out _, out Guid typeID))
                {
                    #region Grab Service
                    ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
                    ITaskTypeImportExportXmlService taskTypeImportExport;
                    if (taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
                    {
                        #region Get Rule Row
                        // First throws when no imported ruletable row has this rule number, so
                        // importRows must contain the rule that owns these configuration rows.
                        ImportRow row = importRows.Where(x => (x.TableName.Equals(ruletable.TableName) && x.DataObject.GetColumnAsLong("rulenum") == ruleID)).First();
                        #endregion

                        #region Update Cfg
                        string updatedCfg = taskTypeImportExport.UpdateXmlDependencies(mappings, xmlContentBuilder.ToString(), dataSourceName, importRows, row);

                        // As for actions, the rewritten rule text is split again with seqnums from
                        // 0 and the first piece's flags applied to every piece.
                        foreach (wfrulecfg obj in ConvertToWFRuleCfgObjects(ruleID, orderedObjects.First().flags, updatedCfg))
                        {
                            updatedObjects.Add(obj);
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            wfRuleCfgObjects = updatedObjects;
            return wfRuleCfgObjects.HasItems();
        }

        /// <summary>
        /// Used to get the dependent identifiers from the wfRuleCfg blob from the ruletable.
        /// </summary>
        /// <param name="wfRuleCfgObjects"> A collection of wfRuleCfg objects that are to be combined to represent complete object. </param>
        /// <returns> A collection of ObjectIdentifier objects that represent the dependents of the rule xml. </returns>
        public static IEnumerable<ObjectIdentifier> GetIdentifiersFromWfRuleCfgList(string dataSourceName, IEnumerable<wfrulecfg> wfRuleCfgObjects)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(wfRuleCfgObjects);
            // This is an iterator, so nothing runs, including the database lookup, until the
            // result is enumerated; an empty input yields nothing.
            if (Enumerable.Any(wfRuleCfgObjects))
            {
                #region Grab Xml Content And Type ID
                // All rows are expected to share one rule number; the last one read is used for
                // the type lookup.
                long ruleID = 0;
                StringBuilder xmlContentBuilder = new StringBuilder();
                foreach (wfrulecfg obj in wfRuleCfgObjects.OrderBy(o => o.seqnum))
                {
                    ruleID = obj.rulenum;
                    xmlContentBuilder.Append(obj.configxml);
                }
                WFDataAccess dbAccess = new WFDataAccess(dataSourceName);
                if (dbAccess.GetRuleTypeIDForRule(ruleID, out _, out Guid typeID))
                {
                    #region Grab Service
                    ITaskManagerService taskTypeService = ServiceProvider.GetRequiredService<ITaskManagerService>();
                    ITaskTypeImportExportXmlService taskTypeImportExport;
                    if (taskTypeService.TryGetServiceForTaskType(typeID, out taskTypeImportExport))
                    {
                        #region Get Item IDs
                        IEnumerable<ItemID> dependencies = taskTypeImportExport.GetDependenciesFromXml(xmlContentBuilder.ToString(), dataSourceName, ruleID);
                        foreach (ItemID dependency in dependencies)
                        {
                            ObjectIdentifier identifier = ConvertToObjectIdentifier(dependency);
                            if (identifier != null)
                            {
                                yield return identifier;
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
        }
        #endregion
        #endregion

        #region Rule Sets
        #region “Public” Static Methods
        /// <summary>
        /// Used to get the dependent identifiers from the rulesetxml blob from the ruleset.
        /// </summary>
        /// <param name="wfRuleSetObjects"> A collection of wfRuleSet objects that are to be combined to represent complete object. </param>
        /// <returns> A collection of ObjectIdentifier objects that represent the dependents of the rule set xml. </returns>
        public static IEnumerable<ObjectIdentifier> GetIdentifiersFromWfRuleSetList(IEnumerable<ruleset> wfRuleSetObjects)
        {
            Guard.DoNotVerify(wfRuleSetObjects);
            List<ObjectIdentifier> identifierList = new List<ObjectIdentifier>();

            // An empty rule set list yields an empty result without parsing.
            if (Enumerable.Any(wfRuleSetObjects))
            {
                #region Grab Xml Content
                StringBuilder xmlContentBuilder = new StringBuilder();
                foreach (ruleset obj in wfRuleSetObjects.OrderBy(o => o.seqnum))
                {
                    xmlContentBuilder.Append(obj.rulesetxml);
                }

                #region Parse Out Ids
                XmlDocument xmlDoc = new XmlDocument()
                {
                    XmlResolver = null // turn off due to security scan. This does not appear to effect the document read. 
                };
                xmlDoc.SecureLoadXml(xmlContentBuilder.ToString());
                // Only tasklistid attributes on output elements are collected, so a rule set
                // depends on task lists alone, keyed by the task list number column with the
                // attribute text as its value.
                foreach (XmlNode node in xmlDoc.SelectNodes("//output/@tasklistid"))
                {
                    identifierList.Add(new ObjectIdentifier("tasklist", (string)(DatabaseColumn)tasklist.Columns.TASKLISTNUM, node.InnerText));
                }
                #endregion
                #endregion
            }
            return identifierList;
        }

        /// <summary>
        /// Used to update the xml content of all the ruleset wfRuleSet objects for a given rule set rule if needed.
        /// </summary>
        /// <param name="currentWfRuleSetObjects">A collection of DatabaseObjects that represent rows in the ruleset table that are part of a single xml.</param>
        /// <param name="objectModifierList">List of objects modifications.</param>
        /// <param name="wfRuleSetObjects">An updated collection of ruleset objects.</param>
        /// <returns>``True`` if the xml was updated, otherwise ``False``.</returns>
        public static bool TryGetUpdatedWfRuleSetObjects(IEnumerable<ruleset> currentWfRuleSetObjects, List<ObjectModifier> objectModifierList, out IEnumerable<ruleset> wfRuleSetObjects)
        {
            Guard.DoNotVerify(currentWfRuleSetObjects);
            Guard.DoNotVerify(objectModifierList);
            wfRuleSetObjects = Enumerable.Empty<ruleset>();
            List<ruleset> updatedObjects = new List<ruleset>();

            if (Enumerable.Any(currentWfRuleSetObjects))
            {
                IEnumerable<ruleset> orderedObjects = currentWfRuleSetObjects.OrderBy(o => o.seqnum);

                #region Grab Xml Content
                StringBuilder xmlContentBuilder = new StringBuilder();
                foreach (ruleset obj in orderedObjects)
                {
                    xmlContentBuilder.Append(obj.rulesetxml);
                }

                #region Parse Out Ids
                XmlDocument xmlDoc = new XmlDocument()
                {
                    XmlResolver = null // turn off due to security scan. This does not appear to effect the document read. 
                };
                xmlDoc.SecureLoadXml(xmlContentBuilder.ToString());
                foreach (XmlNode node in xmlDoc.SelectNodes("//output/@tasklistid"))
                {
                    // Convert.ToInt64 throws on a tasklistid attribute that is not a whole number,
                    // which stops the whole rule set update.
                    long taskListID = Convert.ToInt64(node.InnerText);
                    // Only the first modifier for a task list with this old number is used, so
                    // later duplicates for the same number are ignored.
                    ObjectModifier modifier = objectModifierList.Where(o => o.TableName == "tasklist"
                        && Convert.ToInt64(o.ColumnValue) == taskListID).FirstOrDefault();

                    if (modifier != null)
                    {
                        // The attribute takes the new number as text, unparsed; attributes with no
                        // matching modifier keep their old value.
                        node.InnerText = modifier.UpdatedColumnValue;
                    }
                }
                #endregion
                #endregion

                // Every new row copies the name, owner, version, flags and last update of the
                // first row as passed in, not of the lowest seqnum row, so these columns are
                // expected to agree across all rows of one rule set.
                foreach (ruleset obj in ConvertToWFRuleSetObjects(currentWfRuleSetObjects.First(), xmlDoc.OuterXml))
                {
                    updatedObjects.Add(obj);
                }
            }
            wfRuleSetObjects = updatedObjects;
            return wfRuleSetObjects.HasItems();
        }
        #endregion

        #endregion

        #region “Private” Static Methods
        /// <summary>
        /// This method returns the Task Configuration Provider object.
        /// </summary>
        /// <returns>The Task Configuration Provider</returns>
        private static ITaskConfigurationProvider GetTaskConfigurationProvider()
        {
            // The provider is resolved on every call instead of being held by the class.
            return ServiceProvider.GetRequiredService<ITaskConfigurationProvider>();
        }

        /// <summary>
        /// This method converts the long xml string into a colleciton of wfactioncfg objects that can be used to insert into the database.
        /// This method exists because the xml blob cannot be directly sent to the database due to the object size. 
        /// </summary>
        /// <returns>The collection of wfactioncfg objects to be inserted into the database for this a gven settings.</returns>
        private static IEnumerable<wfactioncfg> ConvertToWFActionCfgObjects(long actionID, long flags, string xml)
        {
            Guard.DoNotVerify(actionID);
            Guard.DoNotVerify(flags);
            Guard.DoNotVerify(xml);

            // Blank text produces no rows at all, so callers see an empty collection and report
            // that nothing was updated.
            if (String.IsNullOrWhiteSpace(xml))
            {
                yield break;
            }

            long seqNum = 0;
            // Text is split into pieces of at most 64000 characters with seqnum counting from 0;
            // for example, 150000 characters give about three rows numbered 0, 1 and 2, with cut
            // points moved so they do not fall at spaces.
            foreach (string segment in BreakXmlIntoSegments(xml, 64000))
            {
                yield return new wfactioncfg()
                {
                    actionnum = actionID,
                    configxml = segment,
                    flags = flags,
                    seqnum = seqNum++,
                };
            }
            yield break;
        }

        /// <summary>
        /// This method converts the long xml string into a colleciton of wfrulecfg objects that can be used to insert into the database.
        /// This method exists because the xml blob cannot be directly sent to the database due to the object size. 
        /// </summary>
        /// <returns>The collection of wfrulecfg objects to be inserted into the database for this a gven settings.</returns>
        private static IEnumerable<wfrulecfg> ConvertToWFRuleCfgObjects(long ruleID, long flags, string xml)
        {
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(flags);
            Guard.DoNotVerify(xml);

            if (String.IsNullOrWhiteSpace(xml))
            {
                yield break;
            }

            long seqNum = 0;
            // Same splitting as for actions: pieces of up to 64000 characters, numbered from 0 in
            // order.
            foreach (string segment in BreakXmlIntoSegments(xml, 64000))
            {
                yield return new wfrulecfg()
                {
                    rulenum = ruleID,
                    configxml = segment,
                    flags = flags,
                    seqnum = seqNum++,
                };
            }
            yield break;
        }

        /// <summary>
        /// This method converts the long xml string into a colleciton of wfRuleSet objects that can be used to insert into the database.
        /// This method exists because the xml blob cannot be directly sent to the database due to the object size. 
        /// </summary>
        /// <returns>The collection of wfRuleSet objects to be inserted into the database for this a gven settings.</returns>
        private static IEnumerable<ruleset> ConvertToWFRuleSetObjects(ruleset dbTemplate, string xml)
        {
            Guard.DoNotVerify(dbTemplate);
            Guard.DoNotVerify(xml);

            if (String.IsNullOrWhiteSpace(xml))
            {
                yield break;
            }

            long seqNum = 0;
            // Same splitting as for actions; every piece repeats the rule set's identifying
            // columns so the pieces can be joined again by seqnum.
            foreach (string segment in BreakXmlIntoSegments(xml, 64000))
            {
                yield return new ruleset()
                {
                    rulesetnum = dbTemplate.rulesetnum,
                    rulesetname = dbTemplate.rulesetname,
                    rulesetxml = segment,
                    lastupdate = dbTemplate.lastupdate,
                    usernum = dbTemplate.usernum,
                    flags = dbTemplate.flags,
                    rsversionnum = dbTemplate.rsversionnum,
                    seqnum = seqNum++
                };
            }
            yield break;
        }

        /// <summary>
        /// This method creates an ObjectIdentifier (ChangeControl object) from an ItemId (Repository object)
        /// </summary>
        /// <param name="itemID">The id to convert.</param>
        /// <returns>The ObjectIdentifier for the given ItemId</returns>
        private static ObjectIdentifier ConvertToObjectIdentifier(ItemID itemID)
        {
            Guard.DoNotVerify(itemID);
            // Item types are mapped to their table, and the table's tags must name a max-num key
            // column; without one the item cannot be tracked and null is returned so callers skip
            // it.
            string tableName = RepositoryItemTypeTableMapping.GetTable(itemID.Type);
            if (TableTagManager.TryGetTagsForTable(tableName, out TableTag tags)
                && tags.TryGetMaxNumKeyColumn(out DatabaseColumn keyColumn))
            {
                // The identifier names the table, its key column and the item's database ID.
                return new ObjectIdentifier(tableName, (string)keyColumn, itemID.DatabaseID);
            }

            return null;
        }

        /// <summary>
        /// This method creates a mapping of ImportId (Repository object) to Id (int)
        /// </summary>
        /// <param name="objectModifierList">The corresponding ObjectModifer list (Changecontrol object) </param>
        /// <returns>The mapping of ImportId to Id</returns>
        private static IDictionary<ImportId, long> ConvertToItemIDMappingList(IEnumerable<ObjectModifier> objectModifierList)
        {
            Guard.DoNotVerify(objectModifierList);
            IDictionary<ImportId, long> mappings = new Dictionary<ImportId, long>();

            foreach (ObjectModifier objectModifier in objectModifierList)
            {
                // Modifiers for tables with no repository item type are skipped, so only known
                // item types take part in remapping.
                RepositoryItemType objType = RepositoryItemTypeTableMapping.GetRepositoryItemTypeForTable(objectModifier.TableName);
                if (objType != RepositoryItemType.Undefined)
                {
                    // Both the old and new values must parse as whole numbers, or Int64.Parse
                    // throws; two modifiers with the same type and old value make Add throw on the
                    // duplicate key.
                    mappings.Add(new ImportId(objType, Int64.Parse(objectModifier.ColumnValue)), Int64.Parse(objectModifier.UpdatedColumnValue));
                }
            }

            return mappings;
        }

        private static string[] BreakXmlIntoSegments(string xmlConfig, long segmentLength)
        {
            Guard.DoNotVerify(xmlConfig);
            Guard.DoNotVerify(segmentLength);

            // The length is cast to int, so values above int.MaxValue would not keep their size;
            // the 64000 used here fits.
            return WorkflowUtils.CutStringIntoSegmentsNotAtSpaces(xmlConfig, (int)segmentLength).ToArray();
        }
        #endregion
    }
}

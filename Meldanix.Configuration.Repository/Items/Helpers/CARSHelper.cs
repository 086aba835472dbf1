/*
 * Reads and rewrites the JSON rule set that a class keeps in a WorkView resource, and builds the
 * context JSON describing a template's components, user groups and constraint sets. The stored
 * data is one JSON object whose keys are rule ids and whose values are rules with id, label,
 * canceled, groups and operations. Most methods load the resource text, deserialize it, change
 * ids, labels or operation targets, and write the serialized result back. The copy and import
 * paths rely on id maps that the caller prepares.
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public static class CARSHelper
    {
        /// <summary>
        /// Name given to each resource that GetOrAddCARSConfigurationResourceForClassAsync creates.
        /// </summary>
        public const string CARSConfig = "CARSConfig";
        /// <summary>
        /// Starting data of a new resource: an empty JSON object, so it holds no rules until
        /// AddNewRuleToCARSConfigurationAsync adds one.
        /// </summary>
        public const string NewCARSJSONData = "{}";

        /// <summary>
        /// Returns the first of the class's resources flagged IsCARSResource. Only when there is
        /// none is a new resource created with the empty rule set and attached to the class.
        /// </summary>
        public static async Task<WVResource> GetOrAddCARSConfigurationResourceForClassAsync(WVClass wvClass, CancellationToken cancellation)
        {
            IEnumerable<WVResource> resources = await wvClass.GetResourcesAsync(cancellation);
            WVResource carsResource = null;
            foreach (WVResource resource in resources)
            {
                if (resource.IsCARSResource)
                {
                    carsResource = resource;
                    break;
                }
            }

            if (carsResource == null)
            {
                WVResource.ResourceCreationSettings resourceCreationSettings = new WVResource.ResourceCreationSettings(CARSConfig, Common.Core.WorkView.ResourceType.JavaScriptExtensibility, NewCARSJSONData, DatabaseEncodingOption.Base64Unicode, false, true);
                carsResource = await WVResource.CreateAsync(wvClass.Repository, resourceCreationSettings, cancellation);
                Commands.WorkView.AddExistingResourceToClassCommand command = new Commands.WorkView.AddExistingResourceToClassCommand(carsResource, wvClass);
                // Because this runs with CancellationToken.None, a cancel request that arrives
                // after CreateAsync doesn't stop the new resource from being attached to the
                // class.
                await wvClass.Repository.ExecuteCommandAsync(command, CancellationToken.None);
            }

            return carsResource;
        }

        /// <summary>
        /// Adds an empty rule under a fresh GUID key and returns that key. The rule's id field
        /// equals its key, which later lookups by id depend on.
        /// </summary>
        public static async Task<string> AddNewRuleToCARSConfigurationAsync(WVResource carsResource, string ruleName, CancellationToken cancellation)
        {
            string newRuleId = Guid.NewGuid().ToString();
            IDictionary<string, object> configDataDictionary = 
                JsonConvert.DeserializeObject<IDictionary<string, object>>(await carsResource.GetResourceDataAsync(cancellation));
            configDataDictionary.Add(newRuleId, new { id = newRuleId, label = ruleName, canceled = false, groups = new object[] { }, operations = new object[] { } });

            string serializeConfigData = JsonConvert.SerializeObject(configDataDictionary, Formatting.None);
            await carsResource.UpdateResourceDataAsync(serializeConfigData, cancellation);
            return newRuleId;
        }

        /// <summary>
        /// Adds a copy of the rule stored under ruleId to carsConfig under a new GUID and returns
        /// that GUID. The Dictionary constructor copies only top-level entries, so nested groups
        /// and operations stay shared until GenerateNewIdsForDuplicateRule rebuilds the rule from
        /// JSON. The rule must be a dictionary whose groups and operations are List&lt;object&gt;,
        /// the shapes Json.NET's ExpandoObject conversion gives; otherwise the casts throw.
        /// </summary>
        public static string DuplicateRuleWithId(IDictionary<string, object> carsConfig, string ruleId)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>(carsConfig[ruleId] as IDictionary<string, object>);
            string newRuleId = Guid.NewGuid().ToString();
            // This is set before the remap, which collects only group and operation ids, so the
            // rule keeps this new id.
            dictionary["id"] = newRuleId;
            dictionary = GenerateNewIdsForDuplicateRule(dictionary);
            carsConfig.Add(newRuleId, dictionary);
            return newRuleId;
        }

        /// <summary>
        /// Pairs each distinct group and operation id with a new GUID, serializes the rule,
        /// replaces every occurrence of each old id's text in that JSON, and parses the result into
        /// a fresh ExpandoObject. Because the swap is textual, references to a group or operation
        /// elsewhere in the rule follow it. For example, group g1 and operation o1 become GUIDs A
        /// and B, and an operation that pointed at g1 now points at A.
        /// </summary>
        private static IDictionary<string, object> GenerateNewIdsForDuplicateRule(IDictionary<string, object> duplicateRule)
        {
            List<object> ruleGroups = (List<object>)duplicateRule["groups"];
            IDictionary< string, string > oldIdToNewIdForOperations = new Dictionary< string, string >();
            foreach ( object group in ruleGroups )
            {
                IDictionary< string, object > groupDictionary = group as IDictionary< string, object >;
                // Never re-use ids for groups, they need to be created new
                if ( groupDictionary != null && groupDictionary.TryGetValue( "id", out object groupId ) && !string.IsNullOrEmpty( groupId?.ToString() ) && !oldIdToNewIdForOperations.ContainsKey( groupId.ToString() ) )
                {
                    oldIdToNewIdForOperations.Add( groupId.ToString(), Guid.NewGuid().ToString() );
                }
            }
            List<object> operations = (List<object>)duplicateRule["operations"];
            foreach (object operation in operations)
            {
                // Unlike groups, every operation must be a dictionary with an id, or this line
                // throws. An id already mapped as a group id keeps that group's GUID.
                string operationId = new Dictionary<string, object>(operation as IDictionary<string,object>)["id"].ToString();
                if (!oldIdToNewIdForOperations.ContainsKey(operationId))
                {
                    oldIdToNewIdForOperations.Add(operationId, Guid.NewGuid().ToString());
                }
            }

            StringBuilder newDataToCreateRule = new StringBuilder(JsonConvert.SerializeObject(duplicateRule));

            foreach (KeyValuePair<string, string> oldNewIdPair in oldIdToNewIdForOperations)
            {
                newDataToCreateRule.Replace(oldNewIdPair.Key, oldNewIdPair.Value);
            }

            // ExpandoObject conversion turns nested objects and arrays into ExpandoObject and
            // List<object>, the shapes the other methods cast to.
            return JsonConvert.DeserializeObject<ExpandoObject>(newDataToCreateRule.ToString());
        }

        /// <summary>
        /// For each rule whose id is in context.RuleIdsToUpdateInCARS, rewrites operation targets
        /// through context.OldIdToNewIdForCARSTargets, and every operation must hold a properties
        /// dictionary. A list target becomes a list of the mapped ids as strings, and unmapped ids
        /// are dropped: ["101","205"] with only 101→900 becomes ["900"]. A string target is
        /// replaced by the mapped value as a long, or left as it is when unmapped. Empty lists and
        /// targets of other kinds are untouched.
        /// </summary>
        public static void UpdateOperationTargetsForDuplicateRule(WVCopyContext context)
        {
            foreach( KeyValuePair< string, object > item in context.CARSConfig )
            {
                IDictionary< string, object > currentRule = item.Value as IDictionary< string, object >;
                string currentRuleID = currentRule[ "id" ].ToString();
                if ( context.RuleIdsToUpdateInCARS.Contains( currentRuleID ) )
                {
                    foreach ( object operation in ( List< object > )currentRule[ "operations" ] )
                    {
                        IDictionary< string, object > operationDict = ( operation as IDictionary< string, object > )[ "properties" ] as IDictionary< string, object >;
                        if ( operationDict.ContainsKey( "target" ) )
                        {
                            object target = operationDict[ "target" ];
                            if ( target is List< object > targetComponentList && targetComponentList.Count > 0 )
                            {
                                List< string > newTargets = new List< string >();
                                foreach ( object targetComponentID in targetComponentList )
                                {
                                    long oldID = Convert.ToInt64(targetComponentID);
                                    if ( context.OldIdToNewIdForCARSTargets.TryGetValue( oldID, out long newID ) )
                                    {
                                        newTargets.Add( newID.ToString() );
                                    }
                                }
                                operationDict[ "target" ] = newTargets;
                            }
                            else if ( target is string targetID )
                            {
                                long oldID = Convert.ToInt64(targetID);
                                if ( context.OldIdToNewIdForCARSTargets.TryGetValue( oldID, out long newID ) )
                                {
                                    operationDict[ "target" ] = newID;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing ruleID is ignored, and the data is then written back unchanged. When no rule
        /// remains, the resource is deleted instead of being saved as an empty object, with
        /// CancellationToken.None so the caller's token can't cancel the delete.
        /// </summary>
        public static async Task RemoveRuleFromCARSConfigurationAsync(WVResource carsResource, string ruleID, CancellationToken cancellation)
        {
            IDictionary<string, object> configDataDictionary = 
                JsonConvert.DeserializeObject<IDictionary<string, object>>(await carsResource.GetResourceDataAsync(cancellation));
            configDataDictionary.Remove(ruleID);

            if (configDataDictionary.Count > 0)
            {
                string configData = JsonConvert.SerializeObject(configDataDictionary, Formatting.None);
                await carsResource.UpdateResourceDataAsync(configData, cancellation);
            }
            else
            {
                await WVResource.DeleteAsync(carsResource, CancellationToken.None);
            }
        }

        /// <summary>
        /// Rewrites stored rule data for an import. The first pass renames each old rule key found
        /// to its new key; it is separate because the second loop enumerates the data and can't
        /// change its keys. The second pass replaces each rule's id field through
        /// oldToNewRuleIdsMap, so every rule id in the data must be a key there or the indexer
        /// throws. It then maps operation targets with the rmcomponent item type.
        /// </summary>
        public static string GetUpdatedCarsConfigData(string oldData, ImportItemMapping oldToNewMap, IDictionary<string,string> oldToNewRuleIdsMap)
        {
            IDictionary<string, object> objData = JsonConvert.DeserializeObject<ExpandoObject>(oldData);
            foreach (KeyValuePair<string, string> pair in oldToNewRuleIdsMap)
            {
                string oldRuleId = pair.Key;
                string newRuleId = pair.Value;
                if (objData.ContainsKey(oldRuleId))
                {
                    // Add throws if newRuleId already names a rule still in the data.
                    objData.Add(newRuleId, objData[oldRuleId]);
                    objData.Remove(oldRuleId);
                }
            }

            foreach (KeyValuePair<string, object> itemData in objData)
            {
                IDictionary<string, object> configData = itemData.Value as IDictionary<string, object>;
                string key = configData["id"].ToString();
                configData["id"] = oldToNewRuleIdsMap[key];
                List<object> operations = (List<object>)configData["operations"];
                foreach (object operation in operations)
                {
                    IDictionary<string, object> operationDict  = (operation as IDictionary<string, object>)["properties"] as IDictionary<string, object>;
                    if (operationDict.ContainsKey("target"))
                    {
                        object target = operationDict["target"];
                        if (target is List<object> target2 && target2.Count > 0)
                        {
                            // The projection is lazy and runs only during the final serialization,
                            // where it becomes a JSON array of strings. Unlike the copy path,
                            // every id is passed to GetImportingId and none is dropped.
                            IEnumerable<string> components = target2.Select(id =>
                                oldToNewMap.GetImportingId("rmcomponent", Convert.ToInt64(id)).ToString());
                            operationDict["target"] = components;
                        }
                        else if (target is string target1)
                        {
                            long oldTargetId = Convert.ToInt64(target1);
                            long newTargetId = oldToNewMap.GetImportingId("rmcomponent", oldTargetId);
                            operationDict["target"] = newTargetId.ToString();
                        }
                    }
                }
            }
            return JsonConvert.SerializeObject(objData, Formatting.None);
        }

        /// <summary>
        /// Builds context JSON for a template: its attribute, button, filter and folder components,
        /// every user group in the repository, and the constraint sets of the classes behind its
        /// filters. Each entry has an id (DatabaseID as text) and a label; components add a
        /// tooltip, and attributes add a type. Each list is sorted by label before it is serialized
        /// as one object.
        /// </summary>
        public static async Task<string> GetContextStringFromClass(WVClass wvClass, ItemID templateID, CancellationToken cancellation)
        {
            WVTemplateComponent template = await wvClass.Repository.TryGetRepositoryItemAsync<WVTemplateComponent>(templateID);
            await template.Repository.EnsureRelatedOnDemandRepositoryItemRetrievedAsync(template.ID, CancellationToken.None);
            // Keeps components rooted in this template that are attributes, buttons, or folders
            // backed by a filter or a folder source; the switch below sorts the same kinds into
            // lists.
            Predicate<WVComponentBase> fieldFilter = o =>
                o.RootComponentID == template.ID &&
                (o.ComponentType == ComponentType.Attribute ||
                 o.ComponentType == ComponentType.Button ||
                 (o.ComponentType == ComponentType.Folder &&
                    (((o as WVFilterComponent)?.DataSourceType == RepositoryItemType.Filter) ||
                     ((o as WVFolderComponent)?.DataSourceType == RepositoryItemType.Folder))));

            await template.Repository.GetAllItemsAsync<WVFilter>(RepositoryItemType.Filter, cancellation);

            List<object> filters = new List<object>();
            List<object> fields = new List<object>();
            List<object> buttons = new List<object>();
            List<object> folders = new List<object>();
            List<WVFilterComponent> filterComponents = new List<WVFilterComponent>();

            foreach (WVComponentBase component in await template.Repository.GetAllItemsAsync<WVComponentBase>(RepositoryItemType.WorkViewComponent, fieldFilter))
            {
                ExpandoObject item = new ExpandoObject();
                IDictionary<string, object> componentAsDictionary = item;
                switch (component.ComponentType)
                {
                    case ComponentType.Attribute:
                        WVAttributeComponent attributeComponent = (component as WVAttributeComponent);
                        componentAsDictionary.Add("id", attributeComponent.DatabaseID.ToString());
                        componentAsDictionary.Add("label", attributeComponent.Name);
                        componentAsDictionary.Add("tooltip", attributeComponent.DisplayName);
                        string dataAddress = attributeComponent.DataAddress;
                        // A dotted data address marks an attribute reached through another class.
                        // Its type comes from the attribute item and gains a Related prefix.
                        if (dataAddress.Contains("."))
                        {
                            WVAttribute attributeForType = await wvClass.Repository.TryGetRepositoryItemAsync<WVAttribute>(attributeComponent.DataSourceID);
                            AttributeType attributeType = attributeForType.DataType;
                            componentAsDictionary.Add("type", "Related" + Enum.GetName(typeof(AttributeType), attributeType));
                        }
                        else
                        {
                            long attributeID = attributeComponent.DataSourceID.DatabaseID;
                            // Otherwise the attribute must belong to wvClass: FirstOrDefault
                            // returns null when it isn't found, and reading DataType then throws.
                            AttributeType attributeType = (await wvClass.GetAttributesAsync(CancellationToken.None)).FirstOrDefault(x => x.DatabaseID == attributeID).DataType;
                            componentAsDictionary.Add("type", Enum.GetName(typeof(AttributeType), attributeType));
                        }
                        fields.Add(item);
                        break;
                    case ComponentType.Button:
                        WVButtonComponent buttonComponent = (component as WVButtonComponent);
                        componentAsDictionary.Add("id", buttonComponent.DatabaseID.ToString());
                        componentAsDictionary.Add("label", buttonComponent.Name);
                        componentAsDictionary.Add("tooltip", buttonComponent.DisplayName);
                        buttons.Add(item);
                        break;
                    case ComponentType.Folder:
                        // A filter-backed folder also goes into filterComponents for the
                        // constraint-set pass; a folder-backed one goes only into folders.
                        if ((component as WVFilterComponent)?.DataSourceType == RepositoryItemType.Filter)
                        {
                            WVFilterComponent filterComponent = (component as WVFilterComponent);
                            componentAsDictionary.Add("id", filterComponent.DatabaseID.ToString());
                            componentAsDictionary.Add("label", filterComponent.Name);
                            componentAsDictionary.Add("tooltip", filterComponent.DisplayName);
                            filters.Add(item);
                            filterComponents.Add(filterComponent);
                        }
                        else if ((component as WVFolderComponent)?.DataSourceType == RepositoryItemType.Folder)
                        {
                            WVFolderComponent folderComponent = (component as WVFolderComponent);
                            componentAsDictionary.Add("id", folderComponent.DatabaseID.ToString());
                            componentAsDictionary.Add("label", folderComponent.Name);
                            componentAsDictionary.Add("tooltip", folderComponent.DisplayName);
                            folders.Add(item);
                        }
                        break;
                }
            }

            List<object> userGroupsList = new List<object>();
            List<UserGroup> groups = (await wvClass.Repository.GetAllItemsAsync<UserGroup>(RepositoryItemType.UserGroup)).ToList();
            foreach (UserGroup userGroup in groups)
            {
                ExpandoObject item = new ExpandoObject();
                IDictionary<string, object> componentAsDictionary = item;
                componentAsDictionary.Add("id", userGroup.DatabaseID.ToString());
                componentAsDictionary.Add("label", userGroup.DisplayName);
                userGroupsList.Add(item);
            }

            List<object> constraintSetList = new List<object>();
            List<long> alreadyRetrievedClassIds = new List<long>();
            // When several filters use one class, alreadyRetrievedClassIds makes that class's
            // constraint sets appear only once.
            foreach (WVFilterComponent filterComponent in filterComponents)
            {
                WVClass keywordClass = (await WVFilter.FromIDAsync(filterComponent.Repository, filterComponent.DataSourceID, cancellation)).Class;
                if (!alreadyRetrievedClassIds.Contains(keywordClass.DatabaseID))
                {
                    alreadyRetrievedClassIds.Add(keywordClass.DatabaseID);
                    foreach (WVConstraintSet constraintSet in keywordClass.ConstraintSets)
                    {
                        ExpandoObject item = new ExpandoObject();
                        IDictionary<string, object> componentAsDictionary = item;
                        componentAsDictionary.Add("id", constraintSet.DatabaseID.ToString());
                        componentAsDictionary.Add("label", constraintSet.DisplayName);
                        constraintSetList.Add(item);
                    }
                }
            }

            var carsContextData = new
            {
                fields = fields.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
                filters = filters.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
                buttons = buttons.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
                folders = folders.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
                groups = userGroupsList.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
                constraintSets = constraintSetList.OrderBy(x => ((IDictionary<string, object>)x)["label"]),
            };
            return JsonConvert.SerializeObject(carsContextData, Formatting.None);
        }

        /// <summary>
        /// Sets a rule's label to "DisplayName - eventType", or to the event type alone when the
        /// display name is empty. The rule must exist under ruleId. Data is written only when the
        /// label changes, and JObject.ToString writes it back indented rather than compact.
        /// </summary>
        public static async Task UpdateRuleLabel(WVResource wvResource, WVComponentBase component, string ruleId, ComponentScriptEventType componentScriptEventType)
        {
            string ruleData = await wvResource.GetResourceDataAsync(CancellationToken.None);
            JObject ruleDataObject = JsonConvert.DeserializeObject<JObject>(ruleData);
            string existingRuleLabel = ruleDataObject[ruleId]["label"].Value<string>();
            string newRuleLabel;
            if (StringUtils.IsNotNullOrEmpty(component.DisplayName))
            {
                newRuleLabel = string.Format("{0} - {1}", component.DisplayName, componentScriptEventType);
            }
            else
            {
                newRuleLabel = string.Format("{0}", componentScriptEventType);
            }
            if (existingRuleLabel != newRuleLabel)
            {
                ruleDataObject[ruleId]["label"] = newRuleLabel;
                await wvResource.UpdateResourceDataAsync(ruleDataObject.ToString());
            }
        }

        /// <summary>
        /// The rule id and context string are set on the object ShallowCopy returns, not on
        /// carsConfig itself.
        /// </summary>
        public static WVResource CopyAndUpdateCARSResourceForFindResultsWindow(WVResource carsConfig, string contextString, string ruleId)
        {
            WVResource carsCopy = carsConfig.ShallowCopy();
            carsCopy.CARSRuleId = ruleId;
            carsCopy.CARSContextString = contextString;
            return carsCopy;
        }

        /// <summary>
        /// Keeps each value's JSON kind: with oldID 42 and newID 97, "42" becomes "97" and 42
        /// becomes 97, while the float 42.0 is unchanged. Empty data is never written, and the
        /// top-level token must be an object or array for the JContainer cast.
        /// </summary>
        public static async Task ReplaceAllIDReferences(WVResource carsResource, long oldID, long newID,
            CancellationToken cancellation)
        {
            // Only JSON values equal to oldID as a whole are changed; keys, labels and other ids
            // that merely contain its digits are left alone.
            string oldIDText = oldID.ToString();
            string resourceData = await carsResource.GetResourceDataAsync(cancellation);
            if (string.IsNullOrEmpty(resourceData))
            {
                return;
            }
            // Dates stay text, so values other than the ids are written back as they were read.
            JContainer data = (JContainer)JToken.ReadFrom(new JsonTextReader(new System.IO.StringReader(resourceData)) { DateParseHandling = DateParseHandling.None });
            foreach (JValue value in data.Descendants().OfType<JValue>().ToList())
            {
                if (value.Type == JTokenType.String && value.ToString() == oldIDText)
                {
                    value.Value = newID.ToString();
                }
                else if (value.Type == JTokenType.Integer && value.ToString() == oldIDText)
                {
                    value.Value = newID;
                }
            }
            string updatedData = data.ToString(Formatting.None);
            await carsResource.UpdateResourceDataAsync(updatedData);
        }
    }
}

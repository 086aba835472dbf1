/*
 * Turns the rule definitions stored in a class's CARS resource (JSON parsed into nested
 * dictionaries) into JavaScript text. GenerateJavaScriptForRuleId walks each group's operation IDs
 * in order and hands each one to GenerateJavaScriptForOperation. That method finds the operation
 * in the rule's "operations" list and delegates to the resolver registered under the operation's
 * "type". Each resolver receives this instance back, so it can call GetComponent,
 * GetConstraintSetFromId and GetFilterViewAttributeHeadingName. The parsed rules and the component
 * map are each built once per instance, under their own lock, and then reused unchanged.
 */
using Meldanix;
using Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Solutions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder
{
    /// <summary>
    /// Service for generating javascript from a Rule, an Operation, and getting particular resources for the React side.
    /// </summary>
    internal class RuleBuilderResolver : IRuleBuilderResolver
    {
        /// <summary>
        /// Mapping of operation type to resolver
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IOperationTypeResolver> OPERATION_TYPE_2_RESOLVER = new Dictionary<string, IOperationTypeResolver>()
        {
            { "compare-field-value", new CompareFieldValueResolver() },
            { "is-user-in-user-group", new IsUserInUserGroupResolver() },
            { "set-action-button-state", new SetActionButtonStateResolver() },
            { "set-field-visibility", new SetFieldVisibilityResolver() },
            { "set-filter-visibility", new SetFilterVisibilityResolver() },
            { "set-folder-visibility", new SetFolderVisibilityResolver() },
            { "set-readonly", new SetReadonlyResolver() },
            { "set-required", new SetRequiredResolver() },
            { "constrain-filter", new ConstrainFilterResolver() }
        };
        public readonly ISession Session;
        public readonly IFilterProvider FilterProvider;
        private readonly IComponentManager ComponentManager;
        private readonly IClass _wvClass;
        /// <summary>
        /// Used as the primary component ID when loading the component map, so GetComponent only
        /// finds components under this template.
        /// </summary>
        private readonly long _templateID;
        private readonly IConstraintSetProvider _constraintSetProvider;

        /// <summary>
        /// Keyed by the component ID's string form; stays null until the first GetComponent call.
        /// </summary>
        private IReadOnlyDictionary<string, IComponent> _cachedComponentMap;
        /// <summary>
        /// Top-level keys are rule IDs. Newtonsoft turns nested JSON objects into ExpandoObjects
        /// and arrays into List&lt;object&gt;, which is what the casts below depend on.
        /// </summary>
        private IDictionary<string, object> _cachedClassRules;
        private readonly object _componentMapLock = new object();
        private readonly object _classRulesLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="componentManager">Component manager</param>
        /// <param name="filterProvider">Filter provider</param>
        /// <param name="wvClass">Class that will be used when resolving any components by ID.</param>
        /// <param name="templateID">Template id that will be used when resolving any components by ID.</param>
        /// <param name="constraintSetProvider"><see cref="_constraintSetProvider"/> instance.</param>
        public RuleBuilderResolver(ISession session, IComponentManager componentManager, IFilterProvider filterProvider,
            IClass wvClass, long templateID, IConstraintSetProvider constraintSetProvider)
        {
            Session = session;
            ComponentManager = componentManager;
            FilterProvider = filterProvider;
            _templateID = templateID;
            _wvClass = wvClass;
            _constraintSetProvider = constraintSetProvider;
        }

        /// <summary>
        /// Generate the javascript for a particular rule Id.
        /// </summary>
        /// <param name="ruleID">Rule ID</param>
        /// <returns>Javascript</returns>
        public string GenerateJavaScriptForRuleId(string ruleID)
        {
            // A missing rule ID ends in a NullReferenceException carrying the ID, not a
            // KeyNotFoundException.
            if (getClassRules().TryGetValue(ruleID, out object channel))
            {
                // ExpandoObject implements IDictionary<string, object>, so a parsed rule object
                // casts directly.
                IDictionary<string, object> rule = (IDictionary<string, object>)channel;

                StringBuilder sb = new StringBuilder();
                StringBuilder verboseSb = new StringBuilder();

                verboseSb.Append($"console.log('%cRule \"{rule["label"]}\" ({rule["id"]})', 'font-size: 18px; font-weight: bold');");
                foreach (IDictionary<string, object> group in (List<object>)rule["groups"])
                {
                    foreach (object operationID in (List<object>)group["operationIds"])
                    {
                        // Each operation ID is looked up again by GenerateJavaScriptForOperation,
                        // so an ID listed in a group but absent from "operations" throws.
                        string javaScriptForOperation = GenerateJavaScriptForOperation(ruleID, operationID.ToString());
                        sb.Append(javaScriptForOperation);
                        verboseSb.Append(generateVerboseLoggingMessage(javaScriptForOperation, rule, operationID));
                    }
                }

                // The rule must carry a boolean "enableDebugging"; if the key is missing or holds
                // another type, the cast throws.
                if ((bool)rule["enableDebugging"])
                {
                    // Prepending places all the console.log output before the operations' own
                    // script. For example, with operations A and B the result is
                    // headerA-logB-logA-scriptB-script.
                    sb.Insert(0, verboseSb);
                }

                return sb.ToString();
            }
            else
                throw new NullReferenceException("Rule with ID '" + ruleID + "' not found in Class Rules.");
        }

        /// <summary>
        /// Generate the javascript for a particular operation id within a rule.
        /// </summary>
        /// <param name="ruleID">Rule ID</param>
        /// <param name="operationID">Operation ID</param>
        /// <returns>Javascript</returns>
        public string GenerateJavaScriptForOperation(string ruleID, string operationID)
        {
            if (getClassRules().TryGetValue(ruleID, out object channel))
            {
                IDictionary<string, object> rule = (IDictionary<string, object>)channel;
                // IDs are compared as strings, so a numeric JSON id 5 matches "5". If IDs repeat,
                // the first match wins.
                IDictionary<string, object> operation = ((List<object>)rule["operations"])
                    .Cast<IDictionary<string, object>>()
                    .FirstOrDefault(o => o["id"].ToString() == operationID);
                if (operation == null)
                    throw new NullReferenceException("Operation with ID '" + operationID + "' not found in Rule with ID '" + ruleID + "'.");
                string typeName = operation["type"].ToString();

                // Only the types registered in OPERATION_TYPE_2_RESOLVER are accepted; any other
                // type name throws.
                if (OPERATION_TYPE_2_RESOLVER.TryGetValue(typeName, out IOperationTypeResolver resolver))
                {
                    var operationProperties = (IDictionary<string, object>)operation["properties"];

                    // Branches are optional. If the key is missing or is not a JSON object, the
                    // resolver gets null.
                    operation.TryGetValue("branches", out object branches);
                    return resolver.GenerateJavaScriptForOperation(this, ruleID, operationProperties, branches as IDictionary<string, object>);
                }
                else
                    throw new NullReferenceException("No resolver exists for operation type with name " + typeName + ".");
            }
            else
                throw new NullReferenceException("Rule with ID '" + ruleID + "' not found in Class Rules.");
        }

        /// <summary>
        /// Get a component by its Id.
        /// </summary>
        /// <param name="componentID">Id of the component</param>
        /// <returns>The particular Component instance</returns>
        public IComponent GetComponent(string componentID)
        {
            // Double-checked locking: the inner check keeps two threads from both building the
            // map.
            if (_cachedComponentMap == null)
            {
                lock (_componentMapLock)
                {
                    if (_cachedComponentMap == null)
                    {
                        Dictionary<string, IComponent> resultDictionary = new Dictionary<string, IComponent>();
                        var components = ComponentManager.GetComponentsByPrimaryComponentID(Session.DataSourceName, _templateID, false);
                        foreach (IComponent component in components)
                        {
                            // Add throws if two components share an ID, and the cache then stays
                            // null.
                            resultDictionary.Add(component.ID.ToString(), component);
                        }
                        // The field is assigned only once the dictionary is complete, so a reader
                        // outside the lock never sees a half-filled map.
                        _cachedComponentMap = resultDictionary;
                    }
                }
            }
            // An unknown component ID throws KeyNotFoundException here rather than returning null.
            return _cachedComponentMap[componentID];
        }

        /// <summary>
        /// Get ConstraintSet using Id
        /// </summary>
        /// <param name="constraintSetId">ConstraintSet ID</param>
        /// <returns>Retrieved ConstraintSet</returns>
        public IConstraintSet GetConstraintSetFromId(long constraintSetId)
        {
            return _constraintSetProvider.FromID(Session.DataSourceName, constraintSetId);
        }

        /// <summary>
        /// Get attribute's heading name used in Filter View.
        /// </summary>
        /// <param name="constraint">Filter constraint</param>
        /// <returns>Attribute's heading name in Filter View</returns>
        public string GetFilterViewAttributeHeadingName(IConstraint constraint)
        {
            // An address containing "." is resolved to its named form through the session;
            // otherwise the heading is the last attribute's own name.
            return constraint.DataAddress.Contains(".")
                ? constraint.GetNamedDataAddress(Session)
                : constraint.LastAttribute.Name;
        }

        private string generateVerboseLoggingMessage(string javaScriptForOperation, IDictionary<string, object> ruleAsDictionary, object operationID)
        {
            var operation = ((List<object>)ruleAsDictionary["operations"])
                .Cast<IDictionary<string, object>>()
                .FirstOrDefault(o => o["id"].ToString() == operationID.ToString());
            // The operation was already found by GenerateJavaScriptForOperation before this is
            // called, so the lookup here succeeds.
            string operationLabel = $"console.log('%cOperation \"{operation["label"]}\" ({operationID})', 'font-size: 15px;');";

            // Double quotes become single quotes so the script fits inside one double-quoted
            // console.log string. Each ";" and "{ " gets a literal \n\t escape so the logged text
            // breaks into lines. The last Replace then tidies closing braces: "; }" becomes ";\n\t
            // }" and finally ";\n}".
            return operationLabel + "console.log(\"" +
                javaScriptForOperation.Replace("\"", "'").Replace(";", ";\\n\\t")
                .Replace("{ ", "{\\n\\t").Replace("\\t }", "}") + "\");";
        }

        private IDictionary<string, object> getClassRules()
        {
            if (_cachedClassRules == null)
            {
                lock (_classRulesLock)
                {
                    if (_cachedClassRules == null)
                    {
                        // A missing resource throws before the cache is assigned, so a later call
                        // tries again.
                        IResource carsResource = _wvClass.GetCARSResource();
                        if (carsResource == null)
                        {
                            throw new Exception($"No CARS resource found for Class with ID {_wvClass.ID}.");
                        }
                        // Same double-checked pattern as GetComponent. Parsing happens once, and
                        // every later rule or operation lookup reads this dictionary.
                        _cachedClassRules = JsonConvert.DeserializeObject<ExpandoObject>(carsResource.ResourceData);
                    }
                }
            }

            return _cachedClassRules;
        }
    }
}

/*
 * Scripts a user-group membership test. The selected group IDs are turned into group names and
 * embedded as a JSON array. The generated if/else runs the then operations when the current user
 * belongs to at least one of those groups, or, when the value is false, to none of them. Branch
 * bodies are produced by the RuleBuilderResolver for each operation ID, and any null property
 * gives an empty string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Meldanix.Types;
using Newtonsoft.Json;
using UserGroup = Meldanix.Core.UserGroup;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// IsUserInUserGroup operation type resolver / scripter
    /// </summary>
    internal class IsUserInUserGroupResolver : IOperationTypeResolver
    {
        /// <summary>
        /// Generate the javascript for the operation.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="ruleID">The rule identifier.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="branches">The branches.</param>
        public string GenerateJavaScriptForOperation(RuleBuilderResolver resolver,
            string ruleID, IDictionary<string, object> properties,
            IDictionary<string, object> branches)
        {
            // Null checks
            if (properties.Any(property => property.Value == null))
                return string.Empty;

            // Grab user group names
            var userGroups = new List<string>();
            // Each group ID is converted to Int64 and resolved to a name against the session's
            // data source, keeping the order of the groups list.
            foreach (var groupID in properties["groups"] as List<object>)
            {
                string name = UserGroup.FromID(resolver.Session.DataSourceName,
                    Convert.ToInt64(groupID)).Name;
                userGroups.Add(name);
            }
            // The JSON array text is valid JavaScript and goes into the script as an array
            // literal, so groups 3 and 7 named G1 and G2 become ["G1","G2"]. A value of false then
            // prefixes the whole test with !.
            string serializedUserGroups = JsonConvert.SerializeObject(userGroups);

            // Grab user equality condition (to produce '!' if necessary)
            string equalityReverser = (bool)properties["value"] ? string.Empty : "!";

            // Grab operations
            var thenOperations = branches["then"] as IDictionary<string, object>;
            var elseOperations = branches["else"] as IDictionary<string, object>;
            // Only the first element of each operationIds enumerable is used, and it is iterated
            // as that branch's list of operation IDs.
            var thenOperationsIDs = EnumerableUtils.AsEnumerable<object>(thenOperations["operationIds"]).FirstOrDefault();
            var elseOperationsIDs = EnumerableUtils.AsEnumerable<object>(elseOperations["operationIds"]).FirstOrDefault();

            StringBuilder thenOperationsJavaScript = new StringBuilder();
            foreach (var s in (dynamic)thenOperationsIDs)
                thenOperationsJavaScript.Append(resolver.GenerateJavaScriptForOperation(ruleID, (string)s));

            StringBuilder elseOperationsJavaScript = new StringBuilder();
            foreach (var s in (dynamic)elseOperationsIDs)
                elseOperationsJavaScript.Append(resolver.GenerateJavaScriptForOperation(ruleID, (string)s));

            // Build javascript
            return $"if ({equalityReverser}Screen.CurrentUser.UserGroups.some(userGroup => {serializedUserGroups}.includes(userGroup))) {{ {thenOperationsJavaScript} }} else {{ {elseOperationsJavaScript} }}";
        }
    }
}

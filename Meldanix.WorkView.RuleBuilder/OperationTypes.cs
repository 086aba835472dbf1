using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.RuleBuilder
{
    /// <summary>
    /// The rule builder's operation type definitions, by type name. Each definition is JSON whose
    /// "workviewMappings" object names the operation properties that hold WorkView item IDs, each
    /// with the "objectType" of the item it holds. These are the operation types the interface
    /// service's RuleBuilderResolver scripts; their "target" is a component ID (or a list of
    /// them), and constrain-filter's "constraint" is a constraint set ID. User group IDs are no
    /// WorkView items, so is-user-in-user-group maps nothing.
    /// </summary>
    public static class OperationTypes
    {
        private const string TARGET_IS_COMPONENT = "{\"workviewMappings\":{\"target\":{\"objectType\":105}}}";

        private static readonly IReadOnlyDictionary<string, string> OPERATION_TYPE_2_DEFINITION = new Dictionary<string, string>()
        {
            { "compare-field-value", TARGET_IS_COMPONENT },
            { "is-user-in-user-group", "{\"workviewMappings\":{}}" },
            { "set-action-button-state", TARGET_IS_COMPONENT },
            { "set-field-visibility", TARGET_IS_COMPONENT },
            { "set-filter-visibility", TARGET_IS_COMPONENT },
            { "set-folder-visibility", TARGET_IS_COMPONENT },
            { "set-readonly", TARGET_IS_COMPONENT },
            { "set-required", TARGET_IS_COMPONENT },
            { "constrain-filter", "{\"workviewMappings\":{\"target\":{\"objectType\":105},\"constraint\":{\"objectType\":96}}}" }
        };

        /// <summary>
        /// Gets the JSON definition of the operation type of the given name.
        /// </summary>
        /// <param name="name">The operation type name, e.g. "set-required".</param>
        public static string GetOperationTypeByName(string name)
        {
            if (name != null && OPERATION_TYPE_2_DEFINITION.TryGetValue(name, out string definition))
            {
                return definition;
            }
            throw new ArgumentException(string.Format("Unknown rule builder operation type '{0}'.", name), nameof(name));
        }
    }
}

using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Models
{
    /// <summary>
    /// Data structure for holding metadata about a source value and where it can be found.
    /// </summary>
    public class SourceValueMetadata
    {
        public EnvironmentValueType DefinitionId { get; }
        public string DefinitionDescription { get; }
        public MigrationItemType ConfigType { get; }
        /// <summary>
        /// Zero for global values, which have no owning row.
        /// </summary>
        public long ConfigId { get; }
        public string ConfigName { get; }
        public ValueWrapper SourceValue { get; }
        public Restrictions ValueRestrictions { get; }

        private SourceValueMetadata(EnvironmentValueType definitionType, string definitionDescription, MigrationItemType configType, long configId, string configName, ValueWrapper sourceValue, Restrictions restrictions)
        {
            DefinitionId = definitionType;
            DefinitionDescription = definitionDescription;
            ConfigType = configType;
            ConfigId = configId;
            ConfigName = configName;
            SourceValue = sourceValue;
            ValueRestrictions = restrictions;
        }

        /// <summary>
        /// Used for values that specifically correspond to a single data object of a configurationType with a known id, like a Dashboard#23.
        /// </summary>
        public static SourceValueMetadata CreateForConfigType(EnvironmentValueType typeId, string definitionName, MigrationItemType configType, long configId, string configName, ValueWrapper sourceValue, Restrictions valueRestrictions)
        {
            return new SourceValueMetadata(typeId, definitionName, configType, configId, configName, sourceValue, valueRestrictions);
        }

        /// <summary>
        /// Used for global values that don't correspond to any given object type or id number.
        /// </summary>
        public static SourceValueMetadata CreateForGlobalItem(EnvironmentValueType typeId, string definitionName, ValueWrapper sourceValue, Restrictions valueRestrictions)
        {
            // Global entries use Unknown, id 0 and an empty name, since no configuration object
            // owns them.
            return new SourceValueMetadata(typeId, definitionName, Meldanix.Common.Core.ChangeControl.MigrationItemType.Unknown, 0, string.Empty, sourceValue, valueRestrictions);
        }
    }

    /// <summary>
    /// Wraps a source value so that a non-set value can be differentiated from an empty string.
    /// </summary>
    public class ValueWrapper
    {
        /// <summary>
        /// Each access creates a new instance, so compare IsConfiguredForValue rather than
        /// references.
        /// </summary>
        public static ValueWrapper NoValue
        {
            get { return new ValueWrapper(); }
        }

        public string Value { get; }
        public bool IsConfiguredForValue { get; }

        public ValueWrapper(string valueToSet)
        {
            // A null source becomes an empty string but still counts as configured; only NoValue
            // means not set.
            Value = valueToSet ?? string.Empty;
            IsConfiguredForValue = true;
        }

        private ValueWrapper()
        {
            IsConfiguredForValue = false;
        }
    }
}

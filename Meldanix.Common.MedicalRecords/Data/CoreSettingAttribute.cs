using System;

namespace Meldanix.Common.MedicalRecords.Data
{
    /// <summary>Marks a property of a setting object as a stored core setting.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CoreSettingAttribute : Attribute
    {
        public CoreSettingAttribute(Behavior behavior, CacheBehavior cacheBehavior, string defaultValue, string settingName)
        {
            Behavior = behavior;
            CacheBehavior = cacheBehavior;
            DefaultValue = defaultValue;
            SettingName = settingName;
        }

        public Behavior Behavior { get; private set; }

        public CacheBehavior CacheBehavior { get; private set; }

        public string DefaultValue { get; private set; }

        /// <summary>The stored name of the setting; null when it is the property's own name.</summary>
        public string SettingName { get; private set; }
    }
}

using System;
using System.Reflection;
using Meldanix.Common;
using Meldanix.OnBaseApps.Operations;

namespace Meldanix.OnBaseApps.Attributes
{
    #region ControlConfiguration

    /// <summary>
    /// The component selector attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ControlSelectorAttribute : Attribute
    {
        /// <summary>
        /// The control's selector
        /// </summary>
        public string Selector { get; private set; }

        /// <summary>
        /// Creates a ControlSelectorAttribute instance. 
        /// </summary>
        /// <param name="selector">The control selector</param>
        public ControlSelectorAttribute(string selector)
        {
            Guard.StringIsNotNullOrEmpty(selector, "selector");
            Selector = selector;
        }

        /// <summary>
        /// Helper to get the ConfiguartionElementname attribute for a class.
        /// </summary>
        /// <param name="controlConfigData">Control cofig data class.</param>
        /// <returns>ConfigurationElement name</returns>
        /// <exception cref="ArgumentException">Thrown if the class is not attributed appropriately.</exception>
        public static string GetControlSelector(IControlConfigurationData controlConfigData)
        {
            // Inherited attributes are not searched, so each configuration class needs its own
            // ControlSelector.
            var attribute = controlConfigData.GetType().GetCustomAttribute(typeof(ControlSelectorAttribute), false) as ControlSelectorAttribute;
            // A missing selector throws instead of returning null, so callers never get an
            // unusable selector.
            if (attribute == null || StringUtils.IsNullOrEmpty(attribute.Selector))
            {
                throw new ArgumentException(controlConfigData.GetType().Name + " does not apply the ControlSelectorAttribute. Please add the custom attribute to the class.");
            }
            return attribute.Selector;
        }
    }
    #endregion
}

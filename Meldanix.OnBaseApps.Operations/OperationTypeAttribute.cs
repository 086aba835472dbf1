using System;
using System.Reflection;
using Meldanix.Common;

namespace Meldanix.OnBaseApps.Operations
{
    /// <summary>
    /// The OBA operation code annotation attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class OperationTypeAttribute : Attribute
    {

        /// <summary>
        /// String value to define the operation type. This is what should be used in the operation configuration's type property.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Creates an OperationTypeAttribute instance. 
        /// </summary>
        /// <param name="operationType">Value to be used in the operation configuration's type property.</param>
        public OperationTypeAttribute(string operationType)
        {
            // Rejecting an empty type here means a class carrying the attribute always yields a
            // usable operation type string.
            Guard.StringIsNotNullOrEmpty(operationType, "operationType");
            Type = operationType;
        }

        /// <summary>
        /// Helper to get the Obatype attribute for a class.
        /// </summary>
        /// <param name="operationConfigData">Operation configuration data class object.</param>
        /// <returns>Type defined in the OperationTypeAttribute attribute.</returns>
        /// <exception cref="ArgumentException">Thrown if the class does not have the attribute defined.</exception>
        public static string GetOperationType(IOperationConfigurationData operationConfigData)
        {
            // Inherited attributes are ignored, so a subclass must declare its own OperationType
            // even when its base has one.
            var attribute = operationConfigData.GetType().GetCustomAttribute(typeof(OperationTypeAttribute), false) as OperationTypeAttribute;
            // The empty check repeats the constructor guard so the lookup never returns an empty
            // type.
            if (attribute == null || StringUtils.IsNullOrEmpty(attribute.Type))
            {
                throw new ArgumentException(operationConfigData.GetType().Name + " does not apply the OperationTypeAttribute. Please add the custom attribute to the class.");
            }
            return attribute.Type;
        }
    }
}

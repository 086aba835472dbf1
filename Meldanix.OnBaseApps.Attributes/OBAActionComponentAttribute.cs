using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Common;

namespace Meldanix.OnBaseApps.Attributes
{
    /// <summary>
    /// OBA Action Component base class
    /// </summary>
    public class OBAActionComponentAttribute : Attribute
    {
        private readonly Guid _componentType;
        private string _nameStringConstant;
        private string _descriptionStringConstant;

        #region Properties
        /// <summary>
        /// Gets the OBA component type - this should reference the constants in ComponentTypes and
        /// should match the componentType value that is defined within the Config Editor
        /// </summary>
        public Guid ComponentType => _componentType;
        /// <summary>
        /// Gets the OBA component name - this should reference the constants in the TextMap class
        /// </summary>
        public string Name => _nameStringConstant;
        /// <summary>
        /// Gets the OBA component description - this should reference the constants in the TextMap class
        /// </summary>
        public string Description => _descriptionStringConstant;
        #endregion
        
        /// <summary>
        /// OBA Action Component Attribute constructor
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <param name="nameStringConstant">Name textmap constant of the action</param>
        /// <param name="descStringConstant">Description textmap constant of the action</param>
        /// <exception cref="ArgumentNullException">Thrown if the textmap constants or component type are null</exception>
        public OBAActionComponentAttribute(string componentType, string nameStringConstant, string descStringConstant)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // A string that is not a GUID is reported as ArgumentNullException, not as a format
            // error, so callers catching by type should expect that.
            if (!Guid.TryParse(componentType, out _componentType))
                throw new ArgumentNullException(nameof(componentType));

            // The name and description are only checked for null, so empty strings are accepted.
            Guard.VerifyArgumentNotNull(nameStringConstant, nameof(nameStringConstant));
            _nameStringConstant = nameStringConstant;
            Guard.VerifyArgumentNotNull(descStringConstant, nameof(descStringConstant));
            _descriptionStringConstant = descStringConstant;
        }

        /// <summary>
        /// Inspects the loaded Meldanix assembly namespace for types that have OBAActionComponentAttribute defined.
        /// </summary>
        /// <returns>List of ValueTuples that represent the Type and OBAActionComponentAttribute instance</returns>
        public static List<(Type, OBAActionComponentAttribute)> GetAttributesWithTypes()
        {
            // The result pairs each attributed type with its attribute so callers can create or
            // inspect the type itself.
            List<(Type, OBAActionComponentAttribute)> attributes = new List<(Type, OBAActionComponentAttribute)>();

            //load the Meldanix Config dll that contains the Attribute types so that the types can be inspected later.
            if (!AssemblyUtils.TryGetFullPathToAssembly("Meldanix.Configuration.dll", out string assemblyPath))
            {
                // Failing to find the assembly stops the scan entirely instead of returning an
                // empty list.
                throw new DllNotFoundException(assemblyPath);
            }

            //get all types in the assembly
            Type[] types = System.Reflection.Assembly.Load(AssemblyName.GetAssemblyName(assemblyPath)).GetTypes();
            // GetTypes throws if any type in the assembly fails to load, so one bad type fails the
            // whole scan.
            foreach (Type type in types)
            {
                // The check includes inherited attributes, unlike the lookup in the control
                // selector helper.
                if (type.GetCustomAttributes(typeof(OBAActionComponentAttribute), true).Length > 0)
                {
                    //cast the attribute to the appropriate type and push the type and attribute values to the list
                    OBAActionComponentAttribute attr = (OBAActionComponentAttribute)Attribute.GetCustomAttribute(type, typeof(OBAActionComponentAttribute));
                    attributes.Add((type, attr));
                }
            }

            return attributes;
        }
    }
}

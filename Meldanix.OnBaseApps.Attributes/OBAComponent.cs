using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.OnBaseApps.Attributes
{
    /// <summary>
    /// Base component object for declaring other OBA component attributes
    /// Holds the component type guid for OBA components
    /// </summary>
    public class OBAComponentAttributeBase : Attribute
    {
        /// <summary>
        /// OBAComponent based on OBA component type.
        /// Typically will use: ComponentTypes.{componentType}
        /// </summary>
        private readonly Guid _componentType;

        /// <summary>
        /// The component ID that represents the OBA component type.
        /// </summary>
        public Guid ComponentType => _componentType;

        /// <summary>
        /// OBA Component 
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <exception cref="ArgumentNullException">Thrown if the textmap constants or component type are null</exception>
        public OBAComponentAttributeBase(string componentType)
        {
            // A null type fails on the guard; any other unparsable string is reported as
            // ArgumentNullException too.
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            if (!Guid.TryParse(componentType, out _componentType))
                throw new ArgumentNullException(nameof(componentType));
        }

        #region Internal Helpers

        /// <summary>
        /// Inspects the loaded Meldanix assembly namespace for types that have OBA component attributes defined.
        /// </summary>
        /// <typeparam name="T">Attribute type to get all components based on</typeparam>
        /// <returns>List of all attributes of the type</returns>
        internal static List<T> GetAttributesFromTypes<T>() where T : Attribute
        {
            // Shared scan used by each attribute subclass's public GetAttributesFromTypes.
            List<T> attributes = new List<T>();

            //load the Meldanix Config dll that contains the Attribute types so that the types can be inspected later.
            if (!AssemblyUtils.TryGetFullPathToAssembly("Meldanix.Configuration.dll", out string assemblyPath))
            {
                // If the configuration assembly cannot be found, callers get an exception and no
                // partial list.
                throw new DllNotFoundException(assemblyPath);
            }

            //get all types in the assembly
            Type[] types = System.Reflection.Assembly.Load(AssemblyName.GetAssemblyName(assemblyPath)).GetTypes();
            foreach (Type type in types)
            {
                // GetCustomAttributes with inherit true matches subclasses of T, so scanning for a
                // base attribute type also returns derived attributes.
                if (type.GetCustomAttributes(typeof(T), true).Length > 0)
                {
                    //cast the attribute to the appropriate type and push the type and attribute values to the list
                    T attr = (T)Attribute.GetCustomAttribute(type, typeof(T));
                    // Only the attribute is kept, not the type; use the action attribute's scan
                    // when the type is needed.
                    attributes.Add(attr);
                }
            }

            return attributes;
        }
        #endregion
    }

    /// <summary>
    /// OBA Component base class
    /// </summary>
    public class OBAComponentPropertyAttributeBase : OBAComponentAttributeBase
    {
        /// <summary>
        /// The OBAComponent type value referenced by its corresponding component property type value in Settings Gallery
        /// </summary>
        private readonly long _componentPropertyValue;

        /// <summary>
        /// The OBA component type value - this matches the value of the flid defined for the componentType
        /// ex. OBAScreenProperties obaScreenFlids   { DisplayName = 1, Route = 3 } --> 1 would match DisplayName for the OBAScreen type
        /// </summary>
        public long ComponentProperty => _componentPropertyValue;

        /// <summary>
        /// OBA Component Type 
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <param name="componentPropertyValue">Value that represents the ComponentType in Settings Gallery (ex. see ComponentTypes MDI custom query and compare to OBAMDSourceCustomQueryProperties)</param>
        /// <exception cref="ArgumentNullException">Thrown if the textmap constants or component type are null</exception>
        public OBAComponentPropertyAttributeBase(string componentType, long componentPropertyValue) : base(componentType)
        {
            // Zero is rejected because property values start at 1 in the property enums, such as
            // DisplayName = 1.
            Guard.VerifyArgumentNotZero(componentPropertyValue, nameof(componentPropertyValue));
            _componentPropertyValue = componentPropertyValue;
        }
    }

    /// <summary>
    /// OBA Image Backed Component base class
    /// </summary>
    public class OBAImageBackedComponentAttribute : OBAComponentPropertyAttributeBase
    {
        /// <summary>
        /// The document type is the underlying doc type the data is a reading from
        /// Currently, no types currently use documents type 0
        /// The OnBase Document Type Constant for an Image is 7
        /// </summary>
        private readonly long _docType = 7;

        /// <summary>
        /// The document type of the backing image. This will always be 7 for images.
        /// </summary>
        public long DocumentType => _docType;

        /// <summary>
        /// OBA Image Backed Component Attribute constructor
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <param name="componentPropertyValue">Value that represents the ComponentType in Settings Gallery (ex. see ComponentTypes MDI custom query and compare to OBAMDSourceCustomQueryProperties)</param>
        public OBAImageBackedComponentAttribute(string componentType, long componentPropertyValue)
            : base(componentType, componentPropertyValue) { }

        /// <summary>
        /// Inspects the loaded Meldanix assembly namespace for types that have OBAImageBackedComponentAttribute defined.
        /// </summary>
        /// <returns>List of OBAImageBackedComponentAttribute</returns>
        public static List<OBAImageBackedComponentAttribute> GetAttributesFromTypes()
        {
            // Narrows the shared scan to image-backed components; subclasses of this attribute
            // would be included too.
            return GetAttributesFromTypes<OBAImageBackedComponentAttribute>();
        }
    }

    /// <summary>
    /// OBA Source Component base class
    /// </summary>
    public class OBASourceComponentAttribute : OBAComponentPropertyAttributeBase
    {
        /// <summary>
        /// Gets the table name - this should reference the Enums Table Name
        /// </summary>
        private readonly string _tableName;

        /// <summary>
        /// Gets the column name - this should reference the EnumsUnity Column Name
        /// </summary>
        private readonly string _columnName;

        /// <summary>
        /// Gets the table name - this should reference the Enums Table Name
        /// </summary>
        public string TableName => _tableName;

        /// <summary>
        /// Gets the column name - this should reference the EnumsUnity Column Name
        /// </summary>
        public string ColumnName => _columnName;

        /// <summary>
        /// OBA Source Component Attribute constructor
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <param name="componentPropertyValue">Value that represents the ComponentType in Settings Gallery (ex. see ComponentTypes MDI custom query and compare to OBAMDSourceCustomQueryProperties)</param>
        /// <param name="table">Table type of the enum being used (e.g. RemoteObjectType). This is the value being stored when building a data configuration</param>
        /// <param name="columnName">Column name or unity form enum name being used for building the configuration. The enum column on the OBAComponent table will have this property set when the component is created through configuration. For more information, see AllComponentCreationOperation.BuildUnityFormConfigurationString</param>
        /// <exception cref="ArgumentNullException">Thrown if the textmap constants or component type are null</exception>
        public OBASourceComponentAttribute(string componentType, long componentPropertyValue, Type table, string columnName)
            : base(componentType, componentPropertyValue)
        {
            // Only the table type name is kept, so two enum types with the same name in different
            // namespaces cannot be told apart.
            Guard.VerifyArgumentNotNull(table, nameof(table));
            // Null is rejected but an empty column name is allowed.
            Guard.VerifyArgumentNotNull(columnName, nameof(columnName));
            _tableName = table.Name;
            _columnName = columnName;
        }

        /// <summary>
        /// Inspects the loaded Meldanix assembly namespace for types that have OBASourceComponentAttribute defined.
        /// </summary>
        /// <returns>List of OBASourceComponentAttribute</returns>
        public static List<OBASourceComponentAttribute> GetAttributesFromTypes()
        {
            // Returns source component attributes only, without the types they decorate.
            return GetAttributesFromTypes<OBASourceComponentAttribute>();
        }
    }

    /// <summary>
    /// OBA Tile Component base class
    /// </summary>
    public class OBATileAttribute : Attribute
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
        /// OBA Tile Component Attribute constructor
        /// </summary>
        /// <param name="componentType">Component type GUID string - should be one of the constants in ComponentTypes</param>
        /// <param name="nameStringConstant">Name textmap constant of the tile</param>
        /// <param name="descStringConstant">Description textmap constant of the tile</param>
        /// <exception cref="ArgumentNullException">Thrown if the textmap constants or component type are null</exception>
        public OBATileAttribute(string componentType, string nameStringConstant, string descStringConstant)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // As with the other attributes, a non-GUID string produces ArgumentNullException.
            if (!Guid.TryParse(componentType, out _componentType))
                throw new ArgumentNullException(nameof(componentType));

            Guard.VerifyArgumentNotNull(nameStringConstant, nameof(nameStringConstant));
            _nameStringConstant = nameStringConstant;
            Guard.VerifyArgumentNotNull(descStringConstant, nameof(descStringConstant));
            _descriptionStringConstant = descStringConstant;
        }

        /// <summary>
        /// Inspects the loaded Meldanix assembly namespace for types that have OBATileAttribute defined.
        /// </summary>
        /// <returns>List of OBATileAttribute</returns>
        public static List<OBATileAttribute> GetAttributesFromTypes()
        {
            // This repeats the shared scan instead of using GetAttributesFromTypes<T> because
            // OBATileAttribute does not derive from OBAComponentAttributeBase.
            List<OBATileAttribute> attributes = new List<OBATileAttribute>();

            //load the Meldanix Config dll that contains the Attribute types so that the types can be inspected later.
            if (!AssemblyUtils.TryGetFullPathToAssembly("Meldanix.Configuration.dll", out string assemblyPath))
            {
                throw new DllNotFoundException(assemblyPath);
            }

            //get all types in the assembly
            Type[] types = System.Reflection.Assembly.Load(AssemblyName.GetAssemblyName(assemblyPath)).GetTypes();
            foreach (Type type in types)
            {
                // Inherited tile attributes count, so a subclass of a tile type is listed as well.
                if (type.GetCustomAttributes(typeof(OBATileAttribute), true).Length > 0)
                {
                    //cast the attribute to the appropriate type and push the type and attribute values to the list
                    OBATileAttribute attr = (OBATileAttribute)Attribute.GetCustomAttribute(type, typeof(OBATileAttribute));
                    attributes.Add(attr);
                }
            }

            return attributes;
        }
    }
}

/*
 * Holds the descriptive settings of one named schema and converts them to and from two forms: a
 * pipe-separated resource line (FromResource and ToResource) and an Element property bag
 * (ToElement and UpdateFromElement). The two forms carry the same twelve settings in the same
 * order, but their defaults differ for absent values, and only the Element form also carries
 * IsLoaded and a derived UIDisplayName. The Types list belongs to the object itself and is written
 * or read by neither form, so a round trip through either form keeps whatever types were already
 * added.
 */
namespace Meldanix.Entity {
    using System;
    using Meldanix.Types;
    using Meldanix.Common;
    using Meldanix.Data;

    public class Schema {
        
        /// <summary>
        /// Created with the object and never replaced, so callers may hold the reference that Types
        /// returns; neither serialization form reads or writes it.
        /// </summary>
        private EntityTypeList _types = new EntityTypeList();


        /// <summary>
        /// Only Name and ProductType are set here, so every other string property stays null and
        /// the numbers stay 0 until set.
        /// </summary>
        public Schema(string name)
        {
            Name = name;
            ProductType = ProductType.pt_Undefined;
        }
        
        /// <summary>
        /// The _types initializer runs before this body, so Types is ready; any property missing
        /// from the element comes back as "" or 0 through UpdateFromElement.
        /// </summary>
        internal Schema(Element source)
        {
            UpdateFromElement(source);
        }
        
        public string Name
        {
            get;
            internal set;
        }
        
        public string DBSectionName
        {
            get;
            internal set;
        }
        
        public string ServerAssemblyName
        {
            get;
            internal set;
        }
        
        public string ClientAssemblyName
        {
            get;
            internal set;
        }
        
        public string DefinitionsResourceName
        {
            get;
            internal set;
        }
        
        public string ChangeLogName
        {
            get;
            internal set;
        }
        
        public string EventLogName
        {
            get;
            internal set;
        }
        
        public ProductType ProductType
        {
            get;
            internal set;
        }
        
        public string AlternateDataSource
        {
            get;
            internal set;
        }
        
        public string DisplayName
        {
            get;
            internal set;
        }
        
        public Int64 ModuleVisibility
        {
            get;
            internal set;
        }

        public EntityTypeList Types
        {
            get { return _types; }
        }

        public bool IsLoaded
        {
            get;
            internal set;
        }

        /// <summary>
        /// Absent values default differently by source: FromResource gives 1 when field 11 is
        /// missing, while UpdateFromElement gives 0 for a missing "Version".
        /// </summary>
        public long Version
        {
            get;
            internal set;
        }

        public static Schema FromResource(TypeRepository repo, string resource)
        {
            // Fields 0 to 9 default to empty strings when missing. ProductType and
            // ModuleVisibility default to 0, and Version defaults to 1.
            Schema schema = new Schema("");
            // The parsed fields are read by position, so index n here must match the nth
            // placeholder in ToResource.
            ResourceEntry schemaData = new ResourceEntry(resource);
            // ParseResourceString drops the first character, but ToResource writes no tag, so a
            // line written by ToResource loses the first character of Name when read back.
            schema.Name = schemaData.GetStringAt(0);
            schema.DBSectionName = schemaData.GetStringAt(1);
            schema.ProductType = (ProductType)schemaData.GetOptionalLong(2, 0);
            schema.ServerAssemblyName = schemaData.GetStringAt(3);
            schema.ClientAssemblyName = schemaData.GetStringAt(4);
            schema.DefinitionsResourceName = schemaData.GetStringAt(5);
            schema.EventLogName = schemaData.GetStringAt(6);
            schema.ChangeLogName = schemaData.GetStringAt(7);
            schema.AlternateDataSource = schemaData.GetStringAt(8);
            schema.DisplayName = schemaData.GetStringAt(9);
            schema.ModuleVisibility = schemaData.GetOptionalLong(10, 0);
            schema.Version = schemaData.GetOptionalLong(11, 1);
            return schema;
        }

        public string ToResource()
        {
            // The order must stay Name, DBSectionName, ProductType, ServerAssemblyName,
            // ClientAssemblyName, DefinitionsResourceName, EventLogName, ChangeLogName,
            // AlternateDataSource, DisplayName, ModuleVisibility, Version, matching indices 0 to
            // 11 in FromResource. String.Format writes null properties as empty text, and
            // ProductType is written as its Int64 value.
            return String.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", Name,
                                                                            DBSectionName,
                                                                            (Int64)ProductType,
                                                                            ServerAssemblyName,
                                                                            ClientAssemblyName,
                                                                            DefinitionsResourceName,
                                                                            EventLogName,
                                                                            ChangeLogName,
                                                                            AlternateDataSource,
                                                                            DisplayName,
                                                                            ModuleVisibility,
                                                                            Version);
        }

        public Element ToElement()
        {
            // Property names here are the keys UpdateFromElement looks up, so renaming one on
            // either side loses that value on a round trip.
            Element schema = new Element("Schema");
            schema["Name"] = Name;
            schema["DBSectionName"] = DBSectionName;
            // Stored as Int64, the same type UpdateFromElement gets back from GetNumericProperty
            // before casting to ProductType.
            schema["ProductType"] = (Int64)ProductType;
            schema["ServerAssemblyName"] = ServerAssemblyName;
            schema["ClientAssemblyName"] = ClientAssemblyName;
            schema["DefinitionsResourceName"] = DefinitionsResourceName;
            schema["EventLogName"] = EventLogName;
            schema["ChangeLogName"] = ChangeLogName;
            schema["AlternateDataSource"] = AlternateDataSource;
            schema["DisplayName"] = DisplayName;
			// UIDisplayName falls back to Name when DisplayName is null or empty. It is written
			// only, and UpdateFromElement does not read it.
			schema["UIDisplayName"] = (String.IsNullOrEmpty(DisplayName) ? Name : DisplayName);
            schema["IsLoaded"] = IsLoaded;
            schema["ModuleVisibility"] = ModuleVisibility;
            schema["Version"] = Version;
            return schema;
        }

        /// <summary>
        /// Every listed property is overwritten: a key missing from the element clears the property
        /// to "" or 0 rather than keeping its old value.
        /// </summary>
        public void UpdateFromElement(Element schema)
        {
            // IsLoaded is written by ToElement but not restored here.
            Name = Utility.GetStringProperty(schema, "Name");
            DBSectionName = Utility.GetStringProperty(schema, "DBSectionName");
            ProductType = (ProductType)Utility.GetNumericProperty(schema, "ProductType");
            ServerAssemblyName = Utility.GetStringProperty(schema, "ServerAssemblyName");
            ClientAssemblyName = Utility.GetStringProperty(schema, "ClientAssemblyName");
            DefinitionsResourceName = Utility.GetStringProperty(schema, "DefinitionsResourceName");
            EventLogName = Utility.GetStringProperty(schema, "EventLogName");
            ChangeLogName = Utility.GetStringProperty(schema, "ChangeLogName");
            AlternateDataSource = Utility.GetStringProperty(schema, "AlternateDataSource");
            DisplayName = Utility.GetStringProperty(schema, "DisplayName");
            ModuleVisibility = Utility.GetNumericProperty(schema, "ModuleVisibility");
            Version = Utility.GetNumericProperty(schema, "Version");
        }

        public static bool ShouldLoad(Schema schema)
        {
            // This always returns false, whatever schema is passed.
            return false;
        }
    }
}

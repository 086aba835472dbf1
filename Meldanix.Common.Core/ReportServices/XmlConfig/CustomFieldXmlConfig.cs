using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices.XmlConfig {
    /// <summary>
    /// The custom fields of a query engine's configuration XML: a root element with an obversion
    /// attribute and one Field element a field, in the attributes DocumentQueryHelper's
    /// ToFieldConfigurationElement writes (id, name, source, datatype, currencyid, canbeparameter,
    /// prefix) and the field's parameter settings (parametertype, defaultvalue, required,
    /// allowmultiples). Fields keep their document order, which is the user's column order.
    /// </summary>
    public class CustomFieldXmlConfig : IEnumerable<CustomFieldInfo> {
        private const string RootName = "CustomFields";
        private const string FieldName = "Field";
        private const string VersionAttribute = "obversion";

        /// <summary>The first version whose fields carry their default values.</summary>
        private const string ConvertedVersion = "14.1";

        private readonly List<CustomFieldInfo> _fields = new List<CustomFieldInfo>();

        public CustomFieldXmlConfig() {
        }

        public CustomFieldXmlConfig(XmlDocument xmlDocument) {
            XmlElement root = xmlDocument?.DocumentElement;
            if (root == null) {
                return;
            }
            Version = root.HasAttribute(VersionAttribute) ? root.GetAttribute(VersionAttribute) : null;
            foreach (XmlElement element in root.SelectNodes(FieldName).OfType<XmlElement>()) {
                _fields.Add(new CustomFieldInfo {
                    ID = element.GetAttribute("id"),
                    Name = element.GetAttribute("name"),
                    Prefix = element.GetAttribute("prefix"),
                    Source = (FieldSource)ReadLong(element, "source"),
                    DataType = (InputDataType)ReadLong(element, "datatype"),
                    CurrencyFormatID = ReadLong(element, "currencyid"),
                    CanBeParameter = !element.HasAttribute("canbeparameter") || ReadBool(element, "canbeparameter"),
                    ParameterType = (ParameterType)ReadLong(element, "parametertype"),
                    DefaultValue = element.HasAttribute("defaultvalue") ? element.GetAttribute("defaultvalue") : null,
                    IsParameterRequired = ReadBool(element, "required"),
                    AllowMultiples = ReadBool(element, "allowmultiples")
                });
            }
        }

        /// <summary>The configuration's format version (the root's obversion); null when it has none.</summary>
        public string Version { get; set; }

        /// <summary>
        /// True when the configuration is in the 14.1 format or later, whose fields hold their
        /// default values.
        /// </summary>
        public bool Converted {
            get {
                System.Version version;
                return System.Version.TryParse(Version, out version) && version >= new System.Version(ConvertedVersion);
            }
        }

        /// <summary>The field with this ID and source, if the configuration has one.</summary>
        public bool TryGetField(string id, FieldSource source, out CustomFieldInfo field) {
            field = _fields.FirstOrDefault(f => f.Source == source && string.Equals(f.ID, id, StringComparison.Ordinal));
            return field != null;
        }

        /// <summary>Adds a field at the end and returns it.</summary>
        public CustomFieldInfo Add(string id, string name, FieldSource source, InputDataType dataType) {
            var field = new CustomFieldInfo {
                ID = id,
                Name = name,
                Source = source,
                DataType = dataType,
                CanBeParameter = true
            };
            _fields.Add(field);
            return field;
        }

        public bool Remove(CustomFieldInfo field) {
            return _fields.Remove(field);
        }

        /// <summary>The XML of the fields as they stand now.</summary>
        public string Xml {
            get { return GetXmlDocument().OuterXml; }
        }

        public XmlDocument GetXmlDocument() {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(RootName);
            if (Version != null) {
                root.SetAttribute(VersionAttribute, Version);
            }
            document.AppendChild(root);
            foreach (CustomFieldInfo field in _fields) {
                XmlElement element = document.CreateElement(FieldName);
                element.SetAttribute("id", field.ID ?? string.Empty);
                element.SetAttribute("name", field.Name ?? string.Empty);
                element.SetAttribute("source", ((long)field.Source).ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("datatype", ((long)field.DataType).ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("currencyid", field.CurrencyFormatID.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("canbeparameter", field.CanBeParameter ? "true" : "false");
                element.SetAttribute("prefix", field.Prefix ?? string.Empty);
                element.SetAttribute("parametertype", ((long)field.ParameterType).ToString(CultureInfo.InvariantCulture));
                if (field.DefaultValue != null) {
                    element.SetAttribute("defaultvalue", field.DefaultValue);
                }
                element.SetAttribute("required", field.IsParameterRequired ? "true" : "false");
                element.SetAttribute("allowmultiples", field.AllowMultiples ? "true" : "false");
                root.AppendChild(element);
            }
            return document;
        }

        public IEnumerator<CustomFieldInfo> GetEnumerator() {
            return _fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        private static long ReadLong(XmlElement element, string name) {
            long value;
            return long.TryParse(element.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
        }

        private static bool ReadBool(XmlElement element, string name) {
            string text = element.GetAttribute(name);
            bool value;
            if (bool.TryParse(text, out value)) {
                return value;
            }
            return text == "1";
        }
    }
}

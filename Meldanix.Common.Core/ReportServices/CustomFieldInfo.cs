using System;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// One field of a query engine's custom field configuration (a Field element of
    /// <see cref="XmlConfig.CustomFieldXmlConfig"/>): a keyword type, document attribute or other
    /// source, and whether and how it is asked for as a parameter.
    /// </summary>
    public class CustomFieldInfo {
        /// <summary>The field's ID: a keyword type number for keyword fields, a column ID otherwise.</summary>
        public string ID { get; set; }
        public string Name { get; set; }
        public string Prefix { get; set; }
        public FieldSource Source { get; set; }
        public InputDataType DataType { get; set; }
        public long CurrencyFormatID { get; set; }
        public bool CanBeParameter { get; set; }
        public ParameterType ParameterType { get; set; }
        public string DefaultValue { get; set; }
        public bool IsParameterRequired { get; set; }
        public bool AllowMultiples { get; set; }
    }
}

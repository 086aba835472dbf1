/*
 * Holds one HL7 segment field's mapping: whether its value is replaced by a property, a URL or a
 * literal value, and the value used. It raises change notification for bound views. The display
 * strings are computed from the mapping type and value, and are announced alongside them when
 * those change. The static loader reads saved XML parameters and matches each one to an existing
 * mapping by name. It then sets that mapping's type and value, resolving URL mappings through the
 * repository.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
	/// <summary>
	/// Specifies how to map a HL7 field
	/// </summary>
	public class SegmentFieldMapping : INotifyPropertyChanged
	{
		/// <summary>
		/// Name is fixed at construction. Type and value change only through their setters, so that
		/// notifications fire.
		/// </summary>
		private string _name;
		private HL7MsgSegmentFieldMappingType _mappingType;
		/// <summary>
		/// Typed as object because it holds a string for property and value mappings and a
		/// DocumentPopURL for URL mappings.
		/// </summary>
		private object _mappingValue;

		public SegmentFieldMapping(string name, HL7MsgSegmentFieldMappingType mappingType, string mappingValue)
		{
			_name = name;
			_mappingType = mappingType;
			_mappingValue = mappingValue;
		}

		public string Name { get { return _name; } }

		public HL7MsgSegmentFieldMappingType MappingType
		{
			get { return _mappingType; }
			set
			{
				if (_mappingType != value)
				{
					_mappingType = value;
					OnPropertyChanged("MappingType");
					// MappingTypeDisplayString is derived from the type, so bound views must be
					// told it changed too.
					OnPropertyChanged("MappingTypeDisplayString");
				}
			}
		}

		public string MappingTypeDisplayString
		{
			get
			{
				string result = string.Empty;

				switch (_mappingType)
				{
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithProperty:
						{
							result = Strings.GetString("STR_RC_PROPERTY");
							break;
						}
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithUrl:
						{
							result = Strings.GetString("STR_RC_URL");
							break;
						}
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithValue:
						{
							result = Strings.GetString("STR_RC_VALUE");
							break;
						}
					// Any type not listed above shows the None text, including one cast from an
					// unexpected number.
					default:
						{
							result = Strings.GetString("STR_RC_NONE");
							break;
						}
				}

				return result;
			}
		}

		public object MappingValue
		{
			get { return _mappingValue; }
			set
			{
				// The != operator on object compares references, so only assigning a different
				// instance counts as a change.
				if (_mappingValue != value)
				{
					_mappingValue = value;
					OnPropertyChanged("MappingValue");
					OnPropertyChanged("MappingValueDisplayString");
				}
			}
		}

		public string MappingValueDisplayString
		{
			get
			{
				string result = string.Empty;

				switch (MappingType)
				{
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithProperty:
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithValue:
						{
							// A value that is not a string displays as empty, such as a URL object
							// left from a previous type.
							var val = MappingValue as string;

							if (val != null)
							{
								result = val;
							}

							break;
						}
					case HL7MsgSegmentFieldMappingType.ReplaceValueWithUrl:
						{
							// URL mappings show the URL item's name. An unresolved URL leaves
							// MappingValue null and the display empty.
							var rep = MappingValue as DocumentPopURL;
							if (rep != null)
							{
								result = rep.Name;
							}

							break;
						}
				}

				return result;
			}
		}

        /// <summary>
        /// Initializes the list of mapped fields from the XML retrieved from the server.
        /// </summary>
        /// <param name="xmlFields">The XML retrieved from the server.</param>
        /// <param name="fieldMappings">The list of field mappings to add values to.</param>
		public static async Task InitializeMappedFieldsAsync(Repository repository, string xmlFields, IEnumerable<SegmentFieldMapping> fieldMappings)
		{
			// A null or empty XML string leaves every existing mapping untouched.
			if (string.IsNullOrEmpty(xmlFields))
			{
				return;
            }

            // A null resolver keeps XmlDocument from fetching external resources referenced by the
            // XML.
            var xmlDoc = new XmlDocument() { XmlResolver = null };
			xmlDoc.SecureLoadXml(xmlFields);
            var hl7Parameters = xmlDoc.SelectNodes("/HL7Parameters/HL7Parameter");

            for (int i = 0; i < hl7Parameters.Count; i++)
            {
                string name;
                XmlElement hl7Param = (XmlElement)hl7Parameters[i];

                if (hl7Param.Attributes != null)
                {
                    name = hl7Param.Attributes["name"] == null ? string.Empty : hl7Param.Attributes["name"].Value;

                    // Names match case-insensitively and the first match wins. Parameters with no
                    // matching mapping are ignored, and mappings with no parameter keep their
                    // current values.
                    SegmentFieldMapping foundMapping = (from item in fieldMappings
                                                        where
                                                            string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)
                                                        select item).FirstOrDefault();


                    if (foundMapping != null)
                    {
                        string type = hl7Param.Attributes["type"] == null ? string.Empty : hl7Param.Attributes["type"].Value;
                        long typeVal = 0;
                        // A missing or non-numeric type attribute leaves typeVal at 0, which is
                        // still cast and assigned.
                        long.TryParse(type, out typeVal);

                        foundMapping.MappingType = (HL7MsgSegmentFieldMappingType)typeVal;
                        // Clearing the value first matters for two cases: a type with no value
                        // rule, and a URL that cannot be resolved. Both end with a null value
                        // rather than the previous one.
                        foundMapping.MappingValue = null;

                        switch (foundMapping.MappingType)
                        {
                            case HL7MsgSegmentFieldMappingType.ReplaceValueWithProperty:
                            case HL7MsgSegmentFieldMappingType.ReplaceValueWithValue:
                                {
                                    foundMapping.MappingValue = hl7Param.Attributes["value"] == null ? string.Empty : hl7Param.Attributes["value"].Value;
                                    break;
                                }
                            case HL7MsgSegmentFieldMappingType.ReplaceValueWithUrl:
                                {
                                    string value = hl7Param.Attributes["value"] == null ? string.Empty : hl7Param.Attributes["value"].Value;
                                    long val = 0;
                                    long.TryParse(value, out val);

                                    // For example, value "42" looks up the DocumentPopURL with id
                                    // 42, and a non-numeric value looks up id 0. The lookup cannot
                                    // be cancelled, and each URL is awaited in turn.
                                    var url = await DocumentPopURL.FromIDAsync(repository, new ItemID(RepositoryItemType.DocumentPopURL, val), CancellationToken.None);

                                    if (url != null)
                                    {
                                        foundMapping.MappingValue = url;
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

      #region INotifyPropertyChanged implementation

		/// <summary>
		/// Event that is fired when a property has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}

/*
 * Maps the Display URL action's settings between stored action data, an XML settings document, and
 * the Studio configuration. The URL either comes from the XML's URL element or from a property
 * named in the settings, with GetUrlFromProperty choosing which. Parameters are kept as name,
 * mapping kind and value, and are converted to and from XML. XMLToParameterList and
 * ParameterListToXML share the Config/Settings/Parameters/Parameter layout, so XML written by one
 * can be read by the other. The same action type can also mark the action as a custom-interface
 * display.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.Tasks;

namespace Meldanix.Workflow.Tasks.Actions.DisplayURL
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// Nullable so that "not specified" can be told apart from false. ConvertToStudio writes
		/// the key only when a value is present.
		/// </summary>
		private bool? _displayCustomInterface;
		private List<DisplayURLParameter> _parameters;
		private string _url;
		private bool _getUrlFromProp;
		private string _urlPropertyName;

		private static class TaskConfigurationConstants
		{
			public const string DisplayCustomInterface = "DisplayCustomInterface";
			public const string PropertyBagType = "PropertyBagType";
			public const string URL = "URL";
			public const string Parameters = "Parameters";
			public const string GetUrlFromProperty = "GetUrlFromProperty";
			public const string UrlPropertyName = "UrlPropertyName";
		}

		/// <summary>
		/// Immutable parameter entry. The name and value are checked against null on construction,
		/// which lets ParameterListToXML write them without further checks.
		/// </summary>
		public class DisplayURLParameter
		{
			private readonly string _name;
			private readonly DisplayURLParameterMappingType _mappingType;
			private readonly string _value;

			public DisplayURLParameter(string name, DisplayURLParameterMappingType mappingType, string value)
			{
				Guard.VerifyArgumentNotNull(value, "value");
				Guard.VerifyArgumentNotNull(name, "name");

				_name = name;
				_mappingType = mappingType;
				_value = value;
			}

			public string Name => _name;
			public DisplayURLParameterMappingType MappingType => _mappingType;
			public string Value => _value;
		}

		public bool? DisplayCustomInterface
		{
			get => _displayCustomInterface;
			set => SetField(ref _displayCustomInterface, value);
		}

		public string URL
		{
			get => _url;
			set => SetField(ref _url, value);
		}

		public List<DisplayURLParameter> Parameters
		{
			get => _parameters;
			set => SetField(ref _parameters, value);
		}

		public bool GetUrlFromProperty
		{
			get => _getUrlFromProp;
			set => SetField(ref _getUrlFromProp, value);
		}

		public string UrlPropertyName
		{
			get => _urlPropertyName;
			set => SetField(ref _urlPropertyName, value);
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader);

			var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			// Derived from the stored action type, so after a read this is always true or false,
			// never null.
			DisplayCustomInterface = (internalReader.GetTaskType<ActionType>() == ActionType.Sys_DisplayCustomInterface);

			var getURLFromProperty = false;
			reader.TryGetValue(TaskConfigurationConstants.GetUrlFromProperty, out getURLFromProperty);
			GetUrlFromProperty = getURLFromProperty;

			string propertyName;
			// The property name is read only when the flag is set, matching WriteOverride, which
			// writes the name only in that case.
			if (GetUrlFromProperty && reader.TryGetValue(TaskConfigurationConstants.UrlPropertyName, out propertyName))
			{
				UrlPropertyName = propertyName;
			}

			// Reset first, so an empty XML, or a URL taken from a property, leaves the URL empty
			// rather than holding an older value.
			_url = string.Empty;
			string xmlConfig = reader.GetXml();

			if (!string.IsNullOrWhiteSpace(xmlConfig))
			{
				var xmlDoc = new XmlDocument {XmlResolver = null};
				xmlDoc.SecureLoadXml(xmlConfig);
                // GetUrlFromProperty must already be set here, because it decides whether the URL
                // element is consulted. A missing URL node gives a null URL.
                if (!GetUrlFromProperty)
                {
                    var urlNode = xmlDoc.SelectSingleNode("/Config/Settings/URL");
                    _url = urlNode?.InnerText;
                }

				// Parameters are replaced only when XML is present. With empty XML, the previous
				// list is kept.
				_parameters = XMLToParameterList(xmlDoc);
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer);

			var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

			// Only true changes the task type. False or null leaves the type as it is.
			if (DisplayCustomInterface ?? false)
			{
				internalWriter.SetTaskType(ActionType.Sys_DisplayCustomInterface);
			}

			writer.SetXml(ParameterListToXML(Parameters, URL));
			writer.Set(TaskConfigurationConstants.GetUrlFromProperty, GetUrlFromProperty);

			if (GetUrlFromProperty)
			{
				writer.Set(TaskConfigurationConstants.UrlPropertyName, UrlPropertyName ?? string.Empty);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);

			// Cleared first, so a configuration without the key ends with null.
			_displayCustomInterface = null;
			{
				if (configuration.TryGetValue(TaskConfigurationConstants.DisplayCustomInterface, out bool displayCustomInterface))
				{
					_displayCustomInterface = displayCustomInterface;
				}

				if (configuration.TryGetValue(TaskConfigurationConstants.GetUrlFromProperty, out bool getFromProperty))
				{
					GetUrlFromProperty = getFromProperty;
				}

				// Uses the local result, which is false when the key is absent. In that case the
				// property name is not read, even if GetUrlFromProperty kept an earlier true
				// value.
				if (getFromProperty && configuration.TryGetValue(TaskConfigurationConstants.UrlPropertyName, out string propName))
				{
					UrlPropertyName = propName;
				}

				_url = string.Empty;

				var xmlString = configuration.Xml;
				if (!string.IsNullOrWhiteSpace(xmlString))
				{
					var xmlDoc = new XmlDocument { XmlResolver = null };
					xmlDoc.SecureLoadXml(xmlString);
					// Reads the property value, which may come from before this call if the key
					// was absent, to decide whether the XML URL applies.
					if (!GetUrlFromProperty)
					{
						var urlNode = xmlDoc.SelectSingleNode("/Config/Settings/URL");
						_url = urlNode?.InnerText;
					}

					_parameters = XMLToParameterList(xmlDoc);
				}
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration);

			if (DisplayCustomInterface != null)
			{
				configuration.Set(TaskConfigurationConstants.DisplayCustomInterface, DisplayCustomInterface ?? false);
			}

			// full XMl
			configuration.Xml = ParameterListToXML(Parameters, URL);
			configuration.Set(TaskConfigurationConstants.GetUrlFromProperty, GetUrlFromProperty);

			if (GetUrlFromProperty)
			{
				configuration.Set(TaskConfigurationConstants.UrlPropertyName, UrlPropertyName ?? string.Empty);
			}
		}

		/// <summary>
		/// Parses each Parameter node into an entry. The mapping kind is chosen by the first child
		/// found, in the order Keyword, Property, Value. That child's text becomes the value. For
		/// example, a Parameter with name "id" and a Mapping/Property of "Code" yields ("id",
		/// Property, "Code"). A node with no mapping child gets kind Value and an empty value, and
		/// a missing name attribute gives an empty name.
		/// </summary>
		private static List<DisplayURLParameter> XMLToParameterList(XmlDocument xmlConfig)
		{
			Guard.VerifyArgumentNotNull(xmlConfig, "xmlConfig");
			var retparams = new List<DisplayURLParameter>();
			var xmlNodes = xmlConfig.SelectNodes("/Config/Settings/Parameters/Parameter");

			foreach (XmlNode xmlNode in xmlNodes)
			{
				string name = string.Empty;
				string val = string.Empty;
				var mappingType = DisplayURLParameterMappingType.Value;
				XmlNode subXmlNode = xmlNode.SelectSingleNode("@name");

				if (subXmlNode != null)
				{
					name = subXmlNode.InnerText;
				}

				subXmlNode = xmlNode.SelectSingleNode("Mapping/Keyword");

				if (subXmlNode != null)
				{
					mappingType = DisplayURLParameterMappingType.Keyword;
				}
				else
				{
					subXmlNode = xmlNode.SelectSingleNode("Mapping/Property");

					if (subXmlNode != null)
					{
						mappingType = DisplayURLParameterMappingType.Property;
					}
					else
					{
						subXmlNode = xmlNode.SelectSingleNode("Mapping/Value");

						if (subXmlNode != null)
						{
							mappingType = DisplayURLParameterMappingType.Value;
						}
					}
				}

				if (subXmlNode != null)
				{
					val = subXmlNode.InnerText;
				}

				retparams.Add(new DisplayURLParameter(name, mappingType, val));
			}

			return retparams;
		}

		/// <summary>
		/// Builds the XML shape that XMLToParameterList and ReadOverride read back. Null inputs are
		/// allowed: a null URL becomes an empty URL element, and a null list gives an empty
		/// Parameters element.
		/// </summary>
		private static string ParameterListToXML(List<DisplayURLParameter> paramList, string uRL)
	    {
			Guard.DoNotVerify(paramList);
			Guard.DoNotVerify(uRL);

			// The XML declaration is left out, so the result is just the Config element.
			var settings = new XmlWriterSettings {OmitXmlDeclaration = true};

			using (var stringWriter = new System.IO.StringWriter())
			{
				using (var xw = XmlWriter.Create(stringWriter, settings))
				{
					xw.WriteStartElement("Config");
					xw.WriteAttributeString("version", "1");
					xw.WriteAttributeString("type", "155");
					xw.WriteStartElement("Settings");
					xw.WriteElementString("URL", uRL ?? string.Empty);
					xw.WriteStartElement("Parameters");

					if (paramList != null)
					{
						foreach (var item in paramList)
						{
							xw.WriteStartElement("Parameter");
							xw.WriteAttributeString("name", item.Name);
							xw.WriteStartElement("Mapping");
							string mappingType = string.Empty;

							switch (item.MappingType)
							{
								case DisplayURLParameterMappingType.Keyword:

									mappingType = "Keyword";

									break;

								case DisplayURLParameterMappingType.Property:

									mappingType = "Property";

									break;

								case DisplayURLParameterMappingType.Value:

									mappingType = "Value";

									break;
							}

							// Writes the value under an element named after its mapping kind.
							// XMLToParameterList recovers the kind from that element name.
							xw.WriteElementString(mappingType, item.Value);
							xw.WriteEndElement();
							xw.WriteEndElement();
						}
					}

					// These close Parameters, Settings and Config, in that order.
					xw.WriteEndElement();
					xw.WriteEndElement();
					xw.WriteEndElement();
				}

				return stringWriter.ToString();
			}
		}
	}
}

/*
 * Reads and rewrites single settings inside a serialized step-settings XML document. Each
 * supported EnvironmentValueType maps to an XPath under BatchDocumentStepSettings, and the
 * elements on that path sit in the data-contract namespace bound to the prefix "a".
 * GetEnvironmentValue returns the matching element's text, or an empty string.
 * TrySetEnvironmentValue parses the XML, replaces the text of that element and hands back the
 * whole re-serialized document. TryClearEnvironmentValue is the same call with an empty value.
 * Every call parses the XML afresh, so the calls share only this fixed path table.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;

using System.Collections.Generic;
using System.Xml;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public static class BrainwareIntegrationStatusStepXmlHandler
	{
		private static readonly string DataContractNamespace = "http://schemas.datacontract.org/2004/07/Meldanix.Common";

		/// <summary>
		/// Only these three value types are supported; any other type gives an empty string from
		/// the getter and false from the setters, without the XML being parsed.
		/// </summary>
		private static readonly Dictionary<EnvironmentValueType, string> _xmlPathToEnvironmentValue = new Dictionary<EnvironmentValueType, string>()
		{
			[EnvironmentValueType.BatchDocumentConfigurationFilePath] = "/BatchDocumentStepSettings/Configurations/a:ConfigurationBase/a:FilePath",
			[EnvironmentValueType.BatchDocumentConfigurationPollingLocation] = "/BatchDocumentStepSettings/Configurations/a:ConfigurationBase/a:PollingLocation",
			[EnvironmentValueType.BatchDocumentConfigurationMovePath] = "/BatchDocumentStepSettings/Configurations/a:ConfigurationBase/a:MovePath",
		};

		public static string GetEnvironmentValue(string xml, EnvironmentValueType valueType)
		{
			string value = string.Empty;
			if (_xmlPathToEnvironmentValue.TryGetValue(valueType, out string xmlPath))
			{
				try
				{
					var doc = new XmlDocument();
					SecureXmlDocument.SecureLoadXml(doc, xml);
					XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
					ns.AddNamespace("a", DataContractNamespace);
					// SelectSingleNode returns the first match in document order, so when there
					// are several ConfigurationBase entries only the first one is read or written.
					var xmlNode = doc.SelectSingleNode(xmlPath, ns);
					if (xmlNode != null)
					{
						value = xmlNode.InnerText;
					}
				}
				catch (XmlException)
				{
					// do not mark as invalid, as the XML entry could be left empty
				}
			}
			return value;
		}

		public static bool TryClearEnvironmentValue(
			EnvironmentValueType configuredValueType,
			string fullXml,
			out string updatedXml)
		{
			return TrySetEnvironmentValue(
			configuredValueType,
			fullXml,
			string.Empty,
			out updatedXml);
		}

		public static bool TrySetEnvironmentValue(EnvironmentValueType configuredValueType, string fullXml, string newValue, out string updatedXml)
		{
			// updatedXml stays empty on every false return, including when the XML parses but the
			// path is absent.
			updatedXml = string.Empty;
			if (_xmlPathToEnvironmentValue.TryGetValue(configuredValueType, out string xmlPath))
			{
				try
				{
					var doc = new XmlDocument();
					SecureXmlDocument.SecureLoadXml(doc, fullXml);
					XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
					ns.AddNamespace("a", DataContractNamespace);
					var xmlNode = doc.SelectSingleNode(xmlPath, ns);
					if (xmlNode != null)
					{
						xmlNode.InnerText = newValue;
						// OuterXml of the owning document serializes the complete edited settings,
						// not just the changed element.
						updatedXml = xmlNode.OwnerDocument.OuterXml;
						return true;
					}
				}
				catch (XmlException)
				{
					// Unparseable XML is reported as failure, so a caller does not write the empty
					// updatedXml back as the new settings.
					return false;
				}
			}

			return false;
		}
	}
}

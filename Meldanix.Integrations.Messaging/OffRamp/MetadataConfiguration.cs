using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.Integrations.Messaging.OffRamp
{
	/// <summary>
	/// Parsed representation of the WSDL deployment configuration.
	/// </summary>
	[System.Serializable]
	public class ServiceConfiguration
	{
		/// <summary>
		/// Name of a service found in the storage. This should be unique.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// List of ports and operations.
		/// </summary>
		[XmlArray]
		[XmlArrayItem(ElementName = "Port")]
		public List<PortConfiguration> Ports { get; set; } = new List<PortConfiguration>();
	}

	/// <summary>
	/// Parsed representation of the port configuration
	/// </summary>
	[System.Serializable]
	public class PortConfiguration
	{
		/// <summary>
		/// Name of the port
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The default location of the port.
		/// </summary>
		public string DefaultLocation { get; set; }

		/// <summary>
		/// Allow overriding the location of the target service.
		/// </summary>
		public string OverrideLocation { get; set; }

		/// <summary>
		/// The SOAP version the target service uses.
		/// </summary>
		public SoapVersion SoapVersion { get; set; }

		/// <summary>
		/// Set of operations supported by the port.
		/// </summary>
		public List<OperationConfiguration> Operations { get; set; } = new List<OperationConfiguration>();
	}

	/// <summary>
	/// Parsed representation of a port's operation configuration
	/// </summary>
	[System.Serializable]
	public class OperationConfiguration
	{
		/// <summary>
		/// Name of the operation.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// SOAP Action to be called.
		/// </summary>
		public string SoapAction { get; set; }
	}

	/// <summary>
	/// WSDL Off-Ramp Configuration
	/// </summary>
	[System.Serializable]
	public class WsdlOffRampConfiguration
	{
		/// <summary>
		/// New configurations start at this version, while deserialized ones keep whatever Version
		/// the stored XML holds.
		/// </summary>
		private const long LATEST_VERSION = 2;
		/// <summary>
		/// Version of the Web Service Adapter's Metadata.xml
		/// </summary>
		public long Version { get; set; } = LATEST_VERSION;
		/// <summary>
		/// Prepopulated service to seed default method configuration. Used to populate the select service dropdown.
		/// </summary>
		public string DefaultService { get; set; }
		/// <summary>
		/// Name for the default port. Used to determine which port in <see cref="DefaultService"/> should be used as default in the wsdl endpoint method.
		/// </summary>
		public string DefaultPort { get; set; }
		/// <summary>
		/// List of services and associated metadata that were uploaded
		/// </summary>
		[XmlArray]
		[XmlArrayItem(ElementName = "Service")]
		public List<ServiceConfiguration> Services { get; set; } = new List<ServiceConfiguration>();
		/// <summary>
		/// General authentication style to use on all services
		/// </summary>
		public WsdlServiceAuthenticationStyle AuthenticationStyle { get; set; }
	}
}

using System.Configuration;
using System.Xml;

namespace Meldanix.Authentication.Configuration.Polymorphic
{
	/// <summary>
	/// The abstract base class for an extended <see cref="ConfigurationElement"/>.
	/// </summary>
	public abstract class PolymorphicConfigurationElementBase : ConfigurationElement
	{
		/// <summary>
		/// Collections key their elements by this attribute, so names must be unique and at least
		/// one character long.
		/// </summary>
		public const string nameProperty = "name";

		/// <summary>
		///   The name of the configuration element
		/// </summary>
		/// <remarks>
		///   This must be unique so that the ConfigurationElementCollection can index it properly
		/// </remarks>
		[ConfigurationProperty(nameProperty, IsKey = true, DefaultValue = "Name", IsRequired = true)]
		[StringValidator(MinLength = 1)]
		public string Name
		{
			get => (string)this[nameProperty];
			set => this[nameProperty] = value;
		}

		protected PolymorphicConfigurationElementBase()
		{
		}

		protected PolymorphicConfigurationElementBase(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Use this function to manually trigger deserialization.
		/// </summary>
		public void DeserializeElement(XmlReader reader)
		{
			// Exposes the protected base method. Passing false reads the whole element, not just
			// its collection key.
			base.DeserializeElement(reader, false);
		}
	}
}

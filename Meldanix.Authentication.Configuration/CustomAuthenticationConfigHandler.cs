/*
 * Lets the .NET configuration system build a CustomAuthenticationConfiguration from a section's
 * XML node. Parent and context are ignored, so nothing is inherited from higher configuration
 * levels.
 */
using System.Configuration;
using System.Xml;

namespace Meldanix.Authentication.Configuration
{
	public class CustomAuthenticationConfigHandler : IConfigurationSectionHandler
	{
		public CustomAuthenticationConfigHandler()
		{

		}

		public object Create(object parent, object context, XmlNode node)
		{
			return CustomAuthenticationConfiguration.Create(node);
		}
	}
}

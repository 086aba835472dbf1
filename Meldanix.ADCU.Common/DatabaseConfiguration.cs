using Microsoft.Extensions.Configuration;
using System.Configuration;

namespace Meldanix.ADCU.Common
{
	/// <summary>
	/// Abstract base class for all Database Configuration classes
	/// </summary>
	public abstract class DatabaseConfiguration
	{
		/// <summary>
		/// Maps the configuration values
		/// </summary>
		/// <param name="configuration">The configuration from the host application</param>
		public abstract void Map(IConfiguration configuration);

		/// <summary>
		/// The Connection String Settings
		/// </summary>
		public ConnectionStringSettings ConnectionStringSettings { get; internal set; }
	}
}

/*
 * Plain holder pairing a data source name with a first-time flag.
 */
namespace Meldanix.Core
{
	public class DataSourceInitializationArgs
	{
		public string DataSourceName { get; set; }
		public bool IsFirstTime { get; set; }
	}
}

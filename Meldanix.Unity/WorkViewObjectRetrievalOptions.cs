using System;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// Defines the method of retrieving rows from a text search
	/// </summary>
	[Flags]
	public enum WorkViewObjectRetrievalOptions
	{
		/// <summary>
		/// This queries the default, maximum amount of workview objects from the database
		/// </summary>
		None = 0
	}
}

/*
 * Declares an empty class with empty static and instance constructors.
 */
using System.Xml.Serialization;

namespace Meldanix.Core.Timers
{
	public class Client
	{
		static Client()
		{
		}

		public Client()
		{
		}
	}
}

/*
 * Declares a public class that holds no state and whose only member is an empty parameterless
 * constructor.
 */
using Meldanix.Core.Collaboration.Data;
using Meldanix.Data;

namespace Meldanix.Core.Collaboration
{
	public class DataAccessTest
	{
		public DataAccessTest()
		{
		}
	}
}

/*
 * Creates a new ReverseKeysetLookupDataAccess bound to the given data source name on each call.
 * The reverse keyset lookup registry uses it when no other factory has been set.
 */
namespace Meldanix.Core.Data
{
	/// <summary>
	/// Factory for the ReverseKeysetLookupDataAccess.
	/// </summary>
	internal class ReverseKeysetLookupDataAccessFactory :
		IReverseKeysetLookupDataAccessFactory
	{
		#region CUSTOM_METHODS

		public IReverseKeysetLookupDataAccess Create(string datasourceName)
		{
			return new ReverseKeysetLookupDataAccess(datasourceName);
		}
		#endregion
	}
}

using Meldanix.Data;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Data.Extensions
{
	internal static class DisconnectedCoreExtensions
	{
		/// <summary>
		/// Converts the IDataObject to a full Data.DataObject
		/// </summary>
		/// <param name="discDataObject">The discDataObject.</param>
		public static U As<T, U>(this IDataObject discDataObject) where T : class, IDataObject where U : DataObject, new()
		{
			// A null source gives null, not an empty U, so callers must check the result.
			if (discDataObject == null)
			{
				return default(U);
			}

			var returnObject=new U();
			// U fills itself through the source's LoadDataObject. T only constrains the call and
			// is never used.
			discDataObject.LoadDataObject(returnObject);
			return returnObject;
		}
	}
}

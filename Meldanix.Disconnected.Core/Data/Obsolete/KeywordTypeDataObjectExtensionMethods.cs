/*
 * Converts a KeywordTypeDataObject to a KeywordType in two steps. A DataObjectLoader fills a new
 * keytypetable from the object, then As builds the KeywordType from that table.
 */
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Disconnected.Core.Data.Obsolete
{
	internal static class KeywordTypeDataObjectExtensionMethods
	{
		public static Meldanix.Common.Core.Keywords.KeywordType ToKeywordType(this KeywordTypeDataObject dataObject)
		{
			var newDataObject = new keytypetable();
			var dataObjectLoader = new DataObjectLoader(dataObject.AsEnumerable());
			dataObjectLoader.Load(newDataObject);
			return newDataObject.As<keytypetable, Meldanix.Common.Core.Keywords.KeywordType>();
		}
	}
}

/*
 * Holds the seven wfeventprops column names as string constants; initTableDef and Columns repeat
 * these names as literals rather than using them.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfeventprops {
		public static class ColumnNames
		{
			public const string WFEVENTTYPENUM = "wfeventtypenum";
			public const string PROPERTYNAME = "propertyname";
			public const string PROPERTYVALUE = "propertyvalue";
			public const string PROPERTYTYPE = "propertytype";
			public const string FLAGS = "flags";
			public const string WFEVENTNUM = "wfeventnum";
			public const string ELEMENTLOC = "elementloc";
		}
	}
}

/*
 * Holds the wfevent column names as compile-time string constants for code that needs a plain
 * name; initTableDef and Columns repeat these names as literals instead of using them.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfevent {
		public static class ColumnNames
		{
			public const string WFEVENTNUM = "wfeventnum";
			public const string WFEVENTSOURCE = "wfeventsource";
			public const string WFEVENTCATEGORY = "wfeventcategory";
			public const string WFCONTENTTYPE = "wfcontenttype";
			public const string WFEVENTNAME = "wfeventname";
			public const string TASKLISTNUM = "tasklistnum";
			public const string SCOPETYPE = "scopetype";
			public const string SCOPE = "scope";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
	}
}

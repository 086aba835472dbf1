/*
 * Holds the six wfeventtype column names as string constants, matching the literals that Columns
 * passes when it builds its handles.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfeventtype {
		public static class ColumnNames
		{
			public const string WFEVENTTYPENUM = "wfeventtypenum";
			public const string WFEVENTSOURCENUM = "wfeventsourcenum";
			public const string WFCONTENTTYPE = "wfcontenttype";
			public const string WFEVENTTYPENAME = "wfeventtypename";
			public const string TASKLISTNUM = "tasklistnum";
			public const string FLAGS = "flags";
		}
	}
}

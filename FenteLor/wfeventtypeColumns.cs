/*
 * Builds typed column handles for wfeventtype by name against wfeventtype._tableDef, with
 * wfeventtypename as the one CharColumn, plus an All list in declared order. All is declared last
 * because static fields initialize in text order, and the fields it lists must already be set.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfeventtype {
		public static class Columns {
			public static readonly IntegerColumn WFEVENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("wfeventtypenum", wfeventtype._tableDef);
			public static readonly IntegerColumn WFEVENTSOURCENUM = DatabaseColumn.Create<IntegerColumn>("wfeventsourcenum", wfeventtype._tableDef);
			public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", wfeventtype._tableDef);
			public static readonly CharColumn WFEVENTTYPENAME = DatabaseColumn.Create<CharColumn>("wfeventtypename", wfeventtype._tableDef);
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", wfeventtype._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfeventtype._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFEVENTTYPENUM, WFEVENTSOURCENUM, WFCONTENTTYPE, WFEVENTTYPENAME, TASKLISTNUM, FLAGS });
		}
	}
}

/*
 * Builds typed column handles for wfevent, each created by name against the class's static table
 * definition, plus an All list of the ten columns in table order. Reading wfevent._tableDef runs
 * wfevent's static initialization first, so the definition exists before these fields are built.
 * The names are literals, so a column renamed in initTableDef must be renamed here as well, or the
 * two would no longer agree.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfevent {
		public static class Columns {
			public static readonly IntegerColumn WFEVENTNUM = DatabaseColumn.Create<IntegerColumn>("wfeventnum", wfevent._tableDef);
			public static readonly IntegerColumn WFEVENTSOURCE = DatabaseColumn.Create<IntegerColumn>("wfeventsource", wfevent._tableDef);
			public static readonly IntegerColumn WFEVENTCATEGORY = DatabaseColumn.Create<IntegerColumn>("wfeventcategory", wfevent._tableDef);
			public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", wfevent._tableDef);
			public static readonly CharColumn WFEVENTNAME = DatabaseColumn.Create<CharColumn>("wfeventname", wfevent._tableDef);
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", wfevent._tableDef);
			public static readonly IntegerColumn SCOPETYPE = DatabaseColumn.Create<IntegerColumn>("scopetype", wfevent._tableDef);
			public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope", wfevent._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", wfevent._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfevent._tableDef);
			/// <summary>
			/// All must stay after the fields it lists, since static fields initialize in text
			/// order and any listed field declared later would still be null here.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFEVENTNUM, WFEVENTSOURCE, WFEVENTCATEGORY, WFCONTENTTYPE, WFEVENTNAME, TASKLISTNUM, SCOPETYPE, SCOPE, SEQNUM, FLAGS });
		}
	}
}

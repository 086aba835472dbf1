/*
 * Builds typed column handles for wfeventprops from its static table definition, with CharColumn
 * handles for the two text columns, plus an All list of the seven columns in table order. Reading
 * wfeventprops._tableDef runs that class's static initialization first, so the definition is
 * ready.
 */
using Meldanix.Data;

namespace FenteLor {
	public sealed partial class wfeventprops {
		public static class Columns {
			public static readonly IntegerColumn WFEVENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("wfeventtypenum", wfeventprops._tableDef);
			public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", wfeventprops._tableDef);
			public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", wfeventprops._tableDef);
			public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", wfeventprops._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfeventprops._tableDef);
			public static readonly IntegerColumn WFEVENTNUM = DatabaseColumn.Create<IntegerColumn>("wfeventnum", wfeventprops._tableDef);
			public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>("elementloc", wfeventprops._tableDef);
			/// <summary>
			/// All must stay after the fields it lists, since static fields initialize in text
			/// order and any listed field declared later would still be null here.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFEVENTTYPENUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, FLAGS, WFEVENTNUM, ELEMENTLOC });
		}
	}
}

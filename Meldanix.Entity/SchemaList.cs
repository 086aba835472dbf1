/*
 * Lists schemas in insertion order and indexes them by Name for Find.
 */
using System.Collections.Generic;
using Schema = FenteLor;


namespace Meldanix.Entity
{
	public class SchemaList : List<Schema>
	{
		public void Add(Schema schema)
		{
			base.Add(schema);
			// Duplicate names still join the list; Find returns the first schema added with that
			// name.
			if (!_mapNameToSchema.ContainsKey(schema.Name))
				_mapNameToSchema.Add(schema.Name, schema);
		}

		public Schema Find(string name)
		{
			Schema schema = null;
			_mapNameToSchema.TryGetValue(name, out schema);
			return schema;
		}


		private Dictionary<string, Schema> _mapNameToSchema = new Dictionary<string, Schema>();
	}
}

/*
 * Presents a stored query definition as an entity type: the view takes its name from the query,
 * its table and keys from the query's base type, and one field per query column. FromResource
 * builds a view from a resource line and checks its ID and name against the EntityViews enum.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
using System.Collections.Generic;
using Meldanix.Public;

namespace Meldanix.Entity
{
	public class View : EntityType
	{
		private QueryDefinition _sourceDef;
		private EntityType _baseType;

		public View(TypeRepository repo, QueryDefinition queryDef)
		{
			_baseType = repo.GetType(queryDef.TypeName);
			_sourceDef = queryDef;
			Repository = repo;
			loadTypeMembers();
		}

		private void loadTypeMembers()
		{
			Name = _sourceDef.Name;
			DisplayName = _sourceDef.Name;
			reloadStaticTypeMembers();
			SynchronizeFields();
		}

		private void reloadStaticTypeMembers()
		{
			TableName = _baseType.TableName;
			_primaryKey = _baseType.PrimaryKey;
			_keyFields = _baseType.CompositeKeys;
			LegacyKeyID = _baseType.LegacyKeyID;
			KeyCount = _baseType.KeyCount;
		}

		public void SynchronizeFields()
		{
			_fields.Clear();
			foreach (Column col in _sourceDef.Columns)
			{
				string sAddress = col.DataAddress;
				FieldAddress fieldAdd = new FieldAddress(_baseType, sAddress);
				// Each column's data address is resolved from the base type to its final field;
				// the copy is renamed to the address and shown with the column heading.
				EntityField fld = new EntityField(fieldAdd.ResolveFinalField(Repository).ToElement(Repository, false));
				fld.ColumnName = sAddress;
				fld.DisplayName = col.HeadingName;
				_fields.Add(fld);
			}
		}

		internal QueryDefinition SourceQuery
		{
			get { return _sourceDef; }
		}

		public List<Constraint> Constraints
		{
			get { return _sourceDef.Constraints; }
		}

		public List<Sort> DefaultsSorts
		{
			get { return _sourceDef.Sorts; }
		}

		public static View FromResource(TypeRepository repo, string sourceLine)
		{
			string sSource = sourceLine;
			// The view name is the text before the first '|'; a line without '|' makes Substring
			// throw.
			int nEndPos = sSource.IndexOf('|');
			string sViewName = sSource.Substring(0, nEndPos);
			sSource = sSource.Substring(nEndPos);

			QueryDefinition queryDef = repo.FindQuery(sViewName);
			View view = new View(repo, queryDef);
			view.UpdateFromResource(repo, sSource);
			// Runs after UpdateFromResource so the table name and keys come from the base type.
			view.reloadStaticTypeMembers();

			try
			{
				// Make sure the type id corresponds.
				long id = view.ID;
				string name = view.Name;
				string nameFromViewRegistrar = Enum.GetName(typeof(EntityViews), id);
				if (nameFromViewRegistrar == null)
				{
					throw new Exception(string.Format("Failed to find View #{0} in EntityView enum registry.", id));
				}
				else if (nameFromViewRegistrar != name)
				{
					throw new Exception(string.Format("EntityView enum registry mismatch: View #{0} is registered to \"{1}\", not \"{2}\"", id, nameFromViewRegistrar, view.Name));
				}
			}
			catch
			{
				// Any failure in the check, including the two mismatch errors, surfaces as this
				// one general error.
				throw new Exception(string.Format("Error trying to find View typename \"{0}\" in EntityView enum registry.", view.Name));
			}

			return view;
		}

	}
}

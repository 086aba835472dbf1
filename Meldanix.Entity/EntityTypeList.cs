using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data;

using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Entity
{
	/// <summary>
	/// EntityTypeList implements a strongly typed list of type <see cref="EntityType"/> objects.
	/// It has methods for locating type by name or ID.
	/// </summary>
	public class EntityTypeList : List<EntityType>
	{
		/// <summary>
		/// Rejects a type whose ID is already present, logging it instead of throwing, so the list
		/// and both maps stay in step. Only the first type seen under a given name is findable by
		/// name.
		/// </summary>
		public void Add(EntityType type)
		{
			if (_mapIDToClass.ContainsKey(type.ID))
			{
				ErrorViewerWriter.Write(0, String.Format("Duplicate ID ({0}), {1} type not loaded into list", type.ID, type.Name), LogLevel.Error);
			}
			else
			{
				base.Add(type);
				_mapIDToClass.Add(type.ID, type);

				//Duplicate type names are not an issue, since we're using the class name reference.
				//This is because class names are only unique per schema in dynamic types. Since we're collecting
				//types from all schemas, we could easily get the same type name in another schema (ex: lists for code tables).
				if (!_mapNameToClass.ContainsKey(type.Name))
				{
					_mapNameToClass.Add(type.Name, type);
				}                
			}
		}

		// clear both the base list & the maps
		public new void Clear()
		{
			// All three stores are cleared together, because a stale map entry would make Add
			// reject a re-added ID.
			base.Clear();
			_mapIDToClass.Clear();
			_mapNameToClass.Clear();
		}

		// lookup methods
		public EntityType Find(long id)
		{
			EntityType et = null;
			if (!_mapIDToClass.TryGetValue(id, out et))
			{
				return null;
			}
			return et;
		}

		/// <summary>
		/// Returns null when no type has this name; with duplicate names it is the first one added.
		/// Names are compared case-sensitively.
		/// </summary>
		public EntityType Find(string typeName)
		{
			EntityType et = null;
			if (!_mapNameToClass.TryGetValue(typeName, out et))
			{
				return null;
			}
			return et;
		}

		//data members
		readonly Dictionary<long, EntityType> _mapIDToClass = new Dictionary<long, EntityType>();
		readonly Dictionary<string, EntityType> _mapNameToClass = new Dictionary<string, EntityType>();
	}
}

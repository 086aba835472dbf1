/*
 * Keeps relationships in list order while indexing them by ID and by case-insensitive name, so
 * Find needs no scan.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data;

namespace Meldanix.Entity
{
	/// <remarks/>
	[SerializableAttribute()]
	internal class RelationshipList : List<Relationship>
	{
		/// <summary>
		/// This hides List.Add, so only calls made through a RelationshipList reference fill the
		/// maps. ID 0 is not indexed. A repeated nonzero ID makes Dictionary.Add throw after the
		/// list already holds the item. For a repeated name, the first one stays.
		/// </summary>
		public new void Add(Relationship relationship)
		{
			base.Add(relationship);
			if (relationship.ID != 0)
			{
				_mapIDToRelationship.Add(relationship.ID, relationship);
			}

			if (!_mapNameToRelationship.ContainsKey(relationship.Name))
			{
				_mapNameToRelationship.Add(relationship.Name, relationship);
			}
		}

		public Relationship Find(long id)
		{
			Relationship rel = null;
			if (!_mapIDToRelationship.TryGetValue(id, out rel))
				return null;
			return rel;
		}

		public Relationship Find(string relName)
		{
			Relationship rel = null;
			if (!_mapNameToRelationship.TryGetValue(relName, out rel))
				return null;
			return rel;
		}

		private Dictionary<long, Relationship> _mapIDToRelationship = new Dictionary<long, Relationship>();
		private Dictionary<string, Relationship> _mapNameToRelationship = new Dictionary<string, Relationship>(StringComparer.InvariantCultureIgnoreCase);
	}
}

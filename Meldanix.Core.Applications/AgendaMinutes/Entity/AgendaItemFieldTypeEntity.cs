using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Entity;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	/// <summary>EntityItem for the <see cref="AgendaItemFieldType"/> business object.</summary>
	public class AgendaItemFieldTypeEntity : AmEntityItem<AgendaItemFieldType>
	{
		#region Properties

		/// <summary>Represents the validations that must be performed when saving the <see cref="AgendaItemFieldType"/>.</summary>
		public override IEnumerable<DataValidator> Validations
		{
			get
			{
				yield return new DataValidator("Name", 100, true, string.Format(Localization.Strings.GetString("STR_AM_NAMERANGE"), "100"));
			}
		}

		#endregion

		#region Methods

		#region Private

		/// <summary>Adds this item back to the cache</summary>
		/// <param name="Model">The Item</param>
		private void AddToCache(AgendaItemFieldType Model)
		{
			// A FieldType of 1 belongs to the section cache, and any other value to the agenda
			// item cache.
			bool sectionItemField = Model.FieldType == 1;
			(sectionItemField ? AllSectionFieldTypes : AllAgendaItemFieldTypes).TryAdd(Model);
		}

		/// <summary>Removes an item from the given collection</summary>
		/// <param name="collection">The Collection</param>
		/// <param name="ID">The Item ID</param>
		/// <returns>Whether or not we suceeded</returns>
		private bool RemoveFromCache(AgendaItemFieldTypeCollection collection, long ID)
		{
			AgendaItemFieldType item = null;
			item = collection.Find(delegate(AgendaItemFieldType m) { return m.Id == ID; });
			if (item != null)
			{
				collection.Remove(item);
			}
			return item == null ? false : true;
		}

		/// <summary>Removes an item from the cache</summary>
		/// <param name="ID">The item ID</param>
		private void RemoveFromCache (long ID)
		{
			if(RemoveFromCache(AllSectionFieldTypes, ID) == false)
			{
				RemoveFromCache(AllAgendaItemFieldTypes, ID);
			}
		}

		/// <summary>Helper function to prevent access from nullifying cache</summary>
		private void EnsureCacheCreated()
		{
			// The properties are read only for their side effect of creating the caches before
			// they are changed.
			AgendaItemFieldTypeCollection val = AllSectionFieldTypes;
			val = AllAgendaItemFieldTypes;
		}
		#endregion

		#region Public

		/// <summary>Saves the item.</summary>
		/// <returns>Whether the item was saved.</returns>
		public override bool Save()
		{
			EnsureCacheCreated();
			bool saved = base.Save();
			// The old entry is removed before the new one is added, so an edited type replaces its
			// cached copy instead of sitting beside it.
			if (saved == true)
			{
				RemoveFromCache(this.ID);
				AddToCache(this.Model);
			}
			return saved;
		}

		/// <summary>Validates the deletion of the item.</summary>
		/// <returns>Status Message.</returns>
		public override ValidationIssueList ValidateDelete()
		{
			object primaryKeyValue;
			if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out primaryKeyValue) == true)
			{
				// The delete is checked against the amaitypextexttype links, to find any agenda
				// item types still using this field type.
				return DataValidation.ValidateDelete(System.Convert.ToInt64(primaryKeyValue), "amaitypextexttype",
													 "agendaitemtypenum",
													 "amagendaitemtype",
													 this.Type, this.Repository, this.Session);
			}
			return null;
		}

		/// <summary>Deletes the item.</summary>
		/// <returns>Whether the item was deleted.</returns>
		public override bool Delete()
		{
			bool retVal = false;
			EnsureCacheCreated();
			if (base.Delete() == true)
			{
				// The cache is changed only if the database delete succeeded.
				RemoveFromCache(this.ID);
				retVal = true;
			}
			return retVal;
		}

		#endregion

		#endregion
	}
}

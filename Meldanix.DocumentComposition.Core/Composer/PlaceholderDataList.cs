/*
 * Holds a composition's placeholders in insertion order and offers linear lookups by template
 * field ID or local placeholder ID, each returning the first match or null, plus a projection of
 * each placeholder's ID and Name into an ElementList.
 */
using Meldanix.Types;
using Meldanix.Configuration.Repository;
using System.Collections.Generic;
using System.Linq;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
	public class PlaceholderDataList : List<PlaceholderData>, IPlaceholderDataList
	{
		#region Properties
		public bool IsAllowFormFieldsOnMainTemplate
		{
			get;
			set;
		}
		#endregion

		public PlaceholderData Find(long fieldID)
		{
			PlaceholderData retval = null;
			foreach (var placeholder in this)
			{
				// Reads Field.ID on every entry it passes, so each placeholder searched must have
				// a Field.
				if (placeholder.Field.ID == fieldID)
				{
					retval = placeholder;
					break;
				}
			}
			return retval;
		}

		public PlaceholderData FindPlaceholderByLocalID(long placeholderID)
		{
			foreach (var placeholder in this)
			{
				if (placeholder.PlaceholderID == placeholderID)
				{
					return placeholder;
				}
			}
			return null;
		}

		public ElementList ToElementList()
		{
			return (
				from placeholder in this
				select new Element
				{
					["ID"] = placeholder.PlaceholderID,
					["Name"] = placeholder.Name
				}).ToElementList();
		}
	}
}

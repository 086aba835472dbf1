/*
 * Loads every row of the itemtypexihecommunity table and wraps each one in an
 * ItemTypeXIHECommunity, reading through a DatabaseContext supplied by the caller.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
	internal class ItemTypexIHECommunityDataAccess: IItemTypeXIHECommunityDataAccess
	{
		private readonly DatabaseContext _databaseContext;

		/// <summary>
		/// A select with no WHERE clause, so GetAllItemTypes gets the whole table; the query is
		/// static and shared by every instance.
		/// </summary>
		private static IQuery _getItemTypes = Select.From<itemtypexihecommunity>().EndQuery;

		/// <summary>
		/// The constructor for the <see cref="ItemTypexIHECommunityDataAccess" />.
		/// </summary>
		/// <param name="context">The context of the data access.</param>
		public ItemTypexIHECommunityDataAccess(DatabaseContext context)
		{
			_databaseContext = context;
		}

		public IEnumerable<ItemTypeXIHECommunity> GetAllItemTypes()
		{
			List<ItemTypeXIHECommunity> itemTypes = new List<ItemTypeXIHECommunity>();

			// Rows are copied into a list before returning, so the query has already run when the
			// caller gets the result; an empty table gives an empty list, not null.
			foreach(var aggregateDataObject in _databaseContext.Execute(_getItemTypes))
			{
				var DatabaseObject = aggregateDataObject.GetDataObject<itemtypexihecommunity>();
				itemTypes.Add(new ItemTypeXIHECommunity(DatabaseObject));
			}

			return itemTypes;
		}
	}
}

using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using System.Collections.Generic;
using Meldanix.Entity;
using System;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	/// <summary>EntityItem for the <see cref="AgendaItemStatusType"/> business object.</summary>
	public class AgendaItemStatusEntity : AmEntityItem<AgendaItemStatusType>
	{
		#region Properties

		/// <summary>Represents the validations that must be performed when saving the <see cref="AgendaItemStatusType"/>.</summary>
		public override IEnumerable<DataValidator> Validations
		{
			get
			{
				yield return new DataValidator("Name", 100, true, string.Format(Localization.Strings.GetString("STR_AM_FIELDRANGE"), "100"));
			}
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>Validates the deletion of the item.</summary>
		/// <returns>Status Message.</returns>
		public override ValidationIssueList ValidateDelete()
		{
			object primaryKeyValue;
			if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out primaryKeyValue) == true)
			{
				// The check looks for agenda items whose status column still refers to this status
				// type.
				return DataValidation.ValidateDelete(System.Convert.ToInt64(primaryKeyValue), "amagendaitem",
													 "status", "agendaitemnum", "amagendaitem",
														 this.Type, this.Repository, this.Session);
			}
			return null;
		}

		#endregion

		#endregion
	}
}

using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	/// <summary>EntityItem for the <see cref="AgendaItemHistoryTracking"/> business object.</summary>
	public class AgendaItemHistoryTrackingEntity : AmEntityItem<AgendaItemHistoryTracking>
	{
		#region Properties

		/// <summary>Represents the validations that must be performed when saving the <see cref="AgendaItemHistoryTracking"/>.</summary>
		public override IEnumerable<DataValidator> Validations
		{
			get
			{
				yield break;
			}
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>Saves the item.</summary>
		/// <returns>Whether the item was saved.</returns>
		public override bool Save()
		{
			// The acting user is stamped on every save, so each history row records who made the
			// change.
			SetValue("usernum", Session.User.ID);
			return base.Save();
		}

		#endregion

		#endregion
	}
}

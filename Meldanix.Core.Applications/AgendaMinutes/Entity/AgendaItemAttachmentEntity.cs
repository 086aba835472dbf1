using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common;
using Meldanix.Common.Canvas;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	/// <summary>EntityItem for the <see cref="AgendaItemAttachment"/> business object.</summary>
	public class AgendaItemAttachmentEntity : AmEntityItem<AgendaItemAttachment>, ITreeItemEntity
	{
		#region Properties

		/// <summary>Represents the validations that must be performed when saving the <see cref="AgendaItemAttachment"/>.</summary>
		public override IEnumerable<DataValidator> Validations
		{
			get
			{
				yield break;
			}
		}

		/// <summary>Gets/sets the agenda item.</summary>
		public long ParentId
		{
			// The parent is stored in the agendaitemnum column, so attachments hang beneath an
			// agenda item in the tree.
			get { return GetLongValue("agendaitemnum"); }
			set { SetValue("agendaitemnum", value); }
		}
		#endregion
	}
}

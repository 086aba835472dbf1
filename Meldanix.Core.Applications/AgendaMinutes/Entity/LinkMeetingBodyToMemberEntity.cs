namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common.Model;

    using Meldanix.Common.Canvas;

    using System.Collections.Generic;

    /// <summary>
    /// Extension of entity type for linking Members to a meeting body.
    /// </summary>
    public class LinkMeetingBodyToMemberEntity : AmEntityItem<LinkMeetingBodyToMember>
    {
        /// <summary>
        /// Gets validation for the meeting body member link item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Save the item back to the database.
        /// </summary>
        /// <returns>True if the save worked.</returns>
        public override bool Save()
        {
            // An ID of -1 on an existing link marks the save as an update; compare SaveItem, which
            // does this for types with no primary key.
            if (!this.Model.IsNew)
            {
                this.ID = -1;
            }

            return base.Save();
        }
    }
}

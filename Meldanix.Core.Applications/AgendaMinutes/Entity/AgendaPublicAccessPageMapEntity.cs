namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using System.Collections.Generic;

    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Localization;

    /// <summary>
    /// Entity that represents an AgendaPublicAccessPageMap item.
    /// </summary>
    public class AgendaPublicAccessPageMapEntity : AmEntityItem<AgendaPublicAccessPageMap>
    {
        /// <summary>
        /// Gets the data validations that will be used when this entity is saved.
        /// </summary>
        /// <remarks>
        /// To keep this software product modular, 
        /// the code that may evoke plug ins should exist in the canvas layer.
        /// </remarks>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // Caps Description at 50 characters and Source and Destination at 250, each
                // required, and the message shows the limit.
                yield return new DataValidator("Description", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), 50));
                yield return new DataValidator("Source", 250, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), 250));
                yield return new DataValidator("Destination", 250, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), 250));
            }
        }
    }
}

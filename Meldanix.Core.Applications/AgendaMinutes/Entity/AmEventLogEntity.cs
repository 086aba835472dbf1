namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Localization;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The am event log entity.
    /// </summary>
    public class AmEventLogEntity : AmEntityItem<EventLog>
    {
        /// <summary>
        /// Gets The Validation the Canvas Model will use when saving the item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            // No validations.
            get { yield break; }
        }

        /// <summary>
        /// Called when the item is initialized and before sending back to the front end.
        /// </summary>
        /// <returns>True if all went well.</returns>
        public override bool OnItemInitialized()
        {
            // The model holds a string key, which is looked up and localized before being sent to
            // the front end.
            SetValue("etdescription", Meldanix.Localization.Strings.GetString(Model.Description));
            ToElement();
            return base.OnItemInitialized();
        }
    }
}

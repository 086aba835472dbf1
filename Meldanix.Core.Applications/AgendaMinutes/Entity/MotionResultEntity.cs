/*
 * Defines only the validation rule for motion result types; deleting and saving are left entirely
 * to the AmEntityItem base.
 */
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Localization;
using System.Collections.Generic;


namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// Result type whose description is required and at most 50 characters.
    /// </summary>
    public class MotionResultEntity : AmEntityItem<MotionResultType>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // The limit 50 is given twice, once as the length check and once as text in the
                // localized message, so both must change together.
                yield return new DataValidator("Description", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
            }
        }

        #endregion
    }
}

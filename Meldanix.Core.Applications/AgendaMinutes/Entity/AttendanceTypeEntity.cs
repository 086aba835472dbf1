/*
 * Supplies one validator for attendance type items, on Description, whose message is the localized
 * STR_AM_FIELDRANGE text formatted with 50.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common.Model;

    using Meldanix.Common.Canvas;
    using Meldanix.Localization;

    using System.Collections.Generic;

    public class AttendanceTypeEntity : AmEntityItem<AttendanceType>
    {

        /// <summary>
        /// Gets or sets validation for attendance type item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // The limit 50 and the "50" in the message are separate literals and must change
                // together.
                yield return new DataValidator(
                    "Description",
                    50,
                    true,
                    string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
            }
        }
    }
}

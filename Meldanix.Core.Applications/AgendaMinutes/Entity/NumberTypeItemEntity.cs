/*
 * Sets the validation rules for a numbering-format item: Level and Format are required, Prefix may
 * hold at most 15 characters and Suffix at most 5.
 */
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Localization;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class NumberTypeItemEntity : AmEntityItem<NumberTypeItem>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield return new DataValidator("Level", true, Strings.GetString("STR_AM_FIELDREQUIRED"));
                yield return new DataValidator("Format", true, Strings.GetString("STR_AM_FIELDREQUIRED"));
                // The number passed into the localized range message repeats the length limit, so
                // a change to one must be made in both.
                yield return new DataValidator("Prefix", 15, false, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "15"));
                yield return new DataValidator("Suffix", 5, false, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "5"));
            }
        }

        #endregion

    }
}

/*
 * Entity for vote type records that supplies the validation rules checked on them.
 */
using System.Collections.Generic;

using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// Represents a vote type.
    /// </summary>
    public class VoteResultEntity : AmEntityItem<VoteType>
    {
        #region Properties
        /// <inheritdoc />
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // VoteChoice is required and bounded at 50, and its message is the localized
                // field-range text filled with 50.
                yield return new DataValidator("VoteChoice", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
            }
        }
        #endregion //Properties
    }
}

/*
 * Stores section text through the AmEntityItem base with no validation rules, since Validations
 * yields nothing.
 */
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class SectionTextEntity : AmEntityItem<SectionText>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield break;
            }
        }

        #endregion

    }
}

using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// AgendaOutline Entity
    /// </summary>
    public class AgendaOutlineEntity : AmEntityItem<AgendaOutline>
    {
        /// <summary>
        /// Validations to run prior to saving this AgendaOutline item
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield break;
            }
        }

        /// <inheritdoc/>
        public override bool Delete()
        {
            bool result = false;

            // Sections are deleted only when the outline delete succeeds; if it fails, the
            // sections stay and false is returned.
            if( base.Delete() )
            {
                // Remove the sections of this outline
                var q = CreateUnnamedQuery( "amagendasection" );
                q.AddConstraint( "agendaoutlinenum", ID );
                q.ExecuteForDelete();
                result = true;
            }

            return result;
        }
    }
}

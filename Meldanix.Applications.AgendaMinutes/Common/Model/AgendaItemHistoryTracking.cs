/*
 * Binds a model to the amaihistory table; it adds no values of its own.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemHistoryTracking : AmModelBase {
        public override string TableName {
            get { return "amaihistory"; }
        }

    }
}

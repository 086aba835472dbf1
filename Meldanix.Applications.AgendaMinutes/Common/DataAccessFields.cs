/*
 * An empty class with no members, data or behaviour.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class DataAccessFields {
    }
}

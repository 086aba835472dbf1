/*
 * Declares no members, so an instance carries no data.
 */
using System;

namespace Meldanix.Common.Core.GIS {
    public class ProxyPermissions {
    }
}

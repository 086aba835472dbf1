/*
 * The type of an ImportResolution's MappedItem; it declares no members.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class MapTargetIdentifier {
    }
}

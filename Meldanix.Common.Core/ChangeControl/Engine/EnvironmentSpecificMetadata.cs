/*
 * Class with no members; its instances hold no data.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl.Engine {
    public class EnvironmentSpecificMetadata {
    }
}

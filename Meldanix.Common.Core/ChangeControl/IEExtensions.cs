using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// Interface with no members; implementing it requires no code at all.
    /// </summary>
    public interface IEExtensions {
    }
}

/*
 * A marker interface with no members; implementing it requires nothing.
 */
using System;

namespace Meldanix.Common.Core.WorkView.Attributes {
    public interface IConfigLineBreakComponent {
    }
}

/*
 * Declares an interface with no members, so implementing it requires nothing.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public interface IExpressionTreePlaceholderData {
    }
}

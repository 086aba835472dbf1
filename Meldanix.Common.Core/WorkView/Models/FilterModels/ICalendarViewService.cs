/*
 * An interface with no members, so implementing it requires no code.
 */
using System;

namespace Meldanix.Common.Core.WorkView.Models.FilterModels {
    public interface ICalendarViewService {
    }
}

/*
 * Declares no members, so implementing types carry only this marker.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface ISerializedDataObject {
    }
}

/*
 * A marker interface that declares no members.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Providers {
    public interface ITestProvider {
    }
}

/*
 * Declares how data provider results are fetched from untyped arguments, and how a data provider
 * access is logged for a session together with its elapsed time.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    public interface IDataProviderResultsService
    {
        IDataProviderResults GetResult(object args);

        void LogDataProviderAccess(Meldanix.ISession session, object execParams, TimeSpan elapsedTime);
    }
}

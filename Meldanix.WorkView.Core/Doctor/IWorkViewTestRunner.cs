using System;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor;

/// <summary>
/// Runs the selected set of maintenance tests against one session's data source.
/// </summary>
internal interface IWorkViewTestRunner
{
    /// <summary>
    /// Runs the set of tests and returns the results
    /// </summary>
    /// <param name="session"></param>
    /// <param name="progress"></param>
    /// <param name="tests"></param>
    /// <param name="mode"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    Task<WVResultsLog> Run(ISession session, IProgress<WVDoctorProgressInfo> progress,
        WorkViewDoctorTests tests, WorkViewDoctorMode mode, CancellationToken cancellation);
}

/*
 * A doctor test reports progress, writes into a results log, and observes mode and cancellation.
 */
using System.Threading.Tasks;
using System.Threading;
using System;

using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor;

public interface IWorkViewDoctorTest
{
    Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log,
        WorkViewDoctorMode mode, CancellationToken cancellation);
}

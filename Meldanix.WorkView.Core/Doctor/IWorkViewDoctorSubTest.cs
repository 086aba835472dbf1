/*
 * A doctor sub-test runs against one log item and returns a bool.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor;

internal interface IWorkViewDoctorSubTest
{
    Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode);
}

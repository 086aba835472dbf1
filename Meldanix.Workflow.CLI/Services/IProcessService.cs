/*
 * Declares starting a process from ProcessStartInfo, returning its Process.
 */
using System.Diagnostics;

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IProcessService
    {
        Process Start(ProcessStartInfo startInfo);
    }
}

/*
 * Exposes the current user-interface culture as a read-only CultureInfo property.
 */
using System.Globalization;

namespace Meldanix.Workflow.CLI.Services
{
    internal interface ICultureInfoService
    {
        CultureInfo CurrentUICulture { get; }
    }
}

/*
 * Declares a conversion from a string to a 64-bit integer.
 */
#region Using Directives


#endregion Using Directives

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IConvertService
    {
        long ToInt64(string value);
    }
}

/*
 * Defines how a wrapped test system creation row is resolved to a numeric row ID.
 */
using Meldanix.ChangeControl.Shared.TestSystemCreation;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    public interface IRowIdentifier
    {
        long GetRowId(TscRowWrapper row);
    }
}

/*
 * Looks up field-application text by key, with optional arguments.
 */
using Meldanix.Common.Disconnected;

namespace Meldanix.Disconnected.Core.Strings
{
    internal interface IFieldApplicationStringHolder
    {
        string GetString(FieldApplicationString key, params object[] args);
    }
}

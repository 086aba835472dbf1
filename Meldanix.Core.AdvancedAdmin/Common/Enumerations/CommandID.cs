/*
 * Identifies each admin command by a fixed number, grouped as general, connection, partial create
 * and delete, show and script, and debug-style commands.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum CommandId
    {
        Unknown = 0,
        Help = 1,
        Create = 2,
        Delete = 3,
        Update = 4,
        DeleteAll = 5,
        UndeleteAll = 6,
        ShowAll = 7,
        ScriptAll = 8,

        /// <summary>
        /// Connection commands run from 9 to 15, and 16 to 19 carry no name, so (CommandId)17 is a
        /// legal value that equals no member.
        /// </summary>
        CreateConnect = 9,
        DeleteConnect = 10,
        UpdateConnect = 11,
        TestConnect = 12,
        ShowConnects = 13,
        ScriptConnects = 14,
        ProtectConnects = 15,

        CreateServiceOnly = 20,
        CreateDataEntriesOnly = 21,
        DeleteServiceOnly = 22,
        DeleteDataEntriesOnly = 23,

        Show = 24,
        Script = 25,

        Debug = 100,
        Undelete = 101,
        UnprotectConnects = 102
    }
}

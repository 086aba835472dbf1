/*
 * A typed list of folder rows, adding nothing to its base list.
 */
namespace Meldanix.Core.Collaboration.Data {

    internal class WorkspaceFolderList
        : Meldanix.Data.Legacy.DataObjectList<WorkspaceFolder> {
    }

}

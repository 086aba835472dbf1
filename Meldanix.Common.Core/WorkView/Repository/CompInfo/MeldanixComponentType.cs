/*
 * Four component kinds numbered zero to three, so the default value is Row.
 */
namespace Meldanix.Common.Core.WorkView.Repository.CompInfo {
    public enum MeldanixComponentType {
        Row = 0,
        Cell = 1,
        StandardTable = 2,
        Panel = 3,
    }
}

/*
 * Numbers file-name parts from 0 (None) to 4 (Static), so None is the enum's default value.
 */
namespace Meldanix.Common.Scanning {
    public enum SendToFileNameParts {
        None,
        BatchID,
        DocumentID,
        PageID,
        Static
    }
}

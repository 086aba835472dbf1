using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// What an import does with one packaged item or row. None (0) is the action of a row that
    /// has no decision.
    /// </summary>
    public enum ImportAction {
        None = 0,
        Install,
        Overwrite,
        New,
        Merge,
        Ignore,
        Map,
        DoNotImport,
        Create,
        Replace,
        NoAction,
        Import,
        Skip,
        NewObject,
        Created,
        Updated,
    }
}

namespace Meldanix.Common.Core.FullText {
    /// <summary>
    /// The engine that indexes a full-text catalog, server or pending item (stored as the
    /// handlertype column). The dtSearch full-text engine is named several ways by the callers
    /// (the pending items and catalogs it works, the full-text servers and their indexes); the
    /// IDOL data server stands apart from it.
    /// </summary>
    public enum HandlerType {
        DTSearch = 1,
        DtSearch = DTSearch,
        FULLTEXT = DTSearch,
        DataServices = DTSearch,
        WordAll = DTSearch,
        DataServer = 2,
    }
}

namespace Meldanix.Common.Core.FullText {
    public enum ProviderType {
        Document = 0,
        SERVER = 1,
        DtSearch = 2,
        // The full-text server's name for its own provider.
        FullText = SERVER,
    }
}

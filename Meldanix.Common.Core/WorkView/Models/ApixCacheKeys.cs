namespace Meldanix.Common.Core.WorkView.Models {
    public enum ApixCacheKeys {
        QueryCursor = 0,
    }
}

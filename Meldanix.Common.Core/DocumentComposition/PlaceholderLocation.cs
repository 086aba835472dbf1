/*
 * Where a placeholder sits: the main body, a header or a footer, with NotFound as 3.
 */
namespace Meldanix.Common.Core.DocumentComposition {
    public enum PlaceholderLocation {
        MainDocument = 0,
        Header = 1,
        Footer = 2,
        NotFound = 3,
    }
}

/*
 * Result of a diff run: the root DiffPair of the matched tree and how the two root items compared.
 */
namespace Meldanix.Configuration.Repository.Diff {
    public class DiffResult {
        public DiffResult(DiffPair rootPair, DiffResultType rootPairResultType) {
            RootPair = rootPair;
            RootPairResultType = rootPairResultType;
        }

        public DiffPair RootPair { get; private set; }
        public DiffResultType RootPairResultType { get; private set; }
    }
}

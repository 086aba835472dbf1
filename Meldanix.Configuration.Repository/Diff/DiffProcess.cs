/*
 * Builds a tree of DiffPair nodes that lines up the descendants of two repository items of the
 * same type, side by side. ProcessAsync walks depth-first with an explicit stack. Where both sides
 * exist, ProcessChildrenAsync groups children by DiffGroupKey and matches them in order within
 * each group, emitting matched pairs and one-sided pairs for children found on only one side. A
 * pair with one side missing turns all children of the present side into one-sided pairs. Pairs
 * whose item already appears among their ancestors are not expanded, and differences among
 * children are flagged upward through DescendantChildrenHasDifferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Types;

using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Diff {
    public class DiffProcess {
        /// <summary>
        /// Outcome of a list search: whether a match was found, its index in the searched list (-1
        /// when none), and the comparison result for that match.
        /// </summary>
        private struct TryGetSameItemInListAsyncResult {
            private readonly bool _success;
            private readonly int _itemAtIndex;
            private readonly DiffResultType _compareResult;

            public TryGetSameItemInListAsyncResult(bool success, int itemAtIndex, DiffResultType compareResult) {
                _success = success;
                _itemAtIndex = itemAtIndex;
                _compareResult = compareResult;
            }

            public bool Success {
                get { return _success; }
            }

            public int ItemAtIndex {
                get { return _itemAtIndex; }
            }

            public DiffResultType CompareResult {
                get { return _compareResult; }
            }
        }

        private DiffRepositoryItem _itemLeft;
        private DiffRepositoryItem _itemRight;
        /// <summary>
        /// Optional progress callback, given the two list heads at the start of each matching
        /// round.
        /// </summary>
        private Action<RepositoryItem, RepositoryItem> _fnStatusCallback;
        private CancellationToken _cancelToken;

        /// <summary>
        /// Both paths must target items of the same RepositoryItemType; otherwise construction
        /// throws before any comparison.
        /// </summary>
        private DiffProcess(RepositoryPath itemPathLeft, RepositoryPath itemPathRight) {
            if (itemPathLeft.TargetRepositoryItem.RepositoryItemType != itemPathRight.TargetRepositoryItem.RepositoryItemType) {
                throw new Exception("Cannot create diff between to different types of items");
            }
            _itemLeft = new DiffRepositoryItem(itemPathLeft);
            _itemRight = new DiffRepositoryItem(itemPathRight);
        }

        /// <summary>
        /// This method is not async itself, so a type mismatch from the constructor reaches the
        /// caller as a synchronous exception instead of a faulted task. The initializer assigns the
        /// token and callback before the walk starts.
        /// </summary>
        public static Task<DiffResult> ProcessAsync(
            RepositoryPath itemPathLeft,
            RepositoryPath itemPathRight,
            CancellationToken cancelToken,
            Action<RepositoryItem, RepositoryItem> fnStatusCallback) {
            DiffProcess process = new DiffProcess(itemPathLeft, itemPathRight) {
                _cancelToken = cancelToken,
                _fnStatusCallback = fnStatusCallback
            };
            return process.ProcessAsync();
        }

        private async Task<DiffResult> ProcessAsync() {
            // The roots are compared directly, and the flag given to the root pair is true only
            // for EqualWithConfigurationDifferences.
            DiffResultType rootItemCompareResult = await _itemLeft.DiffCompareAsync(_itemRight);
            DiffPair rootItem = new DiffPair(null, _itemLeft, _itemRight, rootItemCompareResult == DiffResultType.EqualWithConfigurationDifferences);
            // Popping the most recently pushed pair gives depth-first order. Each pair's children
            // are attached to it before being pushed, so the tree is complete when the stack
            // empties.
            Stack<DiffPair> stack = new Stack<DiffPair>();
            stack.Push(rootItem);
            while(stack.Count > 0) {
                DiffPair currentDiffPair = stack.Pop();
                DiffRepositoryItem leftItem = currentDiffPair.Left;
                DiffRepositoryItem rightItem = currentDiffPair.Right;
                // Don't process the item if it's the parent of itself.
                if(!IsParentOfSelf(currentDiffPair)) {
                    // Cancellation is checked once per expanded pair, while the child lookups
                    // themselves run with CancellationToken.None.
                    _cancelToken.ThrowIfCancellationRequested();
                    IEnumerable<DiffPair> diffPairs;
                    if(leftItem != null && rightItem != null) {
                        diffPairs = await ProcessChildrenAsync(currentDiffPair);
                    } else {
                        // Only one side exists here, so no matching is needed: every child of the
                        // present side becomes a pair with the other side null.
                        IEnumerable<DiffRepositoryItem> diffRepoItems;
                        if(leftItem != null) {
                            diffRepoItems = await GetDiffItemChildrenAsync(leftItem, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
                            diffPairs = GenerateNonExistentChildItems(currentDiffPair, diffRepoItems, leftIsMissing: false);
                        } else {
                            diffRepoItems = await GetDiffItemChildrenAsync(rightItem, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
                            diffPairs = GenerateNonExistentChildItems(currentDiffPair, diffRepoItems, leftIsMissing: true);
                        }
                    }

                    foreach(DiffPair diffPair in diffPairs) {
                        currentDiffPair.AddChild(diffPair);
                        stack.Push(diffPair);
                    }
                }
            }

            // Any root result other than Equal, including NotEqual, sets ConfigurationDifferent on
            // the root after the walk.
            if(rootItemCompareResult != DiffResultType.Equal) {
                rootItem.ConfigurationDifferent = true;
            }
            return new DiffResult(rootItem, rootItemCompareResult);
        }

        /// <summary>
        /// Returns the child pairs of parent without attaching them. Children are bucketed by group
        /// key and matched only within their bucket, and each bucket keeps the original child
        /// order. Buckets are visited in HashSet order, so results across groups don't follow the
        /// children's order.
        /// </summary>
        private async Task<List<DiffPair>> ProcessChildrenAsync(DiffPair parent) {
            var results = new List<DiffPair>();
            IEnumerable<DiffRepositoryItem> diffLeftChildItems = await GetDiffItemChildrenAsync(parent.Left, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
            List<DiffRepositoryItem> allLeftChildren = new List<DiffRepositoryItem>(diffLeftChildItems);
            var rightChildren = new List<DiffRepositoryItem>(await GetDiffItemChildrenAsync(parent.Right, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false));
            HashSet<DiffGroupKey> diffGroupKeys = new HashSet<DiffGroupKey>(allLeftChildren.Select(o => o.GroupKey).Concat(rightChildren.Select(o => o.GroupKey)));
            ILookup<DiffGroupKey, DiffRepositoryItem> leftChildrenLookup = allLeftChildren.ToLookup(o => o.GroupKey);
            ILookup<DiffGroupKey, DiffRepositoryItem> rightChildrenLookup = rightChildren.ToLookup(o => o.GroupKey);
            foreach(DiffGroupKey key in diffGroupKeys) {
                var leftChildren = new List<DiffRepositoryItem>();
                if(leftChildrenLookup.Contains(key)) {
                    leftChildren.AddRange(new List<DiffRepositoryItem>(leftChildrenLookup[key]));
                }
                var rightChildren2 = new List<DiffRepositoryItem>();
                if(rightChildrenLookup.Contains(key)) {
                    rightChildren2.AddRange(new List<DiffRepositoryItem>(rightChildrenLookup[key]));
                }
                // Each round compares the two list heads. If the left head equals a right entry at
                // index k > 0, the k right entries before it become right-only pairs. Otherwise,
                // if the right head equals a left entry at index k, the k left entries before it
                // become left-only pairs; if neither head is found, both become one-sided pairs.
                // For example, left [A, B] and right [X, A] finds A at index 1, emits X
                // right-only, pairs A with A, and leaves B for the leftover step.
                while(leftChildren.Count > 0 && rightChildren2.Count > 0) {
                    DiffRepositoryItem leftChild = leftChildren[0];
                    DiffRepositoryItem rightChild = rightChildren2[0];
                    _cancelToken.ThrowIfCancellationRequested();
                    UpdateStatus(leftChild.Item, rightChild.Item);
                    bool addCurrentChildren = false;
                    var diffResult = await TryGetSameItemInListAsync(leftChild, rightChildren2);
                    var matchIndex = diffResult.ItemAtIndex;
                    var cmpResult = diffResult.CompareResult;
                    if(diffResult.Success) {
                        if(matchIndex == 0) {
                            addCurrentChildren = true;
                        } else {
                            // Once the k skipped entries are removed, the match sits at the head,
                            // so rightChild is refreshed to it before pairing.
                            results.AddRange(GenerateNonExistentChildItems(parent, rightChildren2, matchIndex, leftIsMissing: true));
                            rightChildren2.RemoveRange(0, matchIndex);
                            rightChild = rightChildren2[0];
                            addCurrentChildren = true;
                        }
                    } else {
                        diffResult = await TryGetSameItemInListAsync(rightChild, leftChildren);
                        matchIndex = diffResult.ItemAtIndex;
                        cmpResult = diffResult.CompareResult;
                        if(diffResult.Success) {
                            results.AddRange(GenerateNonExistentChildItems(parent, leftChildren, matchIndex, leftIsMissing: false));
                            leftChildren.RemoveRange(0, matchIndex);
                            leftChild = leftChildren[0];
                            addCurrentChildren = true;
                        } else {
                            results.Add(new DiffPair(parent, leftChild, null));
                            results.Add(new DiffPair(parent, null, rightChild));
                        }
                    }
                    // The pair's flag is true only when the match was
                    // EqualWithConfigurationDifferences.
                    if(addCurrentChildren) {
                        results.Add(new DiffPair(parent, leftChild, rightChild, cmpResult == DiffResultType.EqualWithConfigurationDifferences));
                    }
                    // Both heads are consumed whether paired or emitted one-sided, so every round
                    // shrinks both lists.
                    leftChildren.RemoveAt(0);
                    rightChildren2.RemoveAt(0);
                    // Any non-Equal result, including configuration-only differences and unmatched
                    // heads (NotEqual), flags parent and its ancestors.
                    if(cmpResult != DiffResultType.Equal) {
                        SetAllParentsAsDescendantChildrenHavingDifferences(parent);
                    }
                }
                if(leftChildren.Count == 0 && rightChildren2.Count == 0) {
                    continue;
                }
                // The loop ends when either list is empty, so at most one list still has entries;
                // all of them become one-sided pairs and the parent is flagged.
                bool usingLeftList = leftChildren.Count > 0;
                var addList = (usingLeftList ? leftChildren : rightChildren2);
                foreach(DiffRepositoryItem child in addList) {
                    DiffPair diffPair = (usingLeftList ? new DiffPair(parent, child, null) : new DiffPair(parent, null, child));
                    results.Add(diffPair);
                }
                SetAllParentsAsDescendantChildrenHavingDifferences(parent);
            }
            return results;
        }

        /// <summary>
        /// Marks firstParent and walks up, stopping at the first ancestor already marked. Marks
        /// made here always run up to the root or to a marked ancestor, so an already marked
        /// firstParent needs nothing more.
        /// </summary>
        private void SetAllParentsAsDescendantChildrenHavingDifferences(DiffPair firstParent) {
            if(!firstParent.DescendantChildrenHasDifferences) {
                firstParent.DescendantChildrenHasDifferences = true;
                for(DiffPair parent = firstParent.Parent; parent != null; parent = parent.Parent) {
                    if(parent.DescendantChildrenHasDifferences) {
                        break;
                    }
                    parent.DescendantChildrenHasDifferences = true;
                }
            }
        }

        /// <summary>
        /// Walks the ancestors comparing IDs on the left side when the pair has one, else on the
        /// right. A pair that repeats an item already above it gets no children, so that subtree is
        /// not walked again.
        /// </summary>
        private bool IsParentOfSelf(DiffPair item) {
            for(DiffPair parent = item.Parent; parent != null; parent = parent.Parent) {
                if(item.Left != null) {
                    if(parent.Left.ID == item.Left.ID) {
                        return true;
                    }
                }else if(item.Right != null && parent.Right.ID == item.Right.ID) {
                    return true;
                }
            }
            return false;
        }

        private IEnumerable<DiffPair> GenerateNonExistentChildItems(DiffPair parent, IEnumerable<DiffRepositoryItem> children, bool leftIsMissing) {
            return GenerateNonExistentChildItems(parent, children, children.Count(), leftIsMissing);
        }

        /// <summary>
        /// Makes one-sided pairs for the first count children. Only the present side's variable is
        /// assigned, so the other side stays null in every pair: leftIsMissing true with count 2
        /// over [X, Y, Z] gives (null, X) and (null, Y).
        /// </summary>
        private IEnumerable<DiffPair> GenerateNonExistentChildItems(DiffPair parent, IEnumerable<DiffRepositoryItem> children, int count, bool leftIsMissing) {
            var list = new List<DiffPair>();
            DiffRepositoryItem left = null, right = null;
            for(int i = 0; i < count; i++) {
                if(leftIsMissing) {
                    right = children.ElementAt(i);
                }else {
                    left = children.ElementAt(i);
                }
                var item = new DiffPair(parent, left, right);
                list.Add(item);
            }
            return list;
        }

        // Loops through the items in the itemList list looking for an item that is equal to item.
        private async Task<TryGetSameItemInListAsyncResult> TryGetSameItemInListAsync(DiffRepositoryItem item, List<DiffRepositoryItem> itemList) {
            int workIndex = 0;
            while (workIndex < itemList.Count)
            {
                DiffResultType diffCompareResult = await item.DiffCompareAsync(itemList[workIndex]);
                if (diffCompareResult == DiffResultType.Equal || diffCompareResult == DiffResultType.EqualWithConfigurationDifferences)
                {
                    return new TryGetSameItemInListAsyncResult(success: true, workIndex, diffCompareResult);
                }
                workIndex++;
            }
            // No entry matched, so this returns index -1 and NotEqual, which callers treat as an
            // unmatched head.
            return new TryGetSameItemInListAsyncResult(success: false, -1, DiffResultType.NotEqual);
        }

        /// <summary>
        /// Each child's path is the parent's full path plus the child item, so DiffCompareAsync
        /// later sees the child's ancestors; the child's group key is carried over.
        /// </summary>
        private async Task<IEnumerable<DiffRepositoryItem>> GetDiffItemChildrenAsync(DiffRepositoryItem diffItem, CancellationToken cancellation) {
            List<DiffRepositoryItem> list = new List<DiffRepositoryItem>();
            Common.Core.Repository.Items.IRepositoryItem[] parentPathItemList = diffItem.ItemPath.PathItems;
            foreach (DiffRepositoryChildItem child in await diffItem.Item.GetDiffChildrenAsync(cancellation)
                                                             .ConfigureAwait(continueOnCapturedContext: false))
            {
                RepositoryPath childPath = new RepositoryPath(
                    diffItem.Repository,
                    parentPathItemList.Concat(child.Item.AsEnumerable<RepositoryItem>()));

                list.Add(new DiffRepositoryItem(childPath, child.GroupKey));
            }
            return list;
        }

        private void UpdateStatus(RepositoryItem leftItem, RepositoryItem rightItem) {
            if(_fnStatusCallback != null) {
                _fnStatusCallback(leftItem, rightItem);
            }
        }
    }
}

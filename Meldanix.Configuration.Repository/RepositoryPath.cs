using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents a path between <see cref="IRepositoryItem" />'s. Each <see cref="IRepositoryItem" />
    /// in the path is a 'step' between the root <see cref="IRepositoryItem" />
    /// and the last <see cref="IRepositoryItem" />.
    /// </summary>
    public class RepositoryPath : INotifyPropertyChanged, IEnumerable<IRepositoryItem>
    {
        /// <summary>
        /// Passed to StopExploring so a caller can decide on the current item and its breadth-first
        /// distance from the root, where the root is 0.
        /// </summary>
        public class ExploreState
        {
            internal ExploreState(IRepositoryItem item, int depth)
            {
                Item = item;
                Depth = depth;
            }
            public IRepositoryItem Item { get; private set; }
            public int Depth { get; private set; }
        }

        private readonly Repository _repository;
        private readonly List<IRepositoryItem> _items;
        private readonly WeakEventListener<EventArgs>
                                                _nameChangedEventHandler;

        private bool _isListeningForNameChangedEvent;
        private string _pathText;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryPath"/> class.
        /// </summary>
        /// <param name="repository">The <see cref="Repository"/> to initialize for.</param>
        /// <param name="items">The items that make up the path.</param>
        public RepositoryPath(Repository repository, IEnumerable<IRepositoryItem> items)
        {
            _repository = repository;
            // Copied to a list so later changes to the source enumeration do not change this path,
            // and so Count and indexing are cheap.
            _items = items.ToList();
            // A weak listener keeps the repository items' name-changed events from holding this
            // path alive.
            _nameChangedEventHandler =
                new WeakEventListener<EventArgs>(RepositoryItemNameChanged);
        }

        /// <summary>
        /// The Repository this path belongs to.
        /// </summary>
        public Repository Repository
        {
            get { return _repository; }
        }

        /// <summary>
        /// The first item in the path.
        /// </summary>
        public IRepositoryItem RootRepositoryItem
        {
            get { return _items.FirstOrDefault(); }
        }

        /// <summary>
        /// The last item in the path.
        /// </summary>
        public IRepositoryItem TargetRepositoryItem
        {
            get { return _items.LastOrDefault(); }
        }

        /// <summary>
        /// The second to last item in the path.
        /// </summary>
        public IRepositoryItem ParentOfTargetRepositoryItem
        {
            get {
                // A path of one item has no parent of its target, so null is returned rather than
                // the root.
                if (_items.Count > 1)
                {
                    return _items[_items.Count - 2];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The path of all repository items. Each item is separated by an arrow.
        /// </summary>
        public string PathText
        {
            get
            {
                // The cached text stays until an item's name changes, which sets it back to null.
                if (_pathText != null)
                {
                    return _pathText;
                }
                // Blocks the calling thread until the async display names resolve; on a UI thread
                // this waits on the async work.
                return AsyncUtils.RunSynchronously(GetPathTextAsync);
            }
        }

        public async Task<string> GetPathTextAsync()
        {
            if (_pathText != null)
            {
                return _pathText;
            }
            await InitializePathTextAsync();
            return _pathText;
        }

        /// <summary>
        /// All the items contained within the path.
        /// </summary>
        public IRepositoryItem[] PathItems
        {
            get { return _items.ToArray(); }
        }

        /// <summary>
        /// The number of elements contained within the path.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Creates a path object by appending the specified item
        /// to the specified path to item enumeration.
        /// </summary>
        /// <param name="pathToItem">The items that lead to the target item.</param>
        /// <param name="item">The target item.</param>
        /// <returns>A <see cref="RepositoryPath"/> to the target item.</returns>
        public static RepositoryPath CreatePath(IEnumerable<RepositoryItem> pathToItem,
                                                RepositoryItem item)
        {
            // The new path takes its repository from the target item, not from the items leading
            // to it.
            return new RepositoryPath(item.Repository,
                                     pathToItem.Concat(item.AsEnumerable()));
        }

        /// <summary>
        /// Creates a copy of the current path without the first item in it.
        /// </summary>
        /// <returns>A copy of the current path without the first item in it.
        /// Null if the current path has no elements.</returns>
        public RepositoryPath CreatePathWithoutFirstItem()
        {
            var item = new List<IRepositoryItem>(_items);
            if (item.Count > 0)
            {
                item.RemoveAt(0);
                return new RepositoryPath(_repository, item);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a copy of the current path without the last item in it.
        /// </summary>
        /// <returns>A copy of the current path without the last item in it.
        /// Null if the current path has no elements.</returns>
        public RepositoryPath CreatePathWithoutLastItem()
        {
            var item = new List<IRepositoryItem>(_items);
            if (item.Count > 0)
            {
                item.RemoveAt(item.Count - 1);
                return new RepositoryPath(_repository, item);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether the specified item is contained within this path.
        /// </summary>
        /// <param name="item">The item to check for.</param>
        /// <returns>True if the item is contained within this path, false otherwise.</returns>
        public bool Contains(RepositoryItem item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Determines whether the paths contain the same items in the same order.
        /// </summary>
        /// <param name="first">The first path to compare.</param>
        /// <param name="second">The second path to compare.</param>
        /// <returns>True if both paths contain the same items in the same order, false otherwise.</returns>
        public static bool IsSamePath(RepositoryPath first, RepositoryPath second)
        {
            // Different lengths cannot match, which also keeps the paired walk below from stopping
            // early on one side.
            if (first.Count != second.Count)
                return false;

            using (IEnumerator<IRepositoryItem> firstEnum = first.GetEnumerator())
            using (IEnumerator < IRepositoryItem > secondEnum = second.GetEnumerator())
            {
                // The counts are equal, so both enumerators run out together.
                while (firstEnum.MoveNext() && secondEnum.MoveNext())
                {
                    // Items are compared by reference, not by equality, so two distinct item
                    // objects with the same content count as different.
                    if (!ReferenceEquals(firstEnum.Current, secondEnum.Current))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the shortest path of <see cref="IRepositoryItem"/>'s from the top of the Repository
        /// to the specified child <see cref="IRepositoryItem"/>. The last item in the path will be the specified child item.
        /// </summary>
        /// <param name="child">The child <see cref="IRepositoryItem"/> to get the path to.</param>
        /// <param name="cancellation">Used to cancel this operation.</param>
        /// <returns>The shortest path from the top of the Repository to the specified child <see cref="IRepositoryItem"/>.
        /// If there is no path found, an empty <see cref="RepositoryPath"/> will be returned.</returns>
        public static Task<RepositoryPath> GetShortestPathAsync(RepositoryItem child, CancellationToken cancellation = default)
        {
            // Climbing through parents stops at the first item with no parents. Breadth-first
            // order makes that the top item nearest the child.
            Func<ExploreState, Task<bool>> StopExploring = async state =>
            {
                var parents = await state.Item.GetParentsAsync<IRepositoryItem>(CancellationToken.None);
                return !parents.Any();
            };
            // Cancellation is not passed on; the token given to this method is not observed.
            return ExploreAsync(child, RepositoryPathFollow.Parents, StopExploring: StopExploring);
        }

        /// <summary>
        /// Gets the shortest path between the top <see cref="RepositoryItem" /> and the specified 
        /// target item. 
        /// </summary>
        /// <param name="fromItem">The item to get the path from.</param>
        /// <param name="targetItem">The item to get the path to.</param>
        /// <param name="direction">Specifies the direction to explore.</param>
        /// <returns>If the shortest path isn't found after a breadth first search, an empty path will 
        /// be returned. Otherwise, the shortest path will be returned. </returns>
        public static async Task<RepositoryPath> GetShortestPathAsync(RepositoryItem fromItem, RepositoryItem targetItem,
            RepositoryPathFollow direction = RepositoryPathFollow.Children)
        {
            // Stops as soon as the target is dequeued, so the result is the route to it rebuilt
            // from the predecessors.
            Func<ExploreState, Task<bool>> StopExploring = state => Task.FromResult(ReferenceEquals(state.Item, targetItem));
            var result = await ExploreAsync(fromItem, direction, StopExploring: StopExploring);

            // When the target is reached, the explored result is the route to it. If the target was
            // never reached, an empty path is returned instead.
            if (result.Contains(targetItem))
            {
                return result;
            }
            else
            {
                return new RepositoryPath(fromItem.Repository, Enumerable.Empty<RepositoryItem>());
            }
        }

        /// <summary>
        /// Gets all possible paths between two <see cref="RepositoryItem" />'s. 
        /// 
        /// An example of use for this method is for determining the path to a given Repository
        /// item in the tree. Since a given Repository item may have multiple parents, multiple
        /// paths could access that item
        /// </summary>
        /// <param name="targetNode">The item to get the paths to.</param>
        /// <param name="rootNode">The item to start the search at, defaults to the root node of the Repository.</param>
        /// <param name="direction">Specifies the direction to explore</param>
        /// <returns>An enumeration of all the possible paths between the specified
        /// two items.</returns>
        public static IEnumerable<RepositoryPath> GetAllPaths(RepositoryItem targetNode,
            RepositoryItem rootNode = null, 
            RepositoryPathFollow direction = RepositoryPathFollow.Parents)
        {
            return AsyncUtils.RunSynchronously(() => GetAllPathsAsync(targetNode, rootNode, direction));
        }

        /// <summary>
        /// Gets all possible paths between two <see cref="RepositoryItem" />'s. 
        /// 
        /// An example of use for this method is for determining the path to a given Repository
        /// item in the tree. Since a given Repository item may have multiple parents, multiple
        /// paths could access that item
        /// </summary>
        /// <param name="targetNode">The item to get the paths to.</param>
        /// <param name="rootNode">The item to start the search at, defaults to the root node of the Repository.</param>
        /// <param name="direction">Specifies the direction to explore</param>
        /// <returns>An enumeration of all the possible paths between the specified
        /// two items.</returns>
        public static async Task<IEnumerable<RepositoryPath>> GetAllPathsAsync(RepositoryItem targetNode,
            RepositoryItem rootNode = null,
            RepositoryPathFollow direction = RepositoryPathFollow.Parents)
        {
            var resultList = new List<RepositoryPath>();
            var currPath = new Stack<IRepositoryItem>();

            // The recursion fills and empties currPath itself, so after a full run the stack is
            // empty and the check below adds nothing.
            var paths = await GetAllPathsImplAsync(targetNode, rootNode, direction, currPath, null, CancellationToken.None);
            foreach (var path in paths)
            {
                // Empty paths are dropped so callers see only paths that contain items.
                if (path.HasItems())
                {
                    resultList.Add(new RepositoryPath(targetNode.Repository, path));
                }
            }

            if (currPath.HasItems())
            {
                resultList.Add(new RepositoryPath(targetNode.Repository, currPath));
            }

            return resultList;
        }

        private static async Task<IEnumerable<IEnumerable<IRepositoryItem>>> GetAllPathsImplAsync(IRepositoryItem currItem,
            RepositoryItem rootNode, RepositoryPathFollow direction,
            Stack<IRepositoryItem> currPath,
            Func<IRepositoryItem, bool> fnExplore,
            CancellationToken cancellation)
        {
            if (currItem == null)
            {
                throw new ArgumentNullException("CurrentItem");
            }

            var resultList = new List<IEnumerable<IRepositoryItem>>();

            if (fnExplore != null)
            {
                if (!fnExplore(currItem))
                    return resultList;
            }

            // An item already on the current route closes a cycle, so this branch ends with no
            // paths rather than recursing without end.
            if (currPath.Contains(currItem))
            {
                return resultList;
            }

            currPath.Push(currItem);

            // Duplicates are removed so an item listed twice as a relation does not produce the
            // same path twice.
            var relation = direction == RepositoryPathFollow.Children
                                            ? (await currItem.GetChildrenAsync(cancellation)).Distinct()
                                            : (await currItem.GetParentsAsync<IRepositoryItem>(cancellation)).Distinct();

            // Recursion stops at rootNode even if it has more relations, so each path ends at the
            // root.
            if (relation.HasItems() && !ReferenceEquals(currItem, rootNode))
            {
                foreach (var item in relation)
                {
                    var paths = await GetAllPathsImplAsync(item, rootNode, direction, currPath, fnExplore, cancellation);
                    foreach (var path in paths)
                    {
                        resultList.Add(path);
                    }
                }
            }
            else if (ReferenceEquals(currItem, rootNode) || rootNode == null)
            {
                // Stack ToArray lists the newest item first, so each path runs from the end
                // reached back to the target item. For parent direction with target T, parent P
                // and root R, the path is R, P, T.
                resultList.Add(currPath.ToArray());
            }

            // Popping on the way out restores the route for sibling branches, so the shared stack
            // can be reused without copying.
            currPath.Pop();

            return resultList;
        }

        /// <summary>
        /// Explores a Repository tree and environment for items with a breadth first search.
        /// </summary>
        /// <param name="root">The root item to start exploring at.</param>
        /// <param name="direction">Specifies the direction to explore.</param>
        /// <param name="CanExploreItem">A predicate to determine when to continue exploring, if it returns false, 
        /// the item and its children will not get explored any further.
        /// 
        /// If it returns true, it will continue exploring.
        /// 
        /// If no value is specified, the entire tree will be explored.</param>
        /// <param name="StopExploring">A predicate to determine when to stop exploring items after an item has been explored.
        /// If this method returns true, the search will be stopped and the entire result is returned.
        /// 
        /// If no value is specified, the entire tree will be explored, and the result will not be returned into more than on <see cref="RepositoryPath" />.
        /// </param>
        /// <returns></returns>
        internal static RepositoryPath Explore(RepositoryItem root, RepositoryPathFollow direction,
            Func<IRepositoryItem, bool> CanExploreItem = null, Func<ExploreState, bool> StopExploring = null)
        {
            // A SortedDictionary needs the items to be comparable, or to have a comparer; the
            // entries also act as the visited set.
            var predecessor = new SortedDictionary<IRepositoryItem, Predecessor>();
            var unexploredItems = new Queue<IRepositoryItem>();

            unexploredItems.Enqueue(root);
            predecessor.Add(root, new Predecessor(null, 0));

            while (unexploredItems.Count != 0)
            {
                var currentNode = unexploredItems.Dequeue();

                // The stop test runs before the item is expanded, so the item that stops the
                // search is in the result but its relations are not added.
                if (StopExploring != null && StopExploring(new ExploreState(currentNode, predecessor[currentNode].Distance)))
                {
                    break;
                }

                if (CanExploreItem == null || CanExploreItem(currentNode))
                {
                    var relations = direction == RepositoryPathFollow.Parents ? currentNode.GetParents() : currentNode.GetChildren();

                    foreach (var relation in relations)
                    {
                        // Only the first discovery is recorded. In breadth-first order that gives
                        // each item its shortest distance from the root.
                        if (!predecessor.ContainsKey(relation))
                        {
                            unexploredItems.Enqueue(relation);
                            var distance = predecessor[currentNode].Distance + 1;
                            predecessor.Add(relation, new Predecessor(currentNode, distance));
                        }
                    }
                }
            }
            IEnumerable<IRepositoryItem> visitedPath;

            switch (direction)
            {
                case RepositoryPathFollow.Children:
                    // The result holds every visited item sorted by distance, not the single route
                    // to one item. Items at the same distance keep the dictionary's sorted order.
                    visitedPath = predecessor.OrderBy(kvp => kvp.Value.Distance).Select(kvp => kvp.Key);
                    break;
                case RepositoryPathFollow.Parents:
                default:
                    // Following parents, the farthest ancestors come first, so the path reads from
                    // the top down to the root item.
                    visitedPath = predecessor.OrderByDescending(kvp => kvp.Value.Distance).Select(kvp => kvp.Key);
                    break;
            }

            return new RepositoryPath(root.Repository, visitedPath);
        }

        /// <summary>
        /// Explores a Repository tree and environment for items with a breadth first search.
        /// </summary>
        /// <returns></returns>
        internal static async Task<RepositoryPath> ExploreAsync(RepositoryItem root, RepositoryPathFollow direction,
            Func<IRepositoryItem, Task<bool>> CanExploreItem = null, Func<ExploreState, Task<bool>> StopExploring = null)
        {
            // Mirrors Explore, but awaits the predicates and relation lookups, and returns only the
            // route when stopped. The two must otherwise be kept in step.
            var predecessor = new SortedDictionary<IRepositoryItem, Predecessor>();
            IRepositoryItem stoppedAt = null;
            var unexploredItems = new Queue<IRepositoryItem>();

            unexploredItems.Enqueue(root);
            predecessor.Add(root, new Predecessor(null, 0));

            while (unexploredItems.Count != 0)
            {
                var currentNode = unexploredItems.Dequeue();

                if (StopExploring != null && await StopExploring(new ExploreState(currentNode, predecessor[currentNode].Distance)))
                {
                    stoppedAt = currentNode;
                    break;
                }

                if (CanExploreItem == null || await CanExploreItem(currentNode))
                {
                    // Relation lookups ignore cancellation, so an exploration cannot be stopped
                    // partway through.
                    var relations = direction == RepositoryPathFollow.Parents ? (await currentNode.GetParentsAsync<IRepositoryItem>(CancellationToken.None)) : (await currentNode.GetChildrenAsync(CancellationToken.None));

                    foreach (var relation in relations)
                    {
                        if (!predecessor.ContainsKey(relation))
                        {
                            unexploredItems.Enqueue(relation);
                            var distance = predecessor[currentNode].Distance + 1;
                            predecessor.Add(relation, new Predecessor(currentNode, distance));
                        }
                    }
                }
            }
            IEnumerable<IRepositoryItem> visitedPath;

            if (stoppedAt != null)
            {
                // The route is rebuilt from the predecessors, from the stopping item back to the root.
                var route = new List<IRepositoryItem>();
                for (var step = stoppedAt; step != null; step = predecessor[step].RepositoryItem)
                {
                    route.Add(step);
                }
                if (direction == RepositoryPathFollow.Children)
                {
                    route.Reverse();
                }
                return new RepositoryPath(root.Repository, route);
            }

            switch (direction)
            {
                case RepositoryPathFollow.Children:
                    visitedPath = predecessor.OrderBy(kvp => kvp.Value.Distance).Select(kvp => kvp.Key);
                    break;
                case RepositoryPathFollow.Parents:
                default:
                    visitedPath = predecessor.OrderByDescending(kvp => kvp.Value.Distance).Select(kvp => kvp.Key);
                    break;
            }

            return new RepositoryPath(root.Repository, visitedPath);
        }

        private async Task InitializePathTextAsync()
        {
            // The lock and flag make sure each item gets the name-changed listener only once, even
            // when the text is rebuilt on many threads.
            lock (_items)
            {
                if (!_isListeningForNameChangedEvent)
                {
                    _isListeningForNameChangedEvent = true;
                    foreach (RepositoryItem item in _items)
                    {
                        RepositoryItemNameChangedEventManager.AddListener(item, _nameChangedEventHandler);
                    }
                }
            }

            // The capacity is a rough guess of eight characters per item, for example 24 for three
            // items. The builder grows beyond it when needed.
            var sb = new System.Text.StringBuilder(_items.Count * 8);

            for (int i = 0; i < _items.Count; ++i)
            {
                sb.Append(await _items[i].GetDisplayNameAsync());

                if (i != _items.Count - 1)
                {
                    // With items A, B and C the text is "A » B » C", and there is no separator
                    // after the last item.
                    sb.Append(" » ");
                }
            }
            // Written without the lock. Concurrent first calls may each build the text, and the
            // last one to finish is kept.
            _pathText = sb.ToString();
        }

        void RepositoryItemNameChanged(object sender, EventArgs args)
        {
            // Clearing the cache makes the next read rebuild the text from the current display
            // names.
            _pathText = null;
            // Only PathTextChanged is raised here; PropertyChanged is not raised for PathText.
            OnPathTextChanged();
        }

        public override string ToString()
        {
            // This can block while display names load, since PathText runs the async build
            // synchronously.
            return PathText;
        }

        /// <summary>
        /// Raised when the PathText property has changed
        /// </summary>
        public event EventHandler PathTextChanged;

        protected void OnPathTextChanged()
        {
            if (PathTextChanged != null)
            {
                PathTextChanged(this, EventArgs.Empty);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IEnumerator<IRepositoryItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A class for storing metadata information about related <see cref="RepositoryItem"/> objects.
        /// </summary>
        private class Predecessor
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RepositoryPath.Predecessor" /> class.
            /// </summary>
            internal Predecessor(IRepositoryItem item, int distance)
            {
                RepositoryItem = item;
                Distance = distance;
            }

            /// <summary>
            /// The related RepositoryItem.
            /// </summary>
            public IRepositoryItem RepositoryItem { get; private set; }

            /// <summary>
            /// Distance from the root node of the path
            /// the <see cref="RepositoryPath.Predecessor.RepositoryItem"/> is at.
            /// </summary>
            public int Distance { get; private set; }

            public override string ToString()
            {
                return string.Format("{0}, Distance: {1}", RepositoryItem, Distance);
            }
        }
    }
}

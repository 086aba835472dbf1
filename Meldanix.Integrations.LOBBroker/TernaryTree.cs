using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;


namespace Meldanix.Integrations.LOBBroker
{
	//	Implementation notes:
	//		1)	This could (and probably should) be implemented as an IDictionary.  I 
	//				chose not to though because the various methods are abstracted to allow 
	//				for (future) tuning and/or expansion with out invalidating dependent assemblies.	
	//		2)	It was important to implement a full search for the NumWare dictionary 
	//				because of the decisions made with respect to node layout when processing
	//				abbreviations.  If we change the abbreviation implementation so that the tree
	//				is further differentiated between tokens separated by whitespace then a 'key'
	//				based search will work.
	/// <summary>
	/// Implements a "ternary-tree".  A ternary tree is a hybrid between a binary tree
	///		and a trie that should provide improved speed over a binary tree for string 
	///		based insertions and searches.
	/// The basic node structure and references to construct the algorithm came from
	///		the iLiveSearch Microsoft Research website main page and the following paper: 
	///		http://www.ddj.com/architect/184410528
	/// Various searches are provided along with the 'dump' function as a means to visually
	///		check the structure of the tree at any given time.
	/// </summary>
	/// <typeparam name="T">The type which we will store which 'values' in this tree</typeparam>
	public class TernaryTree<T>:ICollection where T:class
	{
		#region Data

		/// <summary>
		/// Padding source for Indent. A dump deeper than this string's length divided by four
		/// levels makes Substring throw.
		/// </summary>
		static string	_spaces =
			"                                                                                                                                                                                                        ";

		Node _root;
		bool _bCaseSensitiveKeys = true;
		bool _bNumericKeys;
		int _nodeIdentity = 1;
		/// <summary>
		/// Counts only inserts that stored data, so priming nodes and null-data inserts leave it
		/// unchanged.
		/// </summary>
		internal int _numNodes = 0;
		object _syncObject = new object();

		#endregion

		#region Construction, destruction

		/// <summary>
		/// Constructor to simply construct (say that ten times fast) our ternary tree
		/// object.
		/// </summary>
		public TernaryTree (bool bCaseSensitiveKeys, bool bNumericKeys = false)
		{
			_bCaseSensitiveKeys = bCaseSensitiveKeys;
			_bNumericKeys = bNumericKeys;

			// Construct our search tree with faked-in entries used for abbreviations
			//	(at least the NumWare dictionary)
			PrimeTree ();
		}

		public void Clear ()
		{
			// Reset must re-run priming, because Clear leaves _root in place with emptied fields
			// rather than nulling it.
			ClearNode (_root);
			_numNodes = 0;
			PrimeTree ();
		}

		static void ClearNode (Node startNode)
		{
			if (startNode != null)
			{
				if (startNode._leftChild != null)
				{
					ClearNode (startNode._leftChild);
					startNode._leftChild = null;
				}

				if (startNode._matchChild != null)
				{
					ClearNode (startNode._matchChild);
					startNode._matchChild = null;
				}

				if (startNode._rightChild != null)
				{
					ClearNode (startNode._rightChild);
					startNode._rightChild = null;
				}

				if (startNode._data != null)
					startNode._data.Clear ();
				startNode._char = (char)0;
				startNode._fullKey = null;
				startNode._index = 0;
				startNode._leftChildDepth = 0;
				startNode._rightChildDepth = 0;
				startNode._matchChildDepth = 0;
			}
		}

		#endregion

		#region Miscellaneous

		/// <summary>
		/// Simply sends an index string to the tree for insertion.
		/// </summary>
		/// <param name="indexStr"></param>
		protected void InsertIndexNode (string indexStr)
		{
			// Null data means SetData stores nothing, so the node gets no full key and adds
			// nothing to Count.
			Insert (indexStr, 0, ref _root, null, null);
		}

		/// <summary>
		/// Prime our ternary tree with some faked-in nodes for the sake of abbreviations.
		/// </summary>
		protected void PrimeTree ()
		{
			// Numeric keys take precedence, so case-insensitive numeric trees get only the numeric
			// primer keys.
			if (_bNumericKeys)
			{
				InsertIndexNode ("5");
				InsertIndexNode ("2");
				InsertIndexNode ("0");
				InsertIndexNode ("7");
				InsertIndexNode ("05");
			}
			else if (!_bCaseSensitiveKeys)
			{
				// Primer keys are inserted in this order to shape the top of the tree. Changing
				// the order changes node layout and the IDs shown by DumpTree.
				InsertIndexNode ("M");
				InsertIndexNode ("F");
				InsertIndexNode ("Mi");
				InsertIndexNode ("THE");
				InsertIndexNode ("A");
				InsertIndexNode ("H");
				InsertIndexNode ("R");
				InsertIndexNode ("W");
				InsertIndexNode ("Am");
				InsertIndexNode ("Hi");
				InsertIndexNode ("Ri");
				InsertIndexNode ("The Mi");
				InsertIndexNode ("Wi");
			}
		}

		#endregion

		#region Insertion

		/// <summary>
		/// Recursive insert of a search key and data into the basic ternary tree.
		/// </summary>
		/// <param name="searchKey"></param>
		/// <param name="strPos"></param>
		/// <param name="node"></param>
		/// <param name="data"></param>
		protected void Insert(string searchKey, int strPos, ref Node node, string fullKey, T data)
		{
			//	Check for a leaf node
			if (node == null)
			{
				//	If the 'char' argument for the node to create is NULL then
				//		we treat it as a leaf
				node = new Node (searchKey [strPos], ref _nodeIdentity);
			}

			// Char difference decides the branch. For example 'B' - 'A' = 1 goes right, and the
			// same char with more key left descends through the match child.
			int cmp = searchKey [strPos] - node._char;

			if (cmp < 0)
			{
				// Depth counters only increase. They count inserts that passed through each
				// branch, not real subtree depth.
				node._leftChildDepth++;
				Insert (searchKey, strPos, ref node._leftChild, fullKey, data);
			}
			else if (cmp > 0)
			{
				node._rightChildDepth++;
				Insert (searchKey, strPos, ref node._rightChild, fullKey, data);
			}
			else
			{
				//	Check for one past the end
				if (strPos + 1 == searchKey.Length)
				{
					// A repeated key appends to the same node's list, so one key can hold several
					// values.
					node.SetData (data, fullKey);
					if (data != null)
						_numNodes++;
				}
				else
				{
					node._matchChildDepth++;
					Insert (searchKey, strPos + 1, ref node._matchChild, fullKey, data);
				}
			}
		}

		public void Insert(string keyString, T data)
		{
			// Empty or whitespace keys are rejected, because the recursive insert indexes the
			// first char unconditionally.
			if (String.IsNullOrWhiteSpace (keyString))
				throw new ArgumentException ();

			// The tree stores the upper-cased form but remembers the caller's original spelling as
			// the full key.
			string searchKeyString = _bCaseSensitiveKeys ? keyString : keyString.ToUpperInvariant ();
			Insert (searchKeyString, 0, ref _root, keyString, data);
		}

		#endregion

		#region Searching

		protected class Node
		{
			internal char _char;
			internal string _fullKey;
			internal Node _leftChild;
			internal Node _rightChild;
			internal Node _matchChild;
			internal int _leftChildDepth;
			internal int _rightChildDepth;
			internal int _matchChildDepth;
			internal List<T> _data;
			internal int _index;

			internal Node(char ch, ref int masterCounter)
			{
				_char = ch;
                // Interlocked gives each node a distinct ID even if constructors run concurrently.
                // The counter starts at 1, so the first ID is 2.
                _index = Interlocked.Increment(ref masterCounter);
			}

			/// <summary>
			/// A node ends a key only once data was stored at it. Nodes created with null data stay
			/// intermediate.
			/// </summary>
			internal bool IsEndOfKey
			{
				get
				{
					return _fullKey != null;
				}
			}

			internal string FullKey
			{
				get
				{
					return _fullKey;
				}
			}

			/// <summary>
			/// Set the node so that it can act as terminator for the data-string
			/// provided.  Only leaf nodes should be so flagged since it is possible
			/// for mid-nodes to also act as a leaf node.
			/// If no data is provided this function does nothing.
			/// </summary>
			/// <param name="data"></param>
			/// <param name="fullKeyAtKeyEnd"></param>
			internal void SetData (T data, string fullKeyAtKeyEnd)
			{
				if (data != null)
				{
					_fullKey = fullKeyAtKeyEnd;
					if (_data == null)
						_data = new List<T> ();
					_data.Add (data);
				}
			}

			internal string ToStringShort ()
			{
				return string.Format ("ID:{0}, Char = {1}, Data = {2} {3}",
					_index,
					_char,
					(_data?.Count > 0) ? ("\"" + (_data [0] as string) + "\"") : "No Data",
					IsEndOfKey ? "End of key" : "");
			}

			public override string ToString ()
			{
				return string.Format ("{0}   <   [ Left = {1} ]   ==   [ Match = {2} ]   >   [ Right = {3} ]",
					ToStringShort (),
					_leftChild == null ? "No Left" : _leftChild.ToStringShort (),
					_matchChild == null ? "No Match" : _matchChild.ToStringShort (),
					_rightChild == null ? "No Right" : _rightChild.ToStringShort ());
			}
		}

		/// <summary>
		/// Given 'startNode' spawn recursive calls that will search all child nodes for
		/// matches and call the 'Add' function of the 'foundItems' list for every match.
		/// </summary>
		/// <param name="startNode"></param>
		/// <param name="foundItems"></param>
        private static void TraverseFrom(Node startNode, List<Node> foundItems, bool bBaseOfSearch, int maxExpansionElements)
        {
			// A maxExpansionElements of zero or less means no limit.
			if ((startNode == null) || 
				(maxExpansionElements > 0 && foundItems.Count >= maxExpansionElements))
				return;

			// At the base node, the left and right siblings hold other chars at the same position,
			// not extensions of the prefix, so only the match child is walked.
			if (!bBaseOfSearch)
			{
				if (startNode._leftChild != null)
				{
					TraverseFrom (startNode._leftChild, foundItems, false, maxExpansionElements);
				}
			}

			if (startNode.IsEndOfKey)
			{
				if (maxExpansionElements <= 0 || 
					foundItems.Count < maxExpansionElements)
					foundItems.Add (startNode);
			}

			if (startNode._matchChild != null)
            {
				TraverseFrom(startNode._matchChild, foundItems, false, maxExpansionElements);
            }

			if (!bBaseOfSearch)
			{
				if (startNode._rightChild != null)
				{
					TraverseFrom (startNode._rightChild, foundItems, false, maxExpansionElements);
				}
			}
		}

		/// <summary>
		/// Perform an exact search on our ternary search tree.  If the key is not found the 
		/// returned list will be empty.  If found then whatever objects were previously registered
		/// under the key are returned to the caller.
		/// </summary>
		/// <param name="keyString"></param>
		/// <returns></returns>
		public List<T> ExactSearch (string keyString)
		{
			List<T> results = null;
			Node currNode = NodeSearch (keyString);
			// The returned list is the node's own storage, not a copy, so caller changes alter the
			// tree.
			if (currNode != null && currNode._data != null)
				results = currNode._data;
			else
				results = new List<T> ();

			return results;
		}

		public class SearchStatistics
		{
			public int _comparisons = 0;

			public void Reset ()
			{
				_comparisons = 0;
			}
		}

		protected Node NodeSearch(string keyString, SearchStatistics stats = null)
		{
			if (String.IsNullOrWhiteSpace (keyString))
				throw new ArgumentException ();

			string searchString = _bCaseSensitiveKeys ? keyString : keyString.ToUpperInvariant ();
			int pos = 0;
			Node currNode = _root;

			if (stats != null)
				stats.Reset ();

			while (currNode != null)
			{
				if (stats != null)
					stats._comparisons++;

				// For a non-empty key, pos only advances on a match, so searchString[pos] stays in
				// range until the early return.
				int cmp = searchString [pos] - currNode._char;
				if (cmp < 0)
					currNode = currNode._leftChild;
				else if (cmp > 0)
					currNode = currNode._rightChild;
				else
				{
					//	Did we find an exact match?
					if (++pos == searchString.Length)
						return currNode;

					currNode = currNode._matchChild;
				}
			}

			return null;
		}

		private List<Node> AutoCompleteNodeSearch (string keyString, int maxExpansionElements)
		{
			List<Node> results = new List<Node> ();
			//	Implied starting nodes are any and all that match our starting 
			//		substring.  Once we find it then we need to get any and all 
			//		child end-nodes.
			Node startSubstring = NodeSearch (keyString);
			// A prefix that isn't found yields null, and TraverseFrom returns an empty list for
			// it. Because NodeSearch throws on blank input, an empty prefix can't list everything.
			TraverseFrom (startSubstring, results, true, maxExpansionElements);

			return results;
		}

		public List<T> AutoCompleteSearch (string keyString, int maxExpansionElements)
		{
			List<Node> foundItems = AutoCompleteNodeSearch (keyString, maxExpansionElements);

			List<T> results = new List<T> ();
			// The limit counts nodes, not values, so a node holding several values can push the
			// result past maxExpansionElements.
			foreach (Node node in foundItems)
			{
				//	Make sure to add the data associated with the node because thanks
				//		to the ordering of insert operations a prior node for a substring
				//		may be hit which has no data
				if (node._data != null)
					results.AddRange (node._data);
			}

			return results;
		}

		public List<string> AutoCompleteKeySearch (string keyString,int maxExpansionElements)
		{
			List<Node> foundItems = AutoCompleteNodeSearch (keyString, maxExpansionElements);
			List<string> results = new List<string> ();
			foreach (Node node in foundItems)
			{
				results.Add (node.FullKey);
			}

			return results;
		}
		#endregion

		#region Traversal / Enumeration

		/// <summary>
		/// When Continue is set false during VisitNode, the walk stops after the current value.
		/// </summary>
		public abstract class INodeVisiter
		{
			public INodeVisiter ()
			{
				Continue = true;
			}

			public abstract void VisitNode (T node);

			public bool Continue
			{
				get;set;
			}
		}


		public abstract class INodeCompareAndGather:INodeVisiter
		{
			//	Implementers MUST IMPLEMENT
			public abstract bool IsNodeMatch (T node);

			protected List<T> _results = new List<T> ();

			public List<T> Results
			{
				get
				{
					return _results;
				}
				// Assignments are ignored, so the gathered list cannot be replaced.
				set
				{
				}
			}

			public override void VisitNode (T node)
			{
				if (IsNodeMatch (node))
				{
					_results.Add (node);
				}
			}
		}

		public class AllNodesMatcher:INodeCompareAndGather
		{
			public override bool IsNodeMatch (T node)
			{
				return true;
			}
		}

		/// <summary>
		/// This is a post-order walk. A node's own values are visited after all three subtrees, and
		/// false propagates up to stop the walk.
		/// </summary>
		static bool TraverseAndTestNodes (Node startNode, INodeVisiter visitor)
		{
			//	Implementation note:
			//		Our tree only sets 'lowest' subkey nodes to have data.  Thus
			//			we do a recursive walk and we will hit PartGroups all along
			//			the path as well as PartItems at the end.

			bool bInterestedInMore = true;
			if (startNode != null)
			{
				if (startNode._leftChild != null)
				{
					bInterestedInMore = TraverseAndTestNodes (startNode._leftChild, visitor);
				}

				if (bInterestedInMore && startNode._matchChild != null)
				{
					bInterestedInMore = TraverseAndTestNodes (startNode._matchChild, visitor);
				}

				if (bInterestedInMore && startNode._rightChild != null)
				{
					bInterestedInMore = TraverseAndTestNodes (startNode._rightChild, visitor);
				}

				//	Check and hit every item associated with the node
				if (bInterestedInMore && startNode._data != null)
				{
					foreach (T thingy in startNode._data)
					{
						visitor.VisitNode (thingy);
						if (!visitor.Continue)
						{
							bInterestedInMore = false;
							break;
						}
					}
				}
			}
			return bInterestedInMore;
		}

		/// <summary>
		/// Callers should NOT particulary rely on the order of our traversal.  Initial
		/// implementation is to walk the tree in a left to right manner - but that can
		/// change at any time - internally.
		/// </summary>
		/// <param name="visitor"></param>
		public void FullTreeSearch (INodeVisiter visitor)
		{
			TraverseAndTestNodes (_root, visitor);
		}

		public List<T> GetAllNodes()
		{
			AllNodesMatcher googobIt = new AllNodesMatcher ();
			TraverseAndTestNodes (_root, googobIt);
			return googobIt.Results;
		}

		#endregion

		#region Collection interface

		public int Count
		{
			get
			{
				return _numNodes;
			}
		}

		/// <summary>
		/// Reports false, because no method here takes _syncObject.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return _syncObject;
			}
		}

		public void CopyTo (Array array, int index)
		{
			//	Can't do this
			throw new ArgumentException (Strings.GetString("STR_LOBBR_ERROR_NOT_SUPPORTED"));
		}

		/// <summary>
		/// Enumerates a fresh snapshot list of all values, so inserts during enumeration don't
		/// affect it.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			return GetAllNodes().GetEnumerator();
		}

		#endregion

		#region Debugging

		static string Indent (int nSpaces)
		{
			return _spaces.Substring (0, nSpaces);
		}
		/// <summary>
		/// Returns an offset-separated string representation which can be easily examined
		/// to verify the node organization of a trinary tree object.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="depth"></param>
		/// <returns></returns>
        static string DumpNode(Node node, int depth)
		{
			string str = string.Empty;

			if (node == null)
				str = "End";
			else
			{
				str = node.ToString () + "\r\n";

				if (node._leftChild != null)
					str += Indent (depth * 4) + "L -> " + DumpNode (node._leftChild, depth + 1);
				if (node._matchChild != null)
					str += Indent (depth * 4) + "M -> " + DumpNode (node._matchChild, depth + 1);
				if (node._rightChild != null)
					str += Indent (depth * 4) + "R -> " + DumpNode (node._rightChild, depth + 1);
			}

			return str;
		}

		public string DumpTree ()
		{
			return "Root:  " + DumpNode (_root, 0) + "\r\n";
		}
		#endregion
	}
}

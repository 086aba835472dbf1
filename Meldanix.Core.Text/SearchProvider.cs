using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Core.Compression;

namespace Meldanix.Core.Text
{
	public sealed class SearchProvider
	{

		private enum Connector : long
		{
			None,
			To,
			And,
			Or
		}

		private enum Operator : long
		{
			None,
			Equals,
			LessThan,
			LessThanEquals,
			GreaterThan,
			GreaterThanEquals
		}

		private static readonly int Maxlength = 64;
		private static readonly int MinAsyncSize = 33554432;  //This is for dicom docs. Dicom streams will be huge. We use async for better performance
		private static readonly int MaxAsyncSize = Int32.MaxValue;
		private static readonly int MaxBufferSize = 32768;

		// Connector fields
		private short _copySizeBytes;
		private bool _skip;

		// Searching Fields:
		private string _regexPattern;
		private Regex _rx;
		private RegexOptions _options;
		private Encoding _encoding;
		private CompressionAgent _agent;
		private bool _isFormatted; // Tells whether the numeric data contains separators such as commas, hyphens etc. True is document type is formmated numeric data
		private Operator _lowOp;
		private Operator _highOp;
		private long? _lowEnd; // This to search for numbers < to the given number. If the Connector is To then this field would contain the left end of the range to search for 
		private long? _highEnd; // This field would contain the right end of the connector range. Null if the connector is not a 'To' connector
		private Connector _connector;
		private bool _skipSearch;
		private SearchState _state; //needed for single threaded execution of concurrent search engine
		private bool _exactMatch; // If true the engine searches for an exact match versus regex match. Regex match searches for all valid numbers that match the expression 
		private short _andSucceeded;

		private const int MaxThreads = 3;
		private static Dictionary<string, Operator> operators = new Dictionary<string, Operator>(6)
		{
			{ String.Empty, Operator.None },
			{ "=", Operator.Equals },
			{ "<", Operator.LessThan },
			{ "<=", Operator.LessThanEquals },
			{ ">", Operator.GreaterThan },
			{ ">=", Operator.GreaterThanEquals }
		};
		private readonly short _maxHits;
		private int _jobNum = int.MaxValue;
		private int _rollingCount;
		private byte[] _buffer;
		private byte[] _auxillaryBuffer;
		private System.Text.StringBuilder _sb;
		private System.Text.StringBuilder _copySb; // Used only if encoding is changing during search
		private byte[] _copyBuffer;
		private SortedList<int, hit>[] _hitsArr;// To store search results for single threaded concurrent search
		private List<Hit> _waitListed = new List<Hit>(); //To store matches of name value pairs, Useful for Sequential search case
		private object _sync;
		private int _currThreads;

		private SearchItemQueue _queue = new SearchItemQueue();
		private PagedList<Hit> _hits = new PagedList<Hit>();
		private Stopwatch sws = new Stopwatch();//stopwatch for search
		private Stopwatch swp = new Stopwatch();//stopwatch for buffer processing
		private Stopwatch sw = new Stopwatch();//stopwatch for concurrent search method 

		public SearchProvider(Encoding encoding, string pattern, short maxHits, bool ignoreCase, bool useWildcards, bool wordMatchOnly, SearchType type)
		{
			_encoding = encoding;
			_skip = false;
			// Zero, negative or over-4096 limits all become 4096.
			_maxHits = (maxHits <= 0 || maxHits > 4096) ? (short)4096 : maxHits;
			if (_encoding == null)
			{
				_encoding = Encoding.Default;
			}
			_agent = CompressionAgent.Uncompressed; // Assuming Uncompressed by default
			_options = RegexOptions.Multiline; // Using Multiline Options to search through a single long string
			if (ignoreCase)
			{
				_options |= RegexOptions.IgnoreCase;
			}
			_lowOp = Operator.None;
			_highOp = Operator.None;
			createRegexPattern(pattern, useWildcards, wordMatchOnly, type);
		}
		public IEnumerator<Hit> Search(Stream stream, CompressionAgent agent, int bytesToRead, long startPage, short linesPerPage, bool doParallel)
		{
			return Search(stream, agent, bytesToRead, startPage, linesPerPage, 0, Int32.MaxValue, doParallel);
		}
		public IEnumerator<Hit> Search(Stream stream, CompressionAgent agent, int bytesToRead, long startPage, short linesPerPage, int startColumn, int endColumn, bool doParallel)
		{
			// Only documents of at least 32MB take the background-worker path; smaller ones fall
			// back to the synchronous overload.
			if (doParallel && bytesToRead >= MinAsyncSize)
			{
				sw.Start();
				_state = new SearchState(0, 0, 1);
				_sync = null;
				if (!_skipSearch)
				{
					if (bytesToRead == 0)
					{
						yield break;
					}
					if (!_skip)
					{
						initBuffers(agent, bytesToRead);
					}

					var bytes2read = bytesToRead;
					var bufflen = 0;
					var offset = 0;

					// The worker consumes chunks from _queue while this thread keeps reading and
					// decoding, so decoding overlaps with regex matching.
					var t = new System.Threading.Thread(new System.Threading.ThreadStart(asyncSearch));
					t.IsBackground = true;
					t.Start();

					try
					{
						do
						{
							var count = stream.Read(_buffer, bufflen, _buffer.Length - bufflen);
							if (count == 0)
							{
								break;
							}
							bytes2read -= count;//subtract number of bytes read from total number of bytes you want to read
							int charCount;
							var str = processBuffer(bytes2read == 0, (count + bufflen), out charCount); //process the buffer

							_queue.QueueSearchItem(new SearchItem()
							{
								str = str,
								offset = offset,
								linesPerPage = linesPerPage,
								startPage = (int)startPage,
								startColumn = startColumn,
								endColumn = endColumn
							});

							bufflen = _copySizeBytes;
							offset += str.Length - charCount;
						}
						while (bytes2read > 0 && _buffer.Length == MaxBufferSize);

					}
					finally
					{
						// The sentinel is queued in finally so the worker always ends, even when
						// reading throws; otherwise Join below would wait forever.
						_queue.IsDoneQueueing();
					}
					t.Join();

					// For an "and" search, hits are only returned when both numbers were seen
					// somewhere in the document: bit 1 is set for the low value and bit 2 for the
					// high value in compare, giving 3.
					if (_connector != Connector.And || (_connector == Connector.And && _andSucceeded == 3))
					{
						foreach (var h in _hits)
						{
							yield return h;
						}
					}
					clear();
					sw.Stop();
					TraceLogWriter.Write("Total time taken by concurrent search provider = {0}s ( Time for file processing = {1}s, time for text search = {2}s, bytes processed = {3}MB )", sw.Elapsed.TotalSeconds, swp.Elapsed.TotalSeconds, sws.Elapsed.TotalSeconds, (bytesToRead / (1024 * 1024)));
					sw.Reset();
					swp.Reset();
					sws.Reset();
				}
			}
			else
			{
				// Just calling the synchronous search 
				var m = Search(stream, agent, bytesToRead, startPage, linesPerPage, startColumn, endColumn);
				while (m.MoveNext())
				{
					yield return m.Current;
				}
			}
		}

		public IEnumerator<Hit> Search(Stream stream, CompressionAgent agent, int bytesToRead, long startPage, short linesPerPage, int startColumn, int endColumn)
		{
			_state = new SearchState(0, 0, 1); // state is required when we are using the search engine in a single thread
			_sync = null; // Ignoring multi-threaded properties of the search engine
			if (!_skipSearch)
			{
				if (bytesToRead == 0)
				{
					yield break;
				}
				if (!_skip)
				{
					initBuffers(agent, bytesToRead);
				}
				var bytesleft = bytesToRead;
				var bufflen = 0;
				var offset = 0;

				do
				{
					var count = stream.Read(_buffer, bufflen, _buffer.Length - bufflen);
					if (count == 0)
					{
						break;
					}
					bytesleft -= count;//subtract number of bytes read from total number of bytes you want to read
					int charCount;
					var str = processBuffer(bytesleft == 0, (count + bufflen), out charCount); //process the buffer

					if (_connector != Connector.And)
					{
						foreach (var h in syncSearch(str, offset, linesPerPage, startPage, startColumn, endColumn))
						{
							yield return h;
						}
					}
					else
					{
						_hits.AddRange(syncSearch(str, offset, linesPerPage, startPage, startColumn, endColumn));
					}

					bufflen = _copySizeBytes;//number of bytes we are going to copy to the beginning of the buffer equals the the maximum byte count of the copy string.
					offset += str.Length - charCount;

				} while (bytesleft > 0 && _buffer.Length == MaxBufferSize);

				// In the synchronous path "and" hits are buffered in _hits rather than yielded,
				// because success is only known after the whole stream is read.
				if (_connector == Connector.And && _andSucceeded == 3)
				{
					foreach (var h in _hits)
					{
						yield return h;
					}
				}
				clear();
			}
		}

		//Below method is only for testing. It executes a single threaded search in one time. Sync or Async search will be called externally 

		[Obsolete]
		public void Search(Stream stream, CompressionAgent agent, int bytesToRead)// For Testing Only
		{
			_hitsArr = new SortedList<int, hit>[1];
			_hitsArr[0] = new SortedList<int, hit>();
			_sync = null; // Ignoring multi-threaded properties of the search engine
			if (_skipSearch || bytesToRead == 0)
			{
				return;
			}
			if (!_skip)
			{
				initBuffers(agent, bytesToRead);
			}
			var bytesleft = bytesToRead;
			var bufflen = 0;
			var offset = 0;

			do
			{
				var count = stream.Read(_buffer, bufflen, _buffer.Length - bufflen);
				if (count == 0)
				{
					break;
				}
				bytesleft -= count;//subtract number of bytes read from total number of bytes you want to read
				int charCount;
				var str = processBuffer(bytesleft == 0, (count + bufflen), out charCount); //process the buffer
				if (search(str, offset, 0))
				{
					break;
				}

				bufflen = _copySizeBytes;//number of bytes we are going to copy to the beginning of the buffer equals the the maximum byte count of the copy string.
				offset += str.Length - charCount;

			} while (bytesleft > 0 && _buffer.Length == MaxBufferSize);
		}

		[Obsolete("This method will be supported when platter management supports async file IO")]
		public IAsyncResult BeginSearch(Stream stream, CompressionAgent agent, int bytesToRead, AsyncCallback callback, object state)
		{
			var result = new SearchResult(callback, state);
			if (_skipSearch || bytesToRead == 0)
			{
				_hitsArr = new SortedList<int, hit>[1];
				_hitsArr[0] = new SortedList<int, hit>();
				result.SetCompleted(null, true);
				return result;
			}

			if (bytesToRead < MinAsyncSize /* 32MB */ || bytesToRead > MaxAsyncSize)
			{
				// For smaller buffers and for large buffers(>2GB), sync search. (For huge files sync search may be more appropriate since we will 
				// have to create too many objects for asynchronous search)
				// This exception tells the caller that Search must be called for documents below 32MB.
				Exception ex = new NotImplementedException();
				result.SetCompleted(ex, true);
				return result;
			}

			initBuffers(agent, bytesToRead);
			// Number of reads: the first fills the whole buffer and each later one adds buffer
			// length minus the carry-over, e.g. 40000 bytes with a 32768 buffer and 20 carried
			// gives ceil(7232 / 32748) + 1 = 2.
			var operations = _buffer.Length < MaxBufferSize ? 1 : (int)Math.Ceiling((double)(bytesToRead - _buffer.Length) / (_buffer.Length - _copySizeBytes)) + 1;
			_hitsArr = new SortedList<int, hit>[operations];// Multiple operations
			for (var x = 0; x < _hitsArr.Length; x++)
			{
				_hitsArr[x] = new SortedList<int, hit>();
			}

			var l = new APM(stream, bytesToRead, 0, result);

			// Hack to resolve a sync issue. 
			var skipResult = stream.BeginRead(_buffer, 0, 1, null, null);
			stream.EndRead(skipResult);
			// Reads one byte to learn whether the stream completes synchronously, then seeks back
			// and clears that byte so the real read starts from the same position.
			stream.Seek(-1, SeekOrigin.Current);
			_buffer[0] = 0x00;

			// In the extreme case when the first read comes synchronously we dont need spawn off multiple threads, we can just complete it asynchronously
			if (skipResult.CompletedSynchronously)
			{
				_skip = true;
				Exception ex = new NotImplementedException();
				result.SetCompleted(ex, true);
			}

			_sync = new object();
			stream.BeginRead(_buffer, 1, _buffer.Length - 1, new AsyncCallback(readCallback), l);
			//We explicitly call read on the first byte because we want to find out if the result will be sync or async before we do the actual first async read.
			return result;
		}

		[Obsolete("This method will be supported when platter management supports async file IO")]
		public void EndSearch(IAsyncResult result)
		{
			(result as SearchResult).EndInvoke();
		}

		[Obsolete]
		public IList<Hit> GetHits(short linesPerPage)
		{
			var rv = new List<Hit>();
			if (_connector != Connector.And || (_connector == Connector.And && _andSucceeded == 3))
			{
				var master = _hitsArr[0];
				if (_hitsArr.Length > 1)//was more than one buffer read
				{
					for (var x = 1; x < _hitsArr.Length; x++)
					{
						foreach (var kvp in _hitsArr[x]) // merge all hashtables to the first one.
						{
							if (!master.ContainsKey(kvp.Key))
							{
								master.Add(kvp.Key, kvp.Value);
							}
						}
						_hitsArr[x] = null;
					}
				}
				_hitsArr = null; //Just optimize for memory usage 

				var lineNumber = 1;
				var lineOffset = 0;
				var pageNumber = 1;
				foreach (var kvp in master)
				{
					if (rv.Count >= _maxHits)
						break;
					if (kvp.Value.Type == HitType.EndOfLine)
					{
						if (++lineNumber > linesPerPage)
						{
							pageNumber++;
							lineNumber = 1;
						}
						lineOffset = kvp.Key + kvp.Value.Length;
					}
					else if (kvp.Value.Type == HitType.Pagebreak)
					{
						pageNumber++;
						lineNumber = 1;
						lineOffset = kvp.Key + kvp.Value.Length;
					}
					else if (kvp.Value.Type == HitType.Pattern)
					{
						var hit = new Hit();
						hit.LineNumber = lineNumber;
						hit.PageNumber = pageNumber;
						hit.Offset = kvp.Key - lineOffset;
						hit.Length = kvp.Value.Length;
						hit.LineText = kvp.Value.LineText;
						rv.Add(hit);
					}
				}
			}
			clear(); //Just optimize for memory usage 

			return rv;
		}

		//Not used any more due to legacy support needed for Open Tier
		[Obsolete]
		private IEnumerable<Hit> EnumerateHits(short linesPerPage, long startPage)
		{
			if (_connector != Connector.And || (_connector == Connector.And && _andSucceeded == 3))
			{
				var agghit = _hitsArr[0];
				foreach (var kvp in agghit)
				{
					var key = kvp.Key;
					var hit = kvp.Value;
					_state.lastKey = key;
					if (hit.Type == HitType.EndOfLine)
					{
						var ln = ++_state.lineNum;
						if (ln > linesPerPage)
						{
							_state.pageNum++;
							_state.lineNum = 1;
						}
						_state.lineOffset = key + hit.Length;
					}
					else if (hit.Type == HitType.Pagebreak)
					{
						_state.pageNum++;
						_state.lineNum = 1;
						_state.lineOffset = key + hit.Length;
					}
					else if (hit.Type == HitType.Pattern && _state.pageNum >= startPage)
					{
						var hi = new Hit();
						hi.LineNumber = _state.lineNum;
						hi.PageNumber = _state.pageNum;
						hi.Offset = key - _state.lineOffset;
						hi.Length = hit.Length;
						hi.LineText = hit.LineText;
						yield return hi;
					}
				}
				agghit.Clear(); //Just optimize for memory usage 
			}
		}

		private void clear()
		{
			_buffer = null;
			_auxillaryBuffer = null;
			_copyBuffer = null;
			_copySb = null;
			_sb = null;
			_agent = CompressionAgent.Uncompressed;
			_skip = false;
			_jobNum = int.MaxValue;
			_rollingCount = 0;
			_sync = null;
			_andSucceeded = 0;
			_state = null;
			_waitListed.Clear();
			_hits.Clear();
		}

		internal class SearchState
		{
			public int lineNum;
			public int lineOffset;
			public int pageNum;
			public int lastKey;
			public SearchState(int l, int o, int p)
			{
				lineNum = l;
				lineOffset = o;
				pageNum = p;
				lastKey = -1;
			}
		}

		internal class APM
		{
			internal readonly Stream Stream;
			internal readonly SearchResult Result;
			internal int Offset;
			private int _Number;
			private int _BytesToRead;

			public APM(Stream stream, int bytes2read, int no, SearchResult res)
			{
				Stream = stream;
				_Number = no;
				Result = res;
				_BytesToRead = bytes2read;
			}
			public int Number { get { return Thread.VolatileRead(ref _Number); } }
			public int BytesToRead { get { return Thread.VolatileRead(ref _BytesToRead); } }
			public void IncrementNumber()
			{
				Interlocked.Increment(ref _Number);
				Result.IncrementOpCount();
			}
			public void ReduceBytesToRead(int count)
			{
				Interlocked.Add(ref _BytesToRead, count * -1);
			}
		}
		//Added for Async search. Combined results from different threads are in this class 
		internal class hit
		{
			public HitType Type;
			public int Length;
			public string LineText;
		}
		//Added for Async search The indivisaul matches are stored in this class before we combine results from different threads  
		private class SearchItem
		{
			public string str;
			public int offset;
			public int linesPerPage;
			public int startPage;
			public int startColumn;
			public int endColumn;
		}
		//Sentinel based solution for async search. This object syncrhonizes the buffer processing with the searching 
		private class SearchItemQueue
		{
			public void QueueSearchItem(SearchItem s)
			{
				lock (Strings)
				{
					Strings.Enqueue(s);
					Monitor.Pulse(Strings);
				}
			}
			public void IsDoneQueueing()
			{
				lock (Strings)
				{
					Strings.Enqueue(sentinel);
					Monitor.Pulse(Strings);
				}
			}
			public SearchItem DequeueSearchItem()
			{
				lock (Strings)
				{
					// Waits with a 100 ms timeout and rechecks, so a missed pulse only delays the
					// worker.
					while (!Strings.HasItems())
					{
						Monitor.Wait(Strings, 100);
					}
					var str = Strings.Dequeue();
					// The sentinel is compared by reference, so its text never reaches the search.
					return (str == sentinel) ? null : str;
				}
			}

			private Queue<SearchItem> Strings = new Queue<SearchItem>();
			private static readonly SearchItem sentinel = new SearchItem() { str = "__sentinel_#_00" };//this should never pass by the search engine in the other thread
		}

		internal enum HitType : long
		{
			EndOfLine,
			Pagebreak,
			Pattern
		}
		private delegate void AddHit(Group g, HitType type);

		private int computeLength(int bytesToRead)
		{
			if (bytesToRead >= MaxBufferSize)
			{
				return MaxBufferSize;
			}
			return bytesToRead;
		}
		private void initBuffers(CompressionAgent agent, int bytesToRead)
		{
			_buffer = new byte[computeLength(bytesToRead)];
			_auxillaryBuffer = new byte[_buffer.Length];
			_sb = new StringBuilder(_buffer.Length);
			_copySb = new StringBuilder(_buffer.Length); // Not required if there is no encoding change.
			_copyBuffer = new byte[_copySizeBytes];
			_agent = agent;
		}

		private bool search(string text, int stringOffset, int jobNumber)
		{
			sws.Start();
			MatchCollection matches = _rx.Matches(text);
			bool done = false;
			bool checkForDuplicates = (_hitsArr.Length == 1 && _buffer.Length == MaxBufferSize);//for single threaded case
			if (matches.Count > 0)
			{
				// A lower job number that already reached the hit limit stops this job from adding
				// results.
				if (Thread.VolatileRead(ref _jobNum) < jobNumber)
				{
					done = true;
				}
				else
				{
					var hits = (SortedList<int, hit>)null;
					Interlocked.Exchange<SortedList<int, hit>>(ref hits, _hitsArr[jobNumber]);//to store the actual values to return to the user
					var waitListed = new SortedList<int, hit>(); //For storing a match of the name value pair
					int lastIndex = 0;

					AddHit add = new AddHit(
					delegate (Group g, HitType type)
					{
						// A null group flushes the remaining pending hits at the end of the text,
						// using the rest of the text as their line.
						var theindex = g == null ? text.Length : g.Index; //if the match to add is null, its the 2nd Pagebreak operation 
						if (waitListed.Count > 0)
						{
							//if the match to add is for a page break, we will use the lastIndex to get the line text of the match. 
							var line = text.Substring(lastIndex, theindex - lastIndex);
							foreach (var item in waitListed)
							{
								item.Value.LineText = line;
								// In single-buffer runs, overlapping carry-over can report the
								// same position twice; only keys beyond the last processed key, or
								// not yet stored, are added.
								if (!checkForDuplicates || (checkForDuplicates && ((_state != null && _state.lastKey < item.Key) || (_state == null && !hits.ContainsKey(item.Key)))))
								{
									//checkForDuplicates followed by  ((_state != null && _state.lastKey < item.Key) || (_state == null && !hits.ContainsKey(item.Key)))
									//is to check whether the hit is really new. It might have been added in the previous thrreads because of the presence of
									// overlapping areas in the buffer copy operations. Please note there is no overlapping of buffers in search
									hits.Add(item.Key, item.Value);
									Interlocked.Increment(ref _rollingCount);
								}
							}
							waitListed.Clear();
						}
						if (g != null)
						{
							//if blank or page break hit, we will store those hits in the hits dictionary and will prepare to assign text for other listing matches
							var hit = new hit();
							hit.Length = g.Length;
							hit.Type = type;
							hit.LineText = string.Empty;

							if (!checkForDuplicates || (checkForDuplicates && ((_state != null && _state.lastKey < theindex + stringOffset) || (_state == null && !hits.ContainsKey(theindex + stringOffset)))))
							{
								hits.Add(theindex + stringOffset, hit);
							}
						}
						lastIndex = g == null ? 0 : theindex + g.Length;
					});
					foreach (Match match in matches)
					{
						//if the match is a name/value pair
						if (match.Groups[1].Success)
						{
							var index = match.Groups[1].Index;
							//if the searching for an exact match and the match to search for is equal to the current match
							//or, the match to search for is less than the current match
							if (_exactMatch || (compare(match.Groups[1].Value))) //compare checks the numbers 
							{
								//save the name/value pair until we see a linefeed or pagebreak because we don't know whether 
								//this is part of a longer math yet and we don't know the line's text yet.
								var hit = new hit();
								hit.Type = HitType.Pattern;
								hit.Length = match.Groups[1].Length;

								waitListed.Add(index + stringOffset, hit);
							}
						}
						if (match.Groups[0].Success)//if the match is a linefeed
						{
							add(match.Groups[0], HitType.EndOfLine);
						}
						if (match.Groups[2].Success)//if the match is a pagebreak
						{
							add(match.Groups[2], HitType.Pagebreak);
						}
					}
					add(null, HitType.Pagebreak);//adds the values to the dictionary if a linefeed or pagebreak was last match/block in the blob
					// Once the hit limit is reached, this job number is recorded so later jobs
					// stop.
					if (Thread.VolatileRead(ref _rollingCount) >= _maxHits)
					{
						//if in the single threaded case the number of hits is already greater than max no of hits, we can't parse the stream any  further
						Interlocked.CompareExchange(ref _jobNum, jobNumber, int.MaxValue);//stop other threads
						done = true;
					}
				}
			}
			sws.Stop();
			return done;
		}

		private void asyncSearch()
		{
			SearchItem str = null;
			while ((str = _queue.DequeueSearchItem()) != null)
			{
				// Do the regular search
				_hits.AddRange(syncSearch(str.str, str.offset, str.linesPerPage, str.startPage, str.startColumn, str.endColumn));
			}
		}
		private IEnumerable<Hit> syncSearch(string text, int stringOffset, int linesPerPage, long startPage)
		{
			// Overload that uses default values.
			return syncSearch(text, stringOffset, linesPerPage, startPage, 0, Int32.MaxValue);
		}
		private IEnumerable<Hit> syncSearch(string text, int stringOffset, int linesPerPage, long startPage, int startColumn, int endColumn)
		{
			sws.Start();
			MatchCollection matches = _rx.Matches(text);
			if (matches.Count > 0)
			{
				var index = 0;
				foreach (Match match in matches)
				{
					var p = match.Groups["p"];
					if (p.Success)
					{
						index = p.Index + stringOffset;
						// The same guard for pattern hits: a hit before the current line offset
						// lies in the overlap and was already reported.
						if (compare(p.Value) && index >= _state.lineOffset)//this is searching for conents of named capture group p  
						{
							var hit = new Hit();
							hit.Length = p.Length;
							hit.Offset = index - _state.lineOffset;
							_waitListed.Add(hit);
						}
					}
					else
					{
						var g = match.Groups[0];
						if (g.Success)//from here onwards we can be sure v matched lineoffset
						{
							var lineOffset = _state.lineOffset;
							index = g.Index + stringOffset;
							// Line breaks inside the carried-over region were already counted in
							// the previous chunk; skipping anything before the current line offset
							// keeps line and page numbers from being counted twice.
							if (_state.lineOffset > index)
								continue;
							var isPagebreak = g.Value.Equals("\f");
							_state.lineOffset = index + g.Length;//index used with matched data from actual text string 
							var lineNumber = ++_state.lineNum;
							var pageNumber = _state.pageNum;
							// lineNum restarts at 0 and is pre-incremented, so with 60 lines per
							// page the 60th break moves to the next page; a form feed always
							// starts a new page.
							if (lineNumber == linesPerPage || isPagebreak)
							{
								_state.lineNum = 0;
								_state.pageNum++;
							}
							if (_waitListed.Count > 0)
							{
								if (_state.pageNum >= startPage)
								{
									// lineOffset - stringOffset turns the absolute start of the
									// line into an index in this chunk; it is clamped to 0 when
									// the line began in the previous chunk, so the reported line
									// text is cut at the chunk start.
									var offset = Math.Max(lineOffset - stringOffset, 0);
									var line = text.Substring(offset, g.Index - offset);
									foreach (var hit in _waitListed)
									{
										hit.LineText = line;
										hit.LineNumber = lineNumber;
										hit.PageNumber = pageNumber;
										_rollingCount++;
										//Check if the output is in the specified column range
										if (hit.Offset >= startColumn && (hit.Offset + hit.Length - 1) <= endColumn)
										{
											yield return hit;
										}
									}
								}
								_waitListed.Clear();
							}
						}
					}
				}
			}
			sws.Stop();
		}

		private void readCallback(IAsyncResult result)
		{
			var state = result.AsyncState as APM;
			Exception ex = null;
			bool doEnter = false;
			try
			{
				try
				{
					var bytesRead = state.Stream.EndRead(result);
					if (bytesRead == 0)
					{
						return;
					}
					var stringBuffer = state.Number;
					state.ReduceBytesToRead(bytesRead); //this is thread safe decrementing operation.

					if (state.Result.DoExceptionTerminate || Thread.VolatileRead(ref _jobNum) < stringBuffer)
					{
						return;
					}

					int totals;
					string str = processBuffer(false, bytesRead, out totals);
					var offset = state.Offset;

					state.Offset += (str.Length - totals);

					var bytes2read = state.BytesToRead;
					// Add only if we still need to read more 
					if (bytes2read > 0)
					{
						var countofBytesToRead = bytes2read <= (_buffer.Length - _copySizeBytes) ? bytes2read : (_buffer.Length - _copySizeBytes);

						if (state.Result.DoExceptionTerminate || Thread.VolatileRead(ref _jobNum) < stringBuffer)
						{
							return;
						}

						// Limits concurrent callbacks to MaxThreads; the slot is released in the
						// finally below.
						doEnter = tryEnter();
						state.IncrementNumber();

						//_copySizeBytes is the maximum bytes size of the string to keep before the search buffer has read the next block.
						state.Stream.BeginRead(_buffer, _copySizeBytes, countofBytesToRead, new AsyncCallback(readCallback), state);
					}

					if (state.Result.DoExceptionTerminate || Thread.VolatileRead(ref _jobNum) < stringBuffer)
					{
						return;
					}
					search(str, offset, stringBuffer);
				}
				catch (Exception e)
				{
					ex = e;
				}
			}
			finally
			{
				try
				{
					state.Result.SetCompleted(ex, false);
				}
				finally
				{
					if (doEnter)
					{
						exit();
					}
				}
			}
		}

		private string processBuffer(bool isLast, int byteCount, out int offset)
		{
			swp.Start();
			offset = 0;
			_sb.EnsureCapacity(_buffer.Length);
			int charactersWritten = CompressionAgentUtility.Decompress(_sb, _agent, _buffer,
				byteCount, _encoding, _auxillaryBuffer);

			if (!isLast)
			{
				// Keeps the last _copySizeBytes bytes at the front of the buffer so a match
				// straddling two reads is still found; the next Read fills from that point, which
				// is why callers set bufflen to _copySizeBytes.
				Array.Copy(_buffer, byteCount - _copySizeBytes, _buffer, 0, _copySizeBytes);
				Array.Clear(_buffer, _copySizeBytes, _buffer.Length - _copySizeBytes);
				Array.Clear(_auxillaryBuffer, 0, _auxillaryBuffer.Length);

				// Decodes the carried-over bytes alone to learn how many characters they produce;
				// the caller subtracts that from the string length so offsets stay continuous
				// across chunks, e.g. a 32768-char chunk with 20 carried chars advances offset by
				// 32748.
				offset = CompressionAgentUtility.Decompress(_copySb, _agent, _buffer,
				_copySizeBytes, _encoding, _copyBuffer);
				_copySb.Length = 0;
				Array.Clear(_copyBuffer, 0, _copyBuffer.Length);
			}

			if (isLast)
			{
				// The final chunk is given a trailing "\r\n" when it does not already end in a
				// line break, so hits on the last line are flushed by the line-break branch of
				// syncSearch. An empty final chunk (charactersWritten of zero) would index at -1
				// here.
				var c = _sb[charactersWritten - 1];
				if (!(c.Equals('\n')) && !(c.Equals('\f')))
				{
					var linefeed = "\r\n";
					_sb.Append(linefeed);
					charactersWritten += linefeed.Length;
				}
			}
			var str = _sb.ToString(0, charactersWritten);
			_sb.Length = 0;
			swp.Stop();

			return str;
		}

		private bool compare(string val)
		{
			// For Numeric search types and if the document type is formatted we need to compare using the parsed long.
			// Hence we need to create a string containing only the digits from the given string of formatted digits.
			if (_lowEnd != null) //if the expression search isn't plain text
			{
				// for docs with separators, reconstruct the number without separators
				if (_isFormatted)
				{
					var sb = new StringBuilder(((string)val).Length);

					// Loop through each character in the string, Append the character to the string builder if the character is a digit.
					foreach (var c in ((string)val))
					{
						if (Char.IsDigit(c))
						{
							sb.Append(c);
						}
					}

					// Continue the comparison with only digits
					val = sb.ToString();
				}

				long v = 0;
				// Numbers that do not fit in a long (more than 19 digits) cannot match.
				if (!Int64.TryParse(val, out v)) // Numbers that do not fit in a long (more than 19 digits) cannot match
				{
					return false;
				}

				if (_connector == Connector.None)
				{
					switch (_lowOp)
					{
						case Operator.None:
						case Operator.Equals:
							if (v != _lowEnd)
							{
								return false;
							}
							break;
						case Operator.LessThan:
							if (v >= _lowEnd)
							{
								return false;
							}
							break;
						case Operator.LessThanEquals:
							if (v > _lowEnd)
							{
								return false;
							}
							break;
						case Operator.GreaterThan:
							if (v <= _lowEnd)
							{
								return false;
							}
							break;
						case Operator.GreaterThanEquals:
							if (v < _lowEnd)
							{
								return false;
							}
							break;
					}
				}
				else if (_connector == Connector.To)
				{
					if (v < _lowEnd || v > _highEnd)
					{
						return false;
					}
				}
				else
				{
					// For "and"/"or" only the two exact values match; each sets its bit in
					// _andSucceeded so the caller can require both for "and".
					if (v == _lowEnd)
					{
						_andSucceeded = (short)(_andSucceeded | 1);
					}
					else if (v == _highEnd)
					{
						_andSucceeded = (short)(_andSucceeded | 2);
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}

		private void createRegexPattern(string pattern, bool useWildcards, bool wordMatchOnly, SearchType type)
		{
			//Limit the length of the search expression to MaxLength to prevent crafty patterns from jamming this search engine.
			if (String.IsNullOrEmpty(pattern) || pattern.Length > Maxlength)
			{
				_skipSearch = true;
				return;
			}

			//In this block for each case we should set _copySizeBytes - This is the maximum size of the search expression in bytes
			//We should also create a regex pattern string using the search expression in this block. 
			if (type == SearchType.Numeric)
			{
				pattern = createNumericPattern(pattern);
				_isFormatted = false;
				// Carry-over size is the byte count of the longest long plus one digit, so a full
				// 19-digit number split across reads is still seen whole.
				_copySizeBytes = (short)(_encoding.GetByteCount("0" + Int64.MaxValue.ToString()));
			}
			else if (type == SearchType.Alphanumeric)
			{
				// Collapses adjacent wildcards so "**", "?*" and "*?" each become a single "*"
				// before conversion.
				var temp = pattern = pattern.Replace("**", "*").Replace("?*", "*").Replace("*?", "*");
				if (useWildcards)
				{
					pattern = pattern.Trim('*'); //The engine is slow on such expressions.So using it wisely
					if (String.IsNullOrEmpty(pattern))
					{
						_skipSearch = true;
						return;
					}
				}

				// Only pattern.Length - 1 characters need carrying: a match starting in the
				// previous chunk needs at most that many of its characters repeated. At least one
				// line break is also carried so a break split between reads is found.
				var clippedpattern = pattern.Substring(1);//clipped because resulting pattern has to be at least 2 characters.

				var countOfChars = _encoding.GetByteCount(clippedpattern);
				var countOfLineFeed = _encoding.GetByteCount("\r\n");//Linefeed
				_copySizeBytes = (short)(countOfChars > countOfLineFeed ? countOfChars : countOfLineFeed);

				if (useWildcards)
				{
					// Escaping first turns every other character literal; the escaped wildcards
					// are then restored so only "?" and "*" are converted below.
					temp = Regex.Escape(temp).Replace("\\?", "?").Replace("\\*", "*");
					pattern = Regex.Replace(temp, @"\?|\*", new MatchEvaluator(
						delegate (Match m)
						{
							if (m.Value.Equals("*"))
							{
								// A "*" at either end, or in word-only mode, may not cross
								// whitespace, keeping matches within one word; an inner "*" may
								// span spaces but stays lazy.
								if (((m.Index == 0) || (m.Index == temp.Length - 1)) || wordMatchOnly)
								{
									return @"\S*?";
								}
								return ".*?";
							}
							else
							{
								if (!wordMatchOnly)
								{
									return ".";
								}
								return @"\S";
							}
						}));
				}
				else
				{
					pattern = Regex.Escape(temp);
				}
				if (wordMatchOnly)
				{
					pattern = String.Format(@"\b{0}\b", pattern);
				}
			}
			else if (type == SearchType.FormattedNumeric)
			{
				_isFormatted = true;
				pattern = createFormattedNumericPattern(pattern);
			}
			else
			{
				_skipSearch = true;
				return;
			}

			//Do not remove the linefeed part in the expresion below - Pagebreak logic may not work if removed
			_regexPattern = @"(?>(?>(?:\r?\n)|\f)|(?<p>" + pattern + @"))";
			_rx = new Regex(_regexPattern, _options);
		}

		//Regex to match user input
		//Returns '9510380-1' as a single match in the starting position. ===> "(?<=\s|\[|\(|\{|^)9510380\-1(?=\s|\)|\}|\]|$)"
		//Returns '9510380-0..9510380-1000' as a range match in the starting position ===> "(?<=\s|\[|\(|\{|^)\d{7,13}(?=\s|\)|\}|\]|$)"
		// The above pattern would just match numbers containing 7 to 13 digits. That is the min to max string length of the above range string.
		private string createFormattedNumericPattern(string str)
		{
			str = str.Trim();
			//paren at the front to include more info and not just data
			//front and end paren are there to show what the real data is (if you type 555-55-5555, it'll only fetch 555-55-5555)
			//connector: to, and, or

			// Regex to match the input string, we should be able to match the string whether the input contains space between operators and numbers 
			// or having no space between them. (This condition should hold for the first operator as well as the second operator and here we would allow a single space after the first operator 
			string oper = @"(?<operator>[><]{0,1}={0,1})";
			string num = @"(?<fnumber>\S*(?=\S*\d)\S*)";
			// The conditional (?(connector)...) requires a second operator and number only when a
			// connector was matched, so "5 to" alone fails to parse and the search is skipped.
			Regex r = new Regex("^\\s*" + oper + @"\s*" + num + "(?<connector>\\s+(to|To|tO|TO|Or|oR|OR|or|AND|And|AnD|ANd|aNd|aND|anD|and)\\s+)?(?(connector)(" + oper + @"\s*" + num + "))\\s*$", RegexOptions.Singleline);
			var m = r.Match(str);

			if (m.Success)
			{
				string lowNumber = m.Groups["fnumber"].Captures[0].Value.Trim();
				string rv = discoverFormat(lowNumber, 0); // This method builds the digit pattern of the number, It also sets _lowEnd == lowest end of search term
				if (String.IsNullOrEmpty(rv))
				{
					_skipSearch = true;
					return rv;
				}
				_lowOp = operators[m.Groups["operator"].Captures[0].Value];
				var con = m.Groups["connector"];
				string highNumber = null;
				if (con.Success) // If the connectors aren't blank ; example 9510380-1 Or 9510380-2
				{
					setConnector(con.Value.Trim());
					highNumber = m.Groups["fnumber"].Captures[1].Value.Trim();
					string rv2 = discoverFormat(highNumber, 1); // This method builds the digit pattern of the number, It also sets _highEnd == highest end of search term
					// A "to" range needs both numbers in the same layout, e.g. "9510380-1 To
					// 9510380-20" fails because the digit patterns differ, and the search is
					// skipped.
					if (_connector == Connector.To) // "9510380-1 To 9510380-2" Here there should be no string left after format otherwise it is malformed
						if (String.IsNullOrEmpty(rv2) || !rv.Equals(rv2, StringComparison.CurrentCulture))
						{
							_skipSearch = true;
							return String.Empty;
						}
					_highOp = operators[m.Groups["operator"].Captures[1].Value];
				}

				// This is the maximum size of the search expression in bytes, This adds 1 byte to avoid a pathological case. string.EndsWith(String.Empty) == true 
				_copySizeBytes = (short)(_encoding.GetByteCount("0" + lowNumber));

				if (_lowOp == Operator.None || _lowOp == Operator.Equals)
				{
					if (_connector == Connector.None) //  Or _connector==TO and the _lowend == _highend - We are ignoring this case since we won't support the TO connector 
					{
                        // An exact formatted number is matched literally and must be delimited by
                        // whitespace, a bracket or the line ends.
                        return @"(?<=\s|\[|\(|\{|^)" + Regex.Escape(lowNumber) + @"(?=\s|\)|\}|\]|$)";
                    }
				}
				if (_connector == Connector.And || _connector == Connector.Or)
					return "(?<=\\s|\\[|\\(|\\{|^)(" + Regex.Escape(lowNumber) + @"|" + Regex.Escape(highNumber) + @")(?=\s|\)|\}|\]|$)";
				else
					return "(?<=\\s|\\[|\\(|\\{|^)" + rv + @"(?=\s|\)|\}|\]|$)";
			}
			_skipSearch = true;
			return String.Empty;
		}
		private void setConnector(string c)
		{
			if (c.Equals("to", StringComparison.InvariantCultureIgnoreCase))
				_connector = Connector.To;
			else if (c.Equals("and", StringComparison.InvariantCultureIgnoreCase))
				_connector = Connector.And;
			else if (c.Equals("or", StringComparison.InvariantCultureIgnoreCase))
				_connector = Connector.Or;
			else
				throw new InvalidOperationException(String.Format("The invalid connector: '{0}', was specified in the search expression.", c));
		}
		// Every character which is not a number in the pattern "C22/22-33" would be converted to a regex equivalent to match any character using \\d. 
		// The above pattern would be converetd to "C\d\d\/\d\d\-\d\d" -- this means any character followed by two numbers followed by a hypen etc.
		// captureNumber is to save the number in the marching capture group. The number is just parsed as a long and the long is stored in _lowEnd or _highEnd based on capture number
		private string discoverFormat(string value, int captureNumber)
		{
			StringBuilder regex = new StringBuilder(32);
			StringBuilder idata = new StringBuilder(32);
			// Escaping happens before the scan, so separators such as "-" or "/" reach the pattern
			// escaped while each digit becomes \d and is gathered into the value stored in _lowEnd
			// or _highEnd.
			value = Regex.Escape(value);
			foreach (var c in value)
			{
				if (Char.IsDigit(c))
				{
					regex.Append(@"\d");
					idata.Append(c);
				}
				else
				{
					regex.Append(c);
				}
			}
			long l;
			if (!Int64.TryParse(idata.ToString(), out l))
				return String.Empty;
			if (captureNumber == 0)
				_lowEnd = l;
			else if (captureNumber == 1)
				_highEnd = l;
			return regex.ToString(); // returns "\d\d\/\d\d\-\d\d". The digits 22/22-33 have been converted to regex equivalent to match any number
		}
		private string createNumericPattern(string str)
		{
			str = str.Trim();
			//front and end paren are there to show what the real data is (if you type 555-55-5555, it'll only fetch 555-55-5555(as 5555555555) )
			//connector: to, and, or

			// Regex to match the input string(same as the one used for FormattedNumeric). We do have some extra code to check whether the numbers are valid
			var oper = @"(?<operator>[><]{0,1}={0,1})";
			var num = @"(?<number>-?\d+)";
			var r = new Regex("^\\s*" + oper + @"\s*" + num + "(?<connector>\\s+(to|To|tO|TO|Or|oR|OR|or|AND|And|AnD|ANd|aNd|aND|anD|and)\\s+)?(?(connector)(" + oper + @"\s*" + num + "))\\s*$", RegexOptions.Singleline);
			var m = r.Match(str);
			if (m.Success)
			{
				long val;
				if (!Int64.TryParse(m.Groups["number"].Captures[0].Value, out val))
				{
					_skipSearch = true;
					return String.Empty;
				}
				_lowEnd = val;
				_lowOp = operators[m.Groups["operator"].Captures[0].Value];
				var con = m.Groups["connector"];
				if (con.Success)
				{
					if (!Int64.TryParse(m.Groups["number"].Captures[1].Value, out val))
					{
						_skipSearch = true;
						return String.Empty;
					}
					_highEnd = val;
					_highOp = operators[m.Groups["operator"].Captures[1].Value];
					setConnector(con.Value.Trim());
				}
				return createSearchRules();
			}
			_skipSearch = true;
			return String.Empty;
		}
		private string createSearchRules()
		{
			// Equal ends with a connector are reduced to a single-value search, e.g. "5 to 5"
			// behaves as "5".
			if (_connector == Connector.None || (_lowEnd == _highEnd))
			{
				if (_connector != Connector.None)
				{
					_highEnd = null;
					_highOp = Operator.None;
					_lowOp = Operator.None;
					_connector = Connector.None;
				}
				// A negative bound with > or >= is widened to all non-negative numbers, since the
				// digit patterns never capture a sign; any other negative search cannot match and
				// is skipped.
				if (_lowEnd < 0) //left over negative condition, This means the search has been of the form -6(Which is same as 6) or > -4
				{
					if (_lowOp == Operator.GreaterThan || _lowOp == Operator.GreaterThanEquals) //A number greater than a zero is same as a positive number 
					{
						_lowEnd = 0;
						_lowOp = Operator.GreaterThanEquals;
						return @"(?<!\d)\d{1,20}(?!\d)";
					}
					_skipSearch = true;
					return String.Empty;
				}

				//6m6 can be matched against 0..9. 66m66 can be matched against 00..99. The below variable computes that. It is just the length of
				//the test string. _loEnd isn't correct since for 8-9 _loend =9, length of it = 1 and that's not enough
				int len = 1;
				if (_lowOp == Operator.Equals || _lowOp == Operator.None) // you can't have an = or a none operator in a greaterthan, greaterthanequals, lessthan, lessthanequals 
				{
					// The lookbehind (?<!\d0*) rejects the value when preceded by other digits,
					// even with zeros between; zeros directly before the value are not excluded,
					// so "0042" still matches 42.
					return @"(?<!\d0*)" + _lowEnd.ToString() + @"(?!\d)";
				}
				if (_lowOp == Operator.GreaterThan || _lowOp == Operator.GreaterThanEquals)
				{
					// For > and >= the digit pattern requires at least as many digits as the
					// bound, e.g. ">= 150" matches runs of 3 to 20 digits; compare then filters by
					// value. For < and <= any 1 to 20 digit run is a candidate.
					len = _lowEnd.ToString().Length;
				}
				return @"(?<!\d)\d{" + len.ToString() + @",20}(?!\d)";
			}

			//If we get here, we have connectors.
			//6m6 to 7m7 can be matched against 0..9
			//66m66 to 66m71 can be matched against 00..89
			//66m66 to 666m666 uses the above and 11 bytes instead of 20 for the maximum possible search string
			if (_connector == Connector.To)//00to456 -> 4
			{
				_highOp = Operator.None;
				_lowOp = Operator.None;
				if (_lowEnd > _highEnd)
				{
					_skipSearch = true;
					return String.Empty;
				}

				//Computing the length of the test string.
				int len = _lowEnd.ToString().Length;

				return @"(?<!\d)\d{" + len.ToString() + @",20}(?!\d)";
			}
			else//And, Or
			{
				return @"(?<!\d0*)(" + _lowEnd.ToString() + "|" + _highEnd.ToString() + @")(?!\d)";
			}
		}

		// For Async search

		private bool tryEnter()
		{
			if (_sync != null)
			{
				lock (_sync)
				{
					// Blocks until a running callback calls exit and pulses.
					while (Thread.VolatileRead(ref _currThreads) >= MaxThreads)
					{
						Monitor.Wait(_sync);
					}
					Interlocked.Increment(ref _currThreads);
				}
			}
			return true;
		}

		private void exit()
		{
			if (_sync != null)
			{
				lock (_sync)
				{
					Interlocked.Decrement(ref _currThreads);
					Monitor.PulseAll(_sync);
				}
			}
		}
	}
}

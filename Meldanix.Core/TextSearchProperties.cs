/*
 * Holds the settings of one text search, together with the pattern data a Boyer–Moore matcher
 * needs, built lazily and cached on the instance. Setting SearchString clears every derived array,
 * so each is rebuilt from the new string on next access. The plain, lowercase and uppercase char
 * forms come from the string itself. The compressed forms are built only by
 * SetParserSpecificProperties, which must run before the compressed shift tables are read. Shift
 * tables are built under one lock with a double null check, and Clone clears them so a copy builds
 * its own.
 */
using System;
using Meldanix.Core.Compression;
using Meldanix.Core.Text;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// Text Search Properties
    /// </summary>
    public class TextSearchProperties : ICloneable
    {

        public TextSearchProperties()
        {

        }

        private string _searchString;
        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                // Every cached form, plain and compressed, all four shift tables and the
                // leading/trailing space flag are reset, so nothing derived from the previous
                // string survives.
                _searchString = value;
                _searchStringLower = null;
                _searchStringUpper = null;
                _badCharacterShift = null;
                _goodSuffixShift = null;
                _searchStringChar = null;
                this.SearchStringChar_Compressed = null;
                this.SearchStringLower_Compressed = null;
                this.SearchStringUpper_Compressed = null;
                _badCharacterShift_Compressed = null;
                _goodSuffixShift_Compressed = null;
                this.ContainsLeadingTrailingSpaces = false;
            }
        }

        private char[] _searchStringChar;
        public char[] SearchStringChar
        {
            get
            {
                if (_searchStringChar == null)
                {
                    // Built on first read and reused until SearchString changes; a null
                    // SearchString throws here.
                    _searchStringChar = SearchString.ToCharArray();
                }
                return _searchStringChar;
            }
        }

        char[] _searchStringLower;
        public char[] SearchStringLower
        {
            get
            {
                if (_searchStringLower == null)
                {
                    // ToLower and ToUpper use the current culture, so the cached case forms follow
                    // the thread's culture at the first access.
                    _searchStringLower = SearchString.ToLower().ToCharArray();
                }
                return _searchStringLower;
            }
        }

        char[] _searchStringUpper;
        public char[] SearchStringUpper
        {
            get
            {
                if (_searchStringUpper == null)
                {
                    _searchStringUpper = SearchString.ToUpper().ToCharArray();
                }
                return _searchStringUpper;
            }
        }

        /// <summary>
        /// These are set only by SetParserSpecificProperties and reset to null by the SearchString
        /// setter and by Clone, so they stay null until that method runs.
        /// </summary>
        public char[] SearchStringChar_Compressed { get; private set; }
        public char[] SearchStringLower_Compressed { get; private set; }
        public char[] SearchStringUpper_Compressed { get; private set; }

        public static int FindCompressedLength(char[] line)
        {
            // Returns the index of the first NUL, CR or LF, or the full length if there is none;
            // for example, 'a','b',NUL,'c' gives 2. SetParserSpecificProperties uses it to cut the
            // compressed output at that point.
            int Length = line.Length;
            for (int i = 0; i < Length; i++)
            {
                if (line[i] == 0 || line[i] == '\r' || line[i] == '\n')
                {
                    return i;
                }
            }
            return Length;
        }

        public bool FindFirst;
        public bool ContainsLeadingTrailingSpaces;
        public bool UseColumnSearch;
        public long ColumnStart;
        public long ColumnEnd = int.MaxValue;        //must be within 1 rendition page to be found
        public bool UseColumnIndex;
        public string ColumnIndexName;
        public long StartPage = 1;
        public SearchType SearchType;
        public bool WildcardSearch;
        public bool WholeWordMatch;
        /// <summary>
        /// Read when a shift table is first built, so a table follows whichever value was set at
        /// that moment.
        /// </summary>
        public bool CaseSensitive = true;
        public long? RevisionID;
        public long? FileTypeID;
        public long LeftMargin;
        public long TopMargin;
        public long BottomMargin;
        public long RightMargin;
        public long XDPI;
        public long YDPI;
        public long ImageWidth;
        public long ImageHeight;
        public Rendition Rendition;
        public System.IO.Stream ColumnIndexStream;
        public int LinesBefore;
        public int LinesAfter;
        public bool CreateReport;
        public string ReportDescription = "";
        public long DocumentID;
        public System.Drawing.Font Font;
        public GetPageProperties GetPageProperties;

        #region BoyerMoore

        /// <summary>
        /// One lock object guards every lazy table build and every compressed array, so builds on
        /// one instance run one at a time.
        /// </summary>
        private object _syncLock = new object();

        private int[] _badCharacterShift;
        private int[] _goodSuffixShift;
        private int[] _badCharacterShift_Compressed;
        private int[] _goodSuffixShift_Compressed;

        public int[] BadCharacterShift
        {
            get
            {
                // Double-checked: the outer test skips the lock once the table exists, and the
                // inner test stops a second thread from rebuilding it after waiting for the lock.
                if (_badCharacterShift == null)
                {
                    lock (_syncLock)
                    {
                        if (_badCharacterShift == null)
                        {
                            // Built from the plain pattern even when the search is
                            // case-insensitive; buildBadCharacterShift then adds both case forms
                            // of each character.
                            _badCharacterShift = buildBadCharacterShift(SearchStringChar);
                        }
                    }
                }
                return _badCharacterShift;
            }
        }

        public int[] GoodSuffixShift
        {
            get
            {
                if (_goodSuffixShift == null)
                {
                    lock (_syncLock)
                    {
                        if (_goodSuffixShift == null)
                        {
                            // The good-suffix table is built from the pattern as matched: as given
                            // when the search is case sensitive, otherwise lowercased.
                            char[] gsPattern = CaseSensitive ? SearchStringChar : SearchStringLower;
                            _goodSuffixShift = buildGoodSuffixShift(gsPattern, findSuffixes(gsPattern));
                        }
                    }
                }
                return _goodSuffixShift;
            }
        }

        public int[] BadCharacterShift_Compressed
        {
            get
            {
                if (_badCharacterShift_Compressed == null)
                {
                    lock (_syncLock)
                    {
                        if (_badCharacterShift_Compressed == null)
                        {
                            // Reads SearchStringChar_Compressed, so SetParserSpecificProperties
                            // must have run first, or the builder receives null.
                            _badCharacterShift_Compressed = buildBadCharacterShift(SearchStringChar_Compressed);
                        }
                    }
                }
                return _badCharacterShift_Compressed;
            }
        }

        public int[] GoodSuffixShift_Compressed
        {
            get
            {
                if (_goodSuffixShift_Compressed == null)
                {
                    lock (_syncLock)
                    {
                        if (_goodSuffixShift_Compressed == null)
                        {
                            // Always built from the lowercase compressed form, whatever
                            // CaseSensitive says.
                            _goodSuffixShift_Compressed = buildGoodSuffixShift(SearchStringLower_Compressed,
                                                                               findSuffixes(
                                                                                   SearchStringLower_Compressed));
                        }
                    }
                }
                return _goodSuffixShift_Compressed;
            }
        }

        internal void SetParserSpecificProperties(ITextDocumentParser parser)
        {
            // Sized to the trimmed string's char count and passed by reference to every Compress
            // call, so all three builds share this one buffer variable.
            byte[] cbuffer = new byte[SearchString.Trim().Length];


            if (SearchStringLower_Compressed == null)
            {
                lock (_syncLock)
                {
                    if (SearchStringLower_Compressed == null)
                    {
                        int DataSize = 0;
                        // Each form is trimmed, encoded with the parser's encoding, compressed
                        // with its agent, decoded back to chars and cut at the first NUL, CR or
                        // LF, so the pattern takes the same representation as the compressed text
                        // it is matched against.
                        byte[] temp = parser.CurrentEncoding.GetBytes(SearchString.Trim().ToLower());
                        CompressionAgentUtility.Compress(parser.CompressionAgentType, temp, temp.Length, ref DataSize, ref cbuffer);
                        char[] EncodedData = parser.CurrentEncoding.GetChars(cbuffer);
                        int Length = FindCompressedLength(EncodedData);
                        char[] temp3 = new char[Length];
                        Array.Copy(EncodedData, temp3, Length);
                        SearchStringLower_Compressed = temp3;
                    }
                }
            }
            if (SearchStringUpper_Compressed == null)
            {
                lock (_syncLock)
                {
                    if (SearchStringUpper_Compressed == null)
                    {
                        int DataSize = 0;
                        byte[] temp = parser.CurrentEncoding.GetBytes(SearchString.Trim().ToUpper());
                        CompressionAgentUtility.Compress(parser.CompressionAgentType, temp, temp.Length, ref DataSize, ref cbuffer);
                        char[] EncodedData = parser.CurrentEncoding.GetChars(cbuffer);
                        int Length = FindCompressedLength(EncodedData);
                        char[] temp3 = new char[Length];
                        Array.Copy(EncodedData, temp3, Length);
                        SearchStringUpper_Compressed = temp3;
                    }
                }
            }
            if (SearchStringChar_Compressed == null)
            {
                lock (_syncLock)
                {
                    if (SearchStringChar_Compressed == null)
                    {
                        // Computed from the untrimmed string before trimming; an empty
                        // SearchString throws here because index 0 does not exist.
                        this.ContainsLeadingTrailingSpaces = (SearchString[0] == ' ' || SearchString[SearchString.Length - 1] == ' ');
                        int DataSize = 0;
                        byte[] temp = parser.CurrentEncoding.GetBytes(this.SearchString.Trim());
                        CompressionAgentUtility.Compress(parser.CompressionAgentType, temp, temp.Length, ref DataSize, ref cbuffer);
                        char[] CompressedArray = parser.CurrentEncoding.GetChars(cbuffer);
                        int Length = FindCompressedLength(CompressedArray);
                        char[] temp3 = new char[Length];
                        Array.Copy(CompressedArray, temp3, Length);
                        SearchStringChar_Compressed = temp3;
                    }
                }
            }
        }

        /// <summary>
        /// All 256 entries start at the pattern length. Then each character except the last gets
        /// its distance to the pattern end, later occurrences overwriting earlier ones; for
        /// example, "abcab" yields 1 for a, 3 for b, 2 for c and 5 for any other character.
        /// Characters at or above 256 get no entry.
        /// </summary>
        private int[] buildBadCharacterShift(char[] pattern)
        {
            int[] shiftArray = new int[256];
            for (int i = 0; i < shiftArray.Length; i++)
            {
                shiftArray[i] = pattern.Length;
            }
            for (int i = 0; i < pattern.Length - 1; i++)
            {
                if (pattern[i] < 256)
                {
                    if (CaseSensitive)
                    {
                        shiftArray[pattern[i]] = pattern.Length - i - 1;
                    }
                    else
                    {
                        // Case-insensitive builds give the lowercase and uppercase forms the same
                        // shift, each only if it fits in the table.
                        char lower = Char.ToLower(pattern[i]);
                        char upper = Char.ToUpper(pattern[i]);
                        if (lower < 256)
                        {
                            shiftArray[lower] = pattern.Length - i - 1;
                        }
                        if (upper < 256)
                        {
                            shiftArray[upper] = pattern.Length - i - 1;
                        }
                    }
                }
            }
            return shiftArray;
        }

        /// <summary>
        /// suff[i] is the length of the longest substring ending at i that is also a suffix of the
        /// pattern, and the extra last slot stays 0; for example, "abab" gives 0, 2, 0, 4. f and g
        /// mark the last matched window, so earlier results are reused instead of rescanned. An
        /// empty pattern indexes -1 and throws.
        /// </summary>
        private int[] findSuffixes(char[] pattern)
        {
            int f = 0, g;
            int patternLength = pattern.Length;
            int[] suff = new int[pattern.Length + 1];
            suff[patternLength - 1] = patternLength;
            g = patternLength - 1;
            for (int i = patternLength - 2; i >= 0; --i)
            {
                if (i > g && suff[i + patternLength - 1 - f] < i - g)
                {
                    suff[i] = suff[i + patternLength - 1 - f];
                }
                else
                {
                    if (i < g)
                    {
                        g = i;
                    }
                    f = i;
                    while (g >= 0 && pattern[g] == pattern[g + patternLength - 1 - f])
                    {
                        --g;
                    }
                    suff[i] = f - g;
                }
            }
            return suff;
        }

        //This is the reverse of the normal implementation.  The algorithm normally starts at the back and then compares going forward.
        //Then the shifts are calculated going forwards.  We have reversed it because we want to show the first instance of non shifting match in our search.
        private int[] buildGoodSuffixShift(char[] pattern, int[] suff)
        {
            // Three passes: every shift starts at the pattern length, then positions are lowered
            // where a prefix of the pattern equals a suffix, then each inner suffix match sets the
            // shift at its end. For example, "abab" with suff 0, 2, 0, 4 gives 2, 2, 4, 1 and an
            // unused trailing 0.
            int patternLength = pattern.Length;
            int[] gs = new int[pattern.Length + 1];

            for (int i = 0; i < patternLength; i++)
            {
                gs[i] = patternLength;
            }
            int j = 0;
            for (int i = patternLength - 1; i >= -1; i--)
            {
                if (i == -1 || suff[i] == i + 1)
                {
                    while (j < patternLength - 1 - i)
                    {
                        if (gs[j] == patternLength)
                        {
                            gs[j] = patternLength - 1 - i;
                        }
                        j++;
                    }
                }
            }
            // Later values of i overwrite earlier ones at the same index; for "abab", i = 0 writes
            // 3 at index 3 and i = 2 then replaces it with 1.
            for (int i = 0; i <= patternLength - 2; ++i)
            {
                gs[patternLength - 1 - suff[i]] = patternLength - 1 - i;
            }
            return gs;
        }

        #endregion BoyerMoore

        public object Clone()
        {
            // MemberwiseClone leaves the clone sharing _syncLock and the plain, lowercase and
            // uppercase char arrays with the original. The compressed arrays, all four tables and
            // GetPageProperties are cleared, so the clone rebuilds them from its own CaseSensitive
            // value and parser.
            TextSearchProperties searchprops = (TextSearchProperties)this.MemberwiseClone();
            searchprops.SearchStringChar_Compressed = null;
            searchprops.SearchStringLower_Compressed = null;
            searchprops.SearchStringUpper_Compressed = null;
            searchprops.GetPageProperties = null;
            searchprops._badCharacterShift = null;
            searchprops._goodSuffixShift = null;
            searchprops._badCharacterShift_Compressed = null;
            searchprops._goodSuffixShift_Compressed = null;
            return searchprops;
        }

    }
}

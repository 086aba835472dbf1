/*
 * Turns a statement layout file and a parsed data stream into paged statement output. The layout
 * XML becomes StatementObjects, which are ordered by vertical position and then walked object by
 * object: field references in their text are replaced with record values, and each object is laid
 * out against a running Y caret. DeterminePageCount prepares a document with two passes over
 * GenerateStatementPages: the first evaluates suppression and builds copies of repeating areas,
 * the second counts pages. In final mode each call draws exactly one page. A StatementParser
 * shared through SubstitutionEngine, the sorted record list with its cursor, and many page-state
 * properties carry state between these calls, so AttachRenderEngine must run before page-by-page
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Meldanix.Common.Core;
using Meldanix.Drawing;
using Meldanix.Types;
using Point = System.Drawing.Point;
using Rectangle = Meldanix.Drawing.RECT;

namespace Meldanix.Core {
    #region Class StatementRenderingEngine
    /// <summary>
    ///     Used for multi-page overlay data.
    /// </summary>
    public class StatementRenderingEngine : IDisposable {
        #region Constant Fields

        /// <summary>
        /// Results of HandleControlPoint. NO_CONTROL_POINT is for ordinary objects; the others tell
        /// GenerateStatementPages to treat the control point normally, start or end a repeating
        /// pass, or skip it.
        /// </summary>
        private const int NO_CONTROL_POINT = 1;
        private const int NORMAL_CONTROL_POINT = 2;
        private const int BEGIN_REPEATING_CONTROL_POINT = 3;
        private const int END_REPEATING_CONTROL_POINT = 4;
        private const int IGNORE_CONTROL_POINT = 5;

        /// <summary>
        /// Render modes for GenerateStatementPages. RENDER_SUPPRESSRECORDS evaluates suppression
        /// and builds repeating copies without visible output. RENDER_PAGECOUNTS walks every page
        /// on memory DCs to count them. RENDER_FINAL draws a single page onto the caller's DC and
        /// returns.
        /// </summary>
        private const int RENDER_SUPPRESSRECORDS = 1;
        private const int RENDER_PAGECOUNTS = 2;
        private const int RENDER_FINAL = 3;

        #endregion

        #region Fields

        /// <summary>
        /// One entry per bounding-rectangle object in ListOrdered, built by
        /// GenerateOrderedObjectList and then opened, counted and closed as pages are laid out.
        /// </summary>
        private List<BoundingRect> BoundingRects;
        /// <summary>
        /// Stream-buddy state for objects placed beside a table; see StreamBuddyState and the table
        /// handling in GenerateStatementPages.
        /// </summary>
        private StreamBuddyState eStreamBuddyState;
        /// <summary>
        /// Data parser shared by every lookup. QuerySubstitutionEngine creates it only when given a
        /// nonzero item number and reuses it when called with 0.
        /// </summary>
        private StatementParser SubstitutionEngine;
        /// <summary>
        /// All layout objects, filled by SerializeLayout. GenerateOrderedObjectList replaces its
        /// contents with the Y-sorted order, and DrawPinnedObjects scans it for pinned objects.
        /// </summary>
        private List<StatementObject> ListObjects;
        /// <summary>
        /// Render order walked by GenerateStatementPages: the Y-sorted objects without pinned ones,
        /// with stream buddies placed ahead of their table. After the suppression pass, the
        /// repeating-area copies are inserted after the end-repeating control point.
        /// </summary>
        private List<StatementObject> ListOrdered;
        /// <summary>
        /// Copies of objects made during the suppression pass, one set for each further sticky
        /// iteration of a repeating area; they are later spliced into ListOrdered.
        /// </summary>
        private List<StatementObject> ListRepeatingArea;
        /// <summary>
        /// Records of the repeating object most recently bound by InitializeRepeatingObject,
        /// filtered and sorted. CurrentRepeatingRecord is the read cursor into this list.
        /// </summary>
        private List<StatementFieldValues> ListSortedRecords;
        /// <summary>
        /// Data object the current repeating object is bound to; the sort comparers, the filter and
        /// bar-chart labels resolve field definitions through it.
        /// </summary>
        public ExternalStatementObject CurrentExtObject;
        /// <summary>
        /// Document holding the external data objects and the session; QueryExternalObjects hands
        /// it out.
        /// </summary>
        private CoreDynamicDocument Doc;
        /// <summary>
        /// Margins after GetMarginSettings has adjusted them. FirstPageBottom is the bottom limit
        /// on the first page of a pass; later pages start at TopMargin and stop at BottomMargin.
        /// </summary>
        private int TopMargin;
        private int FirstPageTop;
        private int BottomMargin;
        private int FirstPageBottom;
        /// <summary>
        /// Field formatter built from Doc; FormatValue delegates to it.
        /// </summary>
        private StatementObjectFieldFormat Formatter;
        private bool _disposed;

        #endregion

        #region Auto-Implemented Properties

        public string LayoutFile { get; set; }
        public DynamicDocument StatementLayout { get; set; }
        /// <summary>
        /// Data stream the parser reads. Most calls pass its length through Convert.ToInt32, which
        /// throws for streams longer than Int32.MaxValue bytes.
        /// </summary>
        public StreamReader sr { get; set; }

        /// <summary>
        /// Sections of StatementLayout, cached lazily by GetMasterObject, GetStatementObjects and
        /// GetOverlayObject.
        /// </summary>
        private DynamicDocumentMasterObject MasterObject { get; set; }
        private DynamicDocumentSTMTObjects STMTObjects { get; set; }
        private DynamicDocumentSTMTOverlay StatementOverlay { get; set; }

        /// <summary>
        /// Page counter for the current pass. InitializePageGenerator resets it and each new page
        /// increments it, so in non-final modes GenerateStatementPages returns it as the page
        /// count.
        /// </summary>
        private int CurrentPage { get; set; }
        /// <summary>
        /// Amount a table still has to draw after DrawSpecialAt. A value of 0 or -1 means the
        /// object finished on this page; any other value keeps the same object for the next page.
        /// </summary>
        private long Remaining { get; set; }
        /// <summary>
        /// TotalObjects is ListOrdered.Count as captured by InitializePageGenerator; CurrentObject
        /// is the index of the next object to lay out.
        /// </summary>
        private int TotalObjects { get; set; }
        private int CurrentObject { get; set; }
        /// <summary>
        /// Page count from the last count pass. -1, as returned by AttachRenderEngine, means the
        /// engine could not attach.
        /// </summary>
        private int TotalPages { get; set; }
        /// <summary>
        /// Stream-buddy bookkeeping. StreamReturnBuddy is the index of the buddy object to return
        /// to after its table is drawn, StartBuddyObject is where the buddy sequence began, and
        /// SaveRemaining holds the table's Remaining while the buddy is drawn.
        /// </summary>
        private int StreamReturnBuddy { get; set; }
        private int StartBuddyObject { get; set; }
        private long SaveRemaining { get; set; }
        /// <summary>
        /// Number of begin-repeating control points passed in this page generator run; end-point
        /// copies store it.
        /// </summary>
        private int IterationContext { get; set; }
        /// <summary>
        /// Objects drawn on the current page. 0 means the caret is still at the top of the page,
        /// where several control points have no effect.
        /// </summary>
        private int PageOrdinal { get; set; }
        /// <summary>
        /// Gap from the end-repeating control point to the next object, added once the sticky
        /// records are exhausted.
        /// </summary>
        private int PostRepeatingSpace { get; set; }
        /// <summary>
        /// Index in ListRepeatingArea of the latest begin-repeating copy, or -1 outside a replay;
        /// the suppression-link scans use it to find the copies of the current iteration.
        /// </summary>
        private int LastRepeatingBoundary { get; set; }
        /// <summary>
        /// FirstPage selects the first-page start and bottom margin for the next page. AllDone ends
        /// the inner page loop. StartTable tells DrawSpecialAt whether a table starts fresh or
        /// continues.
        /// </summary>
        private bool FirstPage { get; set; }
        private bool AllDone { get; set; }
        private bool StartTable { get; set; }
        /// <summary>
        /// Passed to sticky substitution as its first-time flag. InitializePageGenerator sets it
        /// and it is cleared when the first outer pass of GenerateStatementPages ends.
        /// </summary>
        private bool FirstTime { get; set; }
        /// <summary>
        /// Set when a sticky transition object was met, so that the next valid sticky object
        /// recalculates running balances first.
        /// </summary>
        private bool RecalculateBalances { get; set; }
        /// <summary>
        /// Set when substitution of a valid sticky record fails; the outer render loop then ends.
        /// </summary>
        private bool StickyExhausted { get; set; }
        /// <summary>
        /// True when a sticky transition happened inside the current repeating pass; the
        /// end-repeating point then skips LoopTransition.
        /// </summary>
        private bool TransitionInsideLoop { get; set; }
        /// <summary>
        /// True once an object has been drawn since the last begin-repeating point; it controls gap
        /// handling at loop boundaries.
        /// </summary>
        private bool RenderedObject { get; set; }
        /// <summary>
        /// Data source time, used for every date-time replacement object.
        /// </summary>
        private DateTime RenderTime { get; set; }
        private bool StickyItemsExist { get; set; }
        /// <summary>
        /// Read cursor into ListSortedRecords, advanced by GetNextSortedRepeating.
        /// </summary>
        private int CurrentRepeatingRecord { get; set; }
        /// <summary>
        /// Object currently being substituted or drawn; StreamSubstitutionCallback works on it.
        /// </summary>
        public StatementObject CurrentStatementObject { get; set; }
        /// <summary>
        /// Index of the next page RenderPage will draw. It is -1 until BeginPrinting sets it to 0.
        /// </summary>
        private long NextRenderPage { get; set; }

        /// <summary>
        /// Previous value seen by CheckSkipField; -1 marks that none has been seen yet.
        /// </summary>
        private long LastSkipCheckValue { get; set; }

        /// <summary>
        /// Clears the skip-indicator state so that the next CheckSkipField call starts a new
        /// sequence.
        /// </summary>
        private void ResetSkipCheck() {
            LastSkipCheckValue = -1;
            UsedSkipIndicator = false;
        }

        /// <summary>
        /// Set once any skip-indicator check has found a gap.
        /// </summary>
        public bool UsedSkipIndicator { get; set; }
        /// <summary>
        /// Function processor created with this engine. It evaluates conditions, formats values,
        /// and computes running balances and derived lines.
        /// </summary>
        private StatementObjectFunctionProcessor FunctionProcessor { get; set; }
        /// <summary>
        /// Synthetic data object that GetDescriptorParent builds once for balance-descriptor
        /// records.
        /// </summary>
        private ExternalStatementObject DescriptorParent { get; set; }
        /// <summary>
        /// Item number the current parser was built for. QuerySubstitutionEngine reuses the parser
        /// only for this number or for 0.
        /// </summary>
        private long WorkingItem { get; set; }
        /// <summary>
        /// Set by AttachRenderEngine when at least one page exists; without it, RenderNextPage
        /// draws nothing.
        /// </summary>
        private bool HaveRenderedPage { get; set; }
        private List<string> Pages { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Reads the ReduceColumns setting of the layout's master object.
        /// </summary>
        public bool GetReduceColumns() {
            return GetMasterObject().ReduceColumns;
        }

        /// <summary>
        /// Number of sorted records not yet read. With 5 records and the cursor at 2, it returns 3.
        /// </summary>
        public int RepeatingListSize() {
            return ListSortedRecords.Count - CurrentRepeatingRecord;
        }

        #endregion

        #region Public Constructors

        // Constructor
        public StatementRenderingEngine(string layoutFile, CoreDynamicDocument objects, StreamReader reader) {
            // Order matters in this constructor. Doc must be non-null before the data source time
            // and the formatter are read from it. sr must be set before
            // InitializeFunctionProcessor, which reads its length. SerializeLayout must load the
            // layout before GetMarginSettings reads the master object, and the margin fields are
            // passed by ref so that they receive the adjusted values.
            LayoutFile = layoutFile;
            Doc = objects;
            SubstitutionEngine = null;
            StickyItemsExist = false;
            CurrentStatementObject = null;
            CurrentExtObject = null;
            NextRenderPage = -1;
            TotalPages = 0;
            eStreamBuddyState = StreamBuddyState.inactive;
            StreamReturnBuddy = -1;
            StartBuddyObject = -1;
            SaveRemaining = -1;
            PostRepeatingSpace = -1;
            LastRepeatingBoundary = -1;
            HaveRenderedPage = false;
            WorkingItem = -1;
            ResetSkipCheck();
            // Render time is read once and reused for every date-time replacement.
            RenderTime = DataSource.GetDataSourceTime(Doc._session.DataSourceName);
            Pages = new List<string>();

            MasterObject = null;
            STMTObjects = null;
            BoundingRects = new List<BoundingRect>();
            ListObjects = new List<StatementObject>();
            ListOrdered = new List<StatementObject>();
            ListRepeatingArea = new List<StatementObject>();
            ListSortedRecords = new List<StatementFieldValues>();
            Formatter = new StatementObjectFieldFormat(Doc);


            sr = reader;
            InitializeFunctionProcessor();
            SerializeLayout();
            GetMarginSettings(ref FirstPageTop, ref FirstPageBottom, ref TopMargin, ref BottomMargin);
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Finalizer releases object fonts when Dispose was not called; Dispose suppresses it.
        /// </summary>
        ~StatementRenderingEngine() {
            DestroyObjectResources();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the function processor and, when both the document and a parser are available,
        /// builds its static lookup table. When called from the constructor no parser exists yet,
        /// so QuerySubstitutionEngine with item 0 returns false, and AttachRenderEngine builds the
        /// table later.
        /// </summary>
        public void InitializeFunctionProcessor() {
            StatementParser subEngine = null;
            CoreDynamicDocument allObjects = null;
            FunctionProcessor = new StatementObjectFunctionProcessor(this);
            if (QueryExternalObjects(ref allObjects) && QuerySubstitutionEngine(ref subEngine, sr, 0,
                Convert.ToInt32(sr.BaseStream.Length), 0)) {
                FunctionProcessor.BuildStaticLookupTable(allObjects, subEngine);
            }
            // Drops any cached balance-descriptor parent, so GetDescriptorParent builds a new one.
            DescriptorParent = null;
        }

        /// <summary>
        ///     this will get and properly convert all margin settings from the layout file.
        /// </summary>
        public void GetMarginSettings(ref int firstPageTop, ref int firstPageBottom, ref int topMargin,
            ref int bottomMargin) {
            // Layout margins are shifted by 50, with 0 meaning a default. A top of 0 becomes -50
            // and then 0; a top of 100 becomes 150. A bottom of 0 becomes -1150 and then -1100; a
            // bottom of -900 becomes -850. Y values decrease down the page, so a lower margin is a
            // more negative number.
            topMargin = Convert.ToInt32(GetMasterObject().TopMargin);
            bottomMargin = Convert.ToInt32(GetMasterObject().BottomMargin);
            firstPageBottom = Convert.ToInt32(GetMasterObject().FirstPageBottom);
            // -1 means the first page has no bottom of its own, so it takes the raw bottom margin
            // before the adjustments below. With a bottom margin of 0 it also ends at -1100.
            if (firstPageBottom == -1) {
                firstPageBottom = bottomMargin;
            }

            if (topMargin == 0) {
                topMargin = Convert.ToInt32(-1 * 50);
            }
            topMargin = topMargin + Convert.ToInt32(50);
            if (firstPageTop == 0) {
                // In the case where FirstPageTop is set to 0, Convert that to a negative number
                firstPageTop = Convert.ToInt32(-1 * 50);
            }
            firstPageTop = firstPageTop + Convert.ToInt32(50);

            if (bottomMargin == 0) {
                bottomMargin = Convert.ToInt32(-1 * 1150);
            }
            bottomMargin = bottomMargin + Convert.ToInt32(50);
            if (firstPageBottom == 0) {
                // In the case where FirstPageBottom is set to 0, Convert that to a negative number
                firstPageBottom = Convert.ToInt32(-1 * 1150);
            }
            firstPageBottom = firstPageBottom + Convert.ToInt32(50);
        }

        /// <summary>
        ///     This function is used to initialize a static object. Returns true if the text substitution succeeds, otherwise
        ///     returns false.
        /// </summary>
        public bool InitializeStaticObject(StatementObject workingObj, CoreDynamicDocument allObjects,
            StatementParser subEngine, bool checkSuppression, bool recurse) {
            // Objects with no data object, or tied to a Hard one, are resolved here and return
            // true. Tables and anything bound to sticky, linked or repeating data return false, so
            // ResolveStickyObject handles them instead.
            bool bResult = false;

            CurrentStatementObject = workingObj;
            if (workingObj.ObjectType != (int)StatementObject.objectTypes.SubTable &&
                workingObj.ObjectType != (int)StatementObject.objectTypes.SummaryTable) {
                ExternalStatementObject extObject = allObjects.GetObjectByName(workingObj.AssignedObject);
                if (extObject == null || extObject.ObjectType == ExternalStatementObject.objectType.Hard) {
                    PerformTextSubstitution(workingObj, extObject, false, recurse, false, checkSuppression);
                    CalculateDerivedFields(workingObj, allObjects);
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        ///     This function is used to initialize a repeating object. Returns true if the text substitution succeeds,
        ///     otherwise returns false.
        /// </summary>
        public bool InitializeRepeatingObject(StatementObject obj, bool getAll = false, bool needSort = true,
            bool bindOnly = false) {
            // Binds obj to its data object and, unless bindOnly, loads its records into
            // ListSortedRecords and resets the cursor. With getAll, every repeating record is read
            // from the start of the data and the parser position is restored afterwards; otherwise
            // only the current repeating context is read. Returns true when records were loaded
            // and, for data objects, at least one survived the filter.
            bool bResult = false;

            CurrentStatementObject = obj;
            CoreDynamicDocument allObjects = Doc;
            // bindOnly keeps the current records and cursor and only rebinds CurrentExtObject.
            if (!bindOnly) {
                CurrentRepeatingRecord = 0;
                ListSortedRecords.Clear();
            }
            if (allObjects != null) {
                CurrentExtObject = allObjects.GetObjectByName(CurrentStatementObject.AssignedObject);

                if (!bindOnly) {
                    if (CurrentExtObject != null) {
                        StatementFieldValues repeatingValue = null;
                        String objID = CurrentExtObject.ObjectID;

                        // SavePosition and RestorePosition are paired only in this branch. Sticky
                        // and linked objects clear getAll, so the restore further down is skipped
                        // for them.
                        if (CurrentExtObject.ObjectType == ExternalStatementObject.objectType.Repeating) {
                            if (getAll) {
                                SubstitutionEngine.SavePosition();
                                SubstitutionEngine.Reset();
                            } else {
                                SubstitutionEngine.ResetThisRepeating();
                            }

                            repeatingValue = getAll
                                ? SubstitutionEngine.GetAllRepeating(objID)
                                : SubstitutionEngine.GetRepeating(objID);

                            // Reads until the parser returns null; bResult records that at least
                            // one record arrived.
                            while (repeatingValue != null) {
                                ListSortedRecords.Add(repeatingValue);
                                repeatingValue = getAll
                                    ? SubstitutionEngine.GetAllRepeating(objID)
                                    : SubstitutionEngine.GetRepeating(objID);
                                bResult = true;
                            }
                        } else if (CurrentExtObject.ObjectType == ExternalStatementObject.objectType.Sticky) {
                            getAll = false;
                            repeatingValue = SubstitutionEngine.GetAllSticky(objID);
                            while (repeatingValue != null) {
                                ListSortedRecords.Add(repeatingValue);
                                repeatingValue = SubstitutionEngine.GetAllSticky(objID);
                                bResult = true;
                            }
                        } else if (CurrentExtObject.ObjectType == ExternalStatementObject.objectType.Linked) {
                            getAll = false;
                            repeatingValue = SubstitutionEngine.GetAllLinked(objID);
                            while (repeatingValue != null) {
                                ListSortedRecords.Add(repeatingValue);
                                repeatingValue = SubstitutionEngine.GetAllLinked(objID);
                                bResult = true;
                            }
                        }

                        // The filter runs before sorting, so only surviving records are sorted. If
                        // it removes all of them, the object reports no data.
                        if (bResult) {
                            ApplyFilter(obj);
                            if (ListSortedRecords.Count == 0) {
                                bResult = false;
                            } else {
                                if (needSort) {
                                    SortRepeatingRecords(obj);
                                }
                            }
                        }

                        if (getAll) {
                            SubstitutionEngine.RestorePosition();
                        }

                        // Skip-indicator checks restart for each newly loaded record set.
                        ResetSkipCheck();
                    } else {
                        // With no data object, a balance-descriptor object outside a getAll call
                        // takes generated records from the function processor. It then binds to
                        // the synthetic descriptor parent, whose DATE and BALANCE fields serve
                        // later field lookups.
                        if (!getAll && Common.FlagUtility.IsFlagSet(obj.Attributes, (long)StatementObject.attribType.BalanceDescriptor)) {
                            List<StatementFieldValues> ListDescriptors = null;
                            if (FunctionProcessor.GenerateDataStreamRecords(ref ListDescriptors)) {
                                for (Int32 j = 0; j < ListDescriptors.Count; j++) {
                                    ListSortedRecords.Add(ListDescriptors[j]);
                                    bResult = true;
                                }
                                if (bResult) {
                                    CurrentExtObject = GetDescriptorParent(allObjects);
                                }
                            }
                        }
                    }
                    // Table headers are resolved after each load, so every table load refreshes
                    // them.
                    if (obj.ObjectType == (Int32)StatementObject.objectTypes.SubTable) {
                        ResolveTableHeaders(obj);
                    }
                } else {
                    // In bindOnly mode, a balance-descriptor object without a data object still
                    // needs the synthetic parent for field lookups.
                    if (CurrentExtObject == null && !getAll &&
                        Common.FlagUtility.IsFlagSet(obj.Attributes, (long)StatementObject.attribType.BalanceDescriptor)) {
                        CurrentExtObject = GetDescriptorParent(allObjects);
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        ///     This function applies the filter to the sorted repeating records
        /// </summary>
        public void ApplyFilter(StatementObject obj) {
            // Removes the records for which the override filter expression is false. Each record
            // gets its own copy of the expression, with field references replaced by quoted
            // condition values through CurrentExtObject, which must already be bound. The loop
            // runs backward so that RemoveAt does not shift records still to be checked. Without
            // override settings, or with an empty expression, the list stays unchanged.
            DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting osort = obj.OverrideSorting;
            if (osort != null) {
                if (osort.FilterExpression.Length > 0) {
                    for (int i = ListSortedRecords.Count - 1; i > -1; i--) {
                        StatementFieldValues item = ListSortedRecords[i];
                        String filterString = osort.FilterExpression;
                        ReplaceStandaloneReferences(obj, CurrentExtObject, item, false, ref filterString, true, true,
                            true);
                        if (FunctionProcessor.CheckCondition(filterString) == false) {
                            ListSortedRecords.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     This function is used to sort repeating records. Default sorting is based on dates (desc)
        ///     Used Shell Sort algorithm to sort repeating records.
        /// </summary>
        public void SortRepeatingRecords(StatementObject obj) {
            // Shell sort with gaps 1, 4, 13, 40 and so on. For 10 records the first loop stops at
            // 13, then passes run with gaps 4, 1 and 0. Each pass is an insertion sort: a record
            // moves ahead while the comparer says it belongs before the one a gap earlier.
            // ForcedNonSort keeps the loaded order, and IsActive selects the override comparer
            // instead of the field list's default sort settings.
            if (!obj.OverrideSorting.ForcedNonSort) {
                bool doOverrideSorting = obj.OverrideSorting.IsActive;

                int i;
                int j;
                int n = ListSortedRecords.Count;

                // Empty body: the loop only finds the first gap larger than the record count.
                for (i = 1; i <= n; i = 3 * i + 1) {
                }

                for (;;) {
                    i /= 3;
                    for (int hi = i; hi < n; hi++) {
                        StatementFieldValues top = ListSortedRecords[hi];
                        j = hi;
                        bool isLarger = false;

                        StatementFieldValues bottom = ListSortedRecords[j - i];

                        // Both comparers take the record being placed first and return true when
                        // it should move ahead of the second.
                        if (doOverrideSorting)
                            isLarger = CompareSFVsOverride(obj, top, bottom);
                        else
                            isLarger = CompareSFVsDefault(top, bottom);

                        // The j < i test stops the shift at the front of the list, before j - i
                        // would go negative.
                        while (isLarger) {
                            ListSortedRecords[j] = ListSortedRecords[j - i];
                            j -= i;

                            if (j < i)
                                break;
                            bottom = ListSortedRecords[j - i];

                            if (doOverrideSorting)
                                isLarger = CompareSFVsOverride(obj, top, bottom);
                            else
                                isLarger = CompareSFVsDefault(top, bottom);

                        }
                        ListSortedRecords[j] = top;
                    }
                    // The pass with gap 0 ends the sort.
                    if (i == 0) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///     This function sorts topSFV and bottomSFV using the default sorting mechanism. If topSFV is smaller than bottomSFV,
        ///     returns true
        /// </summary>
        public bool CompareSFVsDefault(StatementFieldValues bottom, StatementFieldValues top) {
            // Returns true when the first argument (bottom, the record being placed) should come
            // before the second (top), using the sort settings of CurrentExtObject's field list.
            // Fields are checked in list order, and only those with a sort type count. The first
            // field that differs decides; equal or unparsable values fall through to the next
            // field. Without a bound object, a field list or configured sorting, it returns false
            // and the order is kept.
            bool bFlag = false;
            StatementFieldList fieldlist = CurrentExtObject != null ? CurrentExtObject.FieldList : null;

            if (fieldlist != null) {
                if (fieldlist.SortingConfigured()) {
                    bool isMax = false, tempFlag = true;
                    // The loop ends when a field says the first record goes first (isMax) or
                    // second (tempFlag false).
                    for (int itr = fieldlist.ObjectSize, i = 0; (i < itr) && tempFlag && !isMax; i++) {
                        StatementField tempField = fieldlist.GetAt(i);
                        int orderby = tempField.SortType;
                        if (orderby != (int)CoreDynamicDocument.SORTOPERATION.none) {
                            StatementObjectField topSOF = top.FindFieldByName(tempField.FieldName);
                            StatementObjectField bottomSOF = bottom.FindFieldByName(tempField.FieldName);

                            if ((topSOF != null) && (bottomSOF != null)) {
                                // Dates and text use fine formatting on both sides, so they are
                                // compared in the same form.
                                bool forceFineFormat = tempField.FieldDataType == (int)FieldDataTypes.dateTime ||
                                                 tempField.FieldDataType == (int)FieldDataTypes.text;

                                string topSt = FunctionProcessor.GenericFormat(topSOF.GetStrValue(),
                                        tempField.FieldDataType, this, forceFineFormat, tempField);

                                string bottomSt = FunctionProcessor.GenericFormat(bottomSOF.GetStrValue(),
                                        tempField.FieldDataType, this, forceFineFormat, tempField);

                                switch (orderby) {
                                    case (int)CoreDynamicDocument.SORTOPERATION.ascending:
                                        switch (tempField.FieldDataType) {
                                            case (int)FieldDataTypes.text:
                                                // Case-insensitive text order. With ascending sort,
                                                // "apple" placed against "Banana" compares below
                                                // zero and moves ahead.
                                                int result = bottomSt.ToLower().CompareTo(topSt.ToLower());
                                                if (result < 0) {
                                                    isMax = true;
                                                } else if (result > 0) {
                                                    tempFlag = false;
                                                }
                                                break;
                                            case (int)FieldDataTypes.currency:
                                            case (int)FieldDataTypes.integer:
                                            case (int)FieldDataTypes.float32:
                                            case (int)FieldDataTypes.dblFloat:
                                                double topD = Convert.ToDouble(topSt);
                                                double bottomD = Convert.ToDouble(bottomSt);
                                                if (bottomD < topD) {
                                                    isMax = true;
                                                } else if (bottomD > topD) {
                                                    tempFlag = false;
                                                }
                                                break;
                                            case (int)FieldDataTypes.dateTime:
                                                DateTime topDT, bottomDT;
                                                // If either date fails to parse, this field counts
                                                // as equal and the next sort field decides.
                                                if (DateTime.TryParse(topSt, out topDT) &&
                                                    DateTime.TryParse(bottomSt, out bottomDT)) {
                                                    if (bottomDT < topDT) {
                                                        isMax = true;
                                                    } else if (bottomDT > topDT) {
                                                        tempFlag = false;
                                                    }
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    // Descending mirrors the ascending cases with the comparisons
                                    // reversed, so the larger value moves ahead.
                                    case (int)CoreDynamicDocument.SORTOPERATION.descending:
                                        switch (tempField.FieldDataType) {
                                            case (int)FieldDataTypes.text:
                                                int result = bottomSt.ToLower().CompareTo(topSt.ToLower());
                                                if (result > 0) {
                                                    isMax = true;
                                                } else if (result < 0) {
                                                    tempFlag = false;
                                                }
                                                break;
                                            case (int)FieldDataTypes.currency:
                                            case (int)FieldDataTypes.integer:
                                            case (int)FieldDataTypes.float32:
                                            case (int)FieldDataTypes.dblFloat:
                                                double topD = Convert.ToDouble(topSt);
                                                double bottomD = Convert.ToDouble(bottomSt);
                                                if (bottomD > topD) {
                                                    isMax = true;
                                                } else if (bottomD < topD) {
                                                    tempFlag = false;
                                                }
                                                break;
                                            case (int)FieldDataTypes.dateTime:
                                                DateTime topDT, bottomDT;
                                                if (DateTime.TryParse(topSt, out topDT))
                                                    if (DateTime.TryParse(bottomSt, out bottomDT)) {
                                                        if (bottomDT > topDT) {
                                                            isMax = true;
                                                        } else if (bottomDT < topDT) {
                                                            tempFlag = false;
                                                        }
                                                    }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    if (isMax) {
                        bFlag = true;
                    }
                }
            }
            return bFlag;
        }

        /// <summary>
        ///     This function sorts topSFV and bottomSFV using the override sorting settings. If topSFV is smaller than bottomSFV,
        ///     returns true
        /// </summary>
        public bool CompareSFVsOverride(StatementObject obj, StatementFieldValues bottom, StatementFieldValues top) {
            // Same decision rule as CompareSFVsDefault, but the keys are up to three
            // field/direction pairs from the object's override sorting, each resolved as a field
            // of CurrentExtObject. A key is skipped when its direction is none, its name is empty,
            // or either record or the data object lacks the field. Returns false without override
            // settings or a bound data object.
            bool bFlag = false;
            DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting sort = obj.OverrideSorting;

            if (sort != null && CurrentExtObject != null) {
                bool isMax = false, tempFlag = true;
                // Keys 1 to 3 are tried in order until one decides.
                for (int i = 1; (i < 4) && tempFlag && !isMax; i++) {
                    CoreDynamicDocument.SORTOPERATION thisField = GetSortOperation(sort, i);
                    string thisFieldName = GetSortField(sort, i);

                    if (((Int64)thisField != (Int64)CoreDynamicDocument.SORTOPERATION.none) &&
                        Meldanix.StringUtils.IsNotNullOrEmpty(thisFieldName)) {
                        StatementObjectField topSOF = top.FindFieldByName(thisFieldName);
                        StatementObjectField bottomSOF = bottom.FindFieldByName(thisFieldName);
                        StatementField thisExtField = CurrentExtObject.GetFieldByName(thisFieldName);

                        if ((topSOF != null) && (bottomSOF != null) && (thisExtField != null)) {
                            bool bForceFineFormatting = thisExtField.FieldDataType ==
                                                        (int)FieldDataTypes.dateTime ||
                                                        thisExtField.FieldDataType == (int)FieldDataTypes.text;

                            string topSt = FunctionProcessor.GenericFormat(
                                    topSOF.GetStrValue(), thisExtField.FieldDataType, this,
                                    bForceFineFormatting, thisExtField);

                            string bottomSt = FunctionProcessor.GenericFormat(
                                    bottomSOF.GetStrValue(), thisExtField.FieldDataType, this,
                                    bForceFineFormatting, thisExtField);

                            if (thisField == CoreDynamicDocument.SORTOPERATION.ascending) {
                                switch (thisExtField.FieldDataType) {
                                    case (int)FieldDataTypes.text:
                                        int result = bottomSt.ToLower().CompareTo(topSt.ToLower());
                                        if (result < 0) {
                                            isMax = true;
                                        } else if (result > 0) {
                                            tempFlag = false;
                                        }
                                        break;
                                    case (int)FieldDataTypes.currency:
                                    case (int)FieldDataTypes.integer:
                                    case (int)FieldDataTypes.float32:
                                    case (int)FieldDataTypes.dblFloat:
                                        double topD = Convert.ToDouble(topSt);
                                        double bottomD = Convert.ToDouble(bottomSt);
                                        if (bottomD < topD) {
                                            isMax = true;
                                        } else if (bottomD > topD) {
                                            tempFlag = false;
                                        }
                                        break;
                                    case (int)FieldDataTypes.dateTime:
                                        DateTime topDT, bottomDT;
                                        if (DateTime.TryParse(topSt, out topDT) &&
                                            DateTime.TryParse(bottomSt, out bottomDT)) {
                                            if (bottomDT < topDT) {
                                                isMax = true;
                                            } else if (bottomDT > topDT) {
                                                tempFlag = false;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            } else if (thisField == CoreDynamicDocument.SORTOPERATION.descending) {
                                switch (thisExtField.FieldDataType) {
                                    case (int)FieldDataTypes.text:
                                        int result = bottomSt.ToLower().CompareTo(topSt.ToLower());
                                        if (result > 0) {
                                            isMax = true;
                                        } else if (result < 0) {
                                            tempFlag = false;
                                        }
                                        break;
                                    case (int)FieldDataTypes.currency:
                                    case (int)FieldDataTypes.integer:
                                    case (int)FieldDataTypes.float32:
                                    case (int)FieldDataTypes.dblFloat:
                                        double topD = Convert.ToDouble(topSt);
                                        double bottomD = Convert.ToDouble(bottomSt);
                                        if (bottomD > topD) {
                                            isMax = true;
                                        } else if (bottomD < topD) {
                                            tempFlag = false;
                                        }
                                        break;
                                    case (int)FieldDataTypes.dateTime:
                                        DateTime topDT, bottomDT;
                                        if (DateTime.TryParse(topSt, out topDT))
                                            if (DateTime.TryParse(bottomSt, out bottomDT)) {
                                                if (bottomDT > topDT) {
                                                    isMax = true;
                                                } else if (bottomDT < topDT) {
                                                    tempFlag = false;
                                                }
                                            }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
                if (isMax) {
                    bFlag = true;
                }
            }
            return bFlag;
        }

        /// <summary>
        ///     A simple method to retrieve the Sort opraeatopr corresponding to the index
        /// </summary>
        private CoreDynamicDocument.SORTOPERATION GetSortOperation(
            DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting sort, int i) {
            // Maps key index 1 to 3 to the matching override operation. Any other index gives
            // none, which CompareSFVsOverride skips.
            CoreDynamicDocument.SORTOPERATION operation = CoreDynamicDocument.SORTOPERATION.none;
            switch (i) {
                case 1:
                    operation = (CoreDynamicDocument.SORTOPERATION)sort.SortOperation1;
                    break;
                case 2:
                    operation = (CoreDynamicDocument.SORTOPERATION)sort.SortOperation2;
                    break;
                case 3:
                    operation = (CoreDynamicDocument.SORTOPERATION)sort.SortOperation3;
                    break;
            }
            return operation;
        }

        /// <summary>
        ///     A simple method to retrieve the Sort Field corresponding to the index
        /// </summary>
        private string GetSortField(DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting sort, int i) {
            // Maps key index 1 to 3 to the matching override field name. Any other index gives an
            // empty string.
            string fieldName = string.Empty;

            switch (i) {
                case 1:
                    fieldName = sort.SortField1;
                    break;
                case 2:
                    fieldName = sort.SortField2;
                    break;
                case 3:
                    fieldName = sort.SortField3;
                    break;
            }

            return fieldName;
        }

        /// <summary>
        /// Builds once, and caches, a synthetic repeating data object with a DATE field sorted
        /// ascending and an unsorted BALANCE field. It serves as the data object for generated
        /// balance-descriptor records. The document's dirty flag is cleared after the fields are
        /// added.
        /// </summary>
        public ExternalStatementObject GetDescriptorParent(CoreDynamicDocument allObjects) {
            if (DescriptorParent == null) {
                DescriptorParent = new ExternalStatementObject(allObjects) {
                    ObjectName = "###BALANCE#DESCRIPTOR###",
                    ObjectID = "99999999",
                    ObjectType = ExternalStatementObject.objectType.Repeating
                };

                StatementField balanceMock = new StatementField(DescriptorParent, allObjects);
                StatementField dateMock = new StatementField(DescriptorParent, allObjects);

                dateMock.FieldName = "DATE";
                dateMock.FieldDataType = (int)FieldDataTypes.dateTime;
                dateMock.FieldExample = "01/01/2001";
                dateMock.SortRank = 1;
                dateMock.SortType = (int)CoreDynamicDocument.SORTOPERATION.ascending;

                balanceMock.FieldName = "BALANCE";
                balanceMock.FieldDataType = (int)FieldDataTypes.currency;
                balanceMock.FieldExample = "0.00";
                balanceMock.SortRank = 2;
                balanceMock.SortType = (int)CoreDynamicDocument.SORTOPERATION.none;

                // BALANCE is added first. Default sorting walks the list in order, so BALANCE,
                // which has no sort type, is passed over and DATE decides.
                DescriptorParent.FieldList.Add(balanceMock);
                DescriptorParent.FieldList.Add(dateMock);
                allObjects.SetDirtyFlag(false);
            }
            return DescriptorParent;
        }

        /// <summary>
        /// Copies the table's header and column header texts into their substitution fields and
        /// resolves references in them with no data object and no record. Plain field references
        /// become the formatter's result for an empty value, and OBJECT+FIELD references are looked
        /// up globally.
        /// </summary>
        public void ResolveTableHeaders(StatementObject obj) {
            obj.SubTableHeader = obj.TableHeader;
            ReplaceStandaloneReferences(obj, null, null, false, ref obj.SubTableHeader, true);
            obj.SubColumnHeader = obj.ColumnHeader;
            ReplaceStandaloneReferences(obj, null, null, false, ref obj.SubColumnHeader, true);
            obj.ColumnHeaderSub2 = obj.ColumnHeader2;
            ReplaceStandaloneReferences(obj, null, null, false, ref obj.ColumnHeaderSub2, true);
            obj.ColumnHeaderSub3 = obj.ColumnHeader3;
            ReplaceStandaloneReferences(obj, null, null, false, ref obj.ColumnHeaderSub3, true);
        }

        /// <summary>
        ///     Receives a callback from streamData and does substitution processing.
        /// </summary>
        public bool StreamSubstitutionCallback() {
            // Callback path for streamed data. The object is substituted from the next sorted
            // record; derived fields are then computed from that same record, which
            // GetPreviousSortedRepeating returns once the cursor has moved. Returns false when
            // substitution fails, for example when no record is left.
            bool bResult = false;
            if (PerformTextSubstitution(CurrentStatementObject, CurrentExtObject, false, true, true)) {
                bResult = true;
                CalculateDerivedFields(CurrentStatementObject, CurrentExtObject.Document, true);
            }
            return bResult;
        }

        /// <summary>
        /// Resolves the three table total lines. Each line is substituted with no data object, then
        /// run through ProcessLineItem with an empty record. SubstitutionText serves as scratch
        /// space and is left holding the third total. Nothing happens without a function processor,
        /// a bound data object or an available parser.
        /// </summary>
        public void ResolveTableTotals(StatementObject obj) {
            if (FunctionProcessor != null && CurrentExtObject != null) {
                StatementParser subEngine = null;
                if (QuerySubstitutionEngine(ref subEngine, sr, 0, (int)sr.BaseStream.Length, 0) != false) {
                    // If the fields contained in the total statements are not from the repeating object return an
                    // actual value. That would mean that this is a fixed line that we just want to print.
                    // Otherwise the totals will be completely empty, because no values are getting replaced
                    StatementFieldValues sfv = new StatementFieldValues();

                    String sReplaceString = obj.TableTotals;
                    ReplaceStandaloneReferences(obj, null, null, false, ref sReplaceString, true);
                    obj.SubstitutionText = sReplaceString;
                    FunctionProcessor.ProcessLineItem(obj, CurrentExtObject.Document, sfv, subEngine, this, null);
                    obj.TableSubstitution = obj.SubstitutionText;

                    sReplaceString = obj.TableTotal2;
                    ReplaceStandaloneReferences(obj, null, null, false, ref sReplaceString, true);
                    obj.SubstitutionText = sReplaceString;
                    FunctionProcessor.ProcessLineItem(obj, CurrentExtObject.Document, sfv, subEngine, this, null);
                    obj.TableSubTotal2 = obj.SubstitutionText;

                    sReplaceString = obj.TableTotal3;
                    ReplaceStandaloneReferences(obj, null, null, false, ref sReplaceString, true);
                    obj.SubstitutionText = sReplaceString;
                    FunctionProcessor.ProcessLineItem(obj, CurrentExtObject.Document, sfv, subEngine, this, null);
                    obj.TableSubTotal3 = obj.SubstitutionText;
                }
            }
        }

        /// <summary>
        /// Loads the layout XML into StatementLayout with DTDs ignored, converts each statement
        /// item into a StatementObject in ListObjects, and creates their fonts. It must run before
        /// anything reads the master object, because the lookup methods search StatementLayout.
        /// </summary>
        public void SerializeLayout() {
                    var xmlReaderSettings = new System.Xml.XmlReaderSettings {
                        //Have to enable DtdProcessing to allow for the line breaks to be added to the XML stream.
                        //However DTD processing is always a security risk. When enabling there are mitigation options
                        //to avoid potential attacks. Ignoring the DTD for this use case should mitigate security risks.
                        DtdProcessing = System.Xml.DtdProcessing.Ignore
                    };
            using (TextReader tr = new StreamReader(LayoutFile)) {
                using (var xr = System.Xml.XmlReader.Create((tr), xmlReaderSettings)) {
                    System.Xml.Serialization.XmlSerializer ds = new System.Xml.Serialization.XmlSerializer(typeof(DynamicDocument));
                    StatementLayout = ds.Deserialize(xr) as DynamicDocument;

                    if (GetStatementObjects() != null) {
                        foreach (DynamicDocumentSTMTObjectsSTMTObjectsItem obj in GetStatementObjects().STMTObjectsItem) {
                            // Convert to temporary StatementObject data
                            StatementObject temp = StatementObject.FromDynamicDocumentSTMTObjectsSTMTObjectsItem(obj);
                            ListObjects.Add(temp);
                        }
                    }

                    CreateObjectResources();
                }
            }
        }

        /// <summary>
        ///     This function calculates total page generated.
        /// </summary>
        public int GetPageCounts() {
            // Counts pages by attaching to a printer or display DC, which runs both preparation
            // passes; the DC is deleted afterwards. If pages were found, the attach also leaves
            // the engine ready for page drawing.
            IntPtr hdc = IntPtr.Zero;
            CreatePrinterContext(ref hdc, GetMasterObject().RenderDevice);
            int i = AttachRenderEngine(hdc, sr, false, Doc.Page.DocumentID);
            GDI32.DeleteDC(hdc);

            return i;
        }

        /// <summary>
        ///     This function searches the rendered statement for specific text.
        /// </summary>
        public void GetTextSearchHits(CoreDynamicDocument dynDoc, string searchString, bool caseSensitive,
            bool useWildCards = false) {
            // Renders every page in final mode with the search descriptor passed by reference. It
            // needs one GenerateStatementPages call per page, because final mode draws a single
            // page and returns.
            IntPtr hdc = IntPtr.Zero;
            CreatePrinterContext(ref hdc, GetMasterObject().RenderDevice);
            BeginPrinting();

            TotalPages = AttachRenderEngine(hdc, sr, false, Doc.Page.DocumentID);
            DYNTEXTSEARCHINFO textSearch = new DYNTEXTSEARCHINFO {
                CaseSensitive = caseSensitive,
                SearchText = searchString,
                UseWildCards = useWildCards,
                DynamicDoc = dynDoc
            };

            for (int i = 0; i < TotalPages; i++) {
                GenerateStatementPages(hdc, ref DYNCROSSREFINFO.Zero, ref textSearch, RENDER_FINAL);
            }

            GDI32.DeleteDC(hdc);
        }

        /// <summary>
        ///     This function gets the cross reference text from the specific page and point.
        /// </summary>
        public void CrossReferenceText(int page, Point point, ref string crText) {
            // Finds the cross-reference text at a point on a page. The earlier pages are rendered
            // first, because each final-mode call continues from where the previous one stopped;
            // the target page is then rendered with the converted point. Pages beyond the count
            // are ignored, and crText changes only when a non-empty result comes back.
            IntPtr hdc = IntPtr.Zero;
            CreatePrinterContext(ref hdc, GetMasterObject().RenderDevice);
            BeginPrinting();

            TotalPages = AttachRenderEngine(hdc, sr, false, Doc.Page.DocumentID);
            if (page <= TotalPages) {
                for (int i = 1; i < page; i++) {
                    GenerateStatementPages(hdc, ref DYNCROSSREFINFO.Zero, ref DYNTEXTSEARCHINFO.Zero, RENDER_FINAL);
                }
                Point newPoint = new Point();
                // Scaling trace: X 800 gives 800/2 = 400, 400/1600 = 0.25, times 850 = 212. Y 1000
                // gives 500/2000 = 0.25, times 1100 = 275, negated to -275. The first division is
                // integer division, so odd coordinates lose half a unit.
                newPoint.X = (int)((point.X / 2 / 1600.0f) * 850);
                newPoint.Y = (int)((point.Y / 2 / 2000.0f) * 1100 * -1);

                DYNCROSSREFINFO crossRef = new DYNCROSSREFINFO { CrossReferenceText = crText, Point = new POINT(newPoint.X, newPoint.Y) };

                GenerateStatementPages(hdc, ref crossRef, ref DYNTEXTSEARCHINFO.Zero, RENDER_FINAL);
                if (Meldanix.StringUtils.IsNotNullOrEmpty(crossRef.CrossReferenceText)) {
                    crText = crossRef.CrossReferenceText;
                }
            }
            GDI32.DeleteDC(hdc);
        }

        /// <summary>
        ///     Generates the Internet Statement Page.
        /// </summary>
        public long CreateStatementImageFiles(ref List<Common.TempFileStorage.TempFile> pageFileList, IntPtr hDC,
            bool archiveOnly = false) {
            // Writes one PNG temp file per page into pageFileList. Each page is drawn into a
            // temporary enhanced metafile by DrawNextPage, played into a white 24-bit bitmap of 8
            // × DPI by 10 × DPI, and saved; the metafile file is then deleted. The loop test sits
            // at the bottom, so the image for the call that ended the loop is still produced. The
            // DCs are deleted at the end and 0 is returned.
            long result = -1;
            CreatePrinterContext(ref hDC, GetMasterObject().RenderDevice);
            IntPtr memDC = GDI32.CreateCompatibleDC(hDC);
            GDI32.SetMapMode(memDC, (int)GDI32.MappingModes.MM_TEXT);

            POINT[] convert = new POINT[1];
            convert[0] = new POINT(800, 1050);
            GDI32.LPtoDP(memDC, convert, 1);

            ImageSaveProps props = new ImageSaveProps {
                FileType = ImageFileType.PNG
            };
            do {
                string fileName = Common.TempFileStorage.GetFullTempFileName(
                                ExtensionString.emf);

                Rectangle rect = new Rectangle(0, 0, 21590, 27940);
                IntPtr enhMetaDC = GDI32.CreateEnhMetaFile(memDC, fileName, ref rect, "OnBaseTempFile");

                //switch back to pixel mode, so that our calculations based on 800x1050 pixel
                //resolution work properly.
                GDI32.SetMapMode(enhMetaDC, (Int32)GDI32.MappingModes.MM_TEXT);

                // DrawNextPage returns 0 while more pages remain, 1 after the last page or when
                // nothing can be drawn, and -1 when attaching failed.
                result = DrawNextPage(enhMetaDC);
                IntPtr enhMetafile = GDI32.CloseEnhMetaFile(enhMetaDC);
                GDI32.DeleteEnhMetaFile(enhMetafile);
                GDI32.DeleteDC(enhMetaDC);

                // A DC created from a null handle is compatible with the screen, not with the
                // printer DC.
                IntPtr hbitDC = GDI32.CreateCompatibleDC(IntPtr.Zero);

                // Look at the value of OverrideDPI to determine how many DPI overlay page should be rendered.
                int flexXDPI = (int)GetMasterObject().OverrideDPI;

                // If the variable hasn't been set in the layout load, then we need to assume the DPI should be 200.
                if (flexXDPI == 0) {
                    flexXDPI = 200;
                }
                int flexYDPI = flexXDPI;
                // At the default 200 DPI the bitmap is 1600 × 2000 pixels.
                Size size = new Size(flexXDPI * 8, flexYDPI * 10);

                uint bitCount = 24; // 24-bit bitmaps, since we was not support for Indexed Bitmaps
                var rc = new Rectangle(0, 0, size.Width, size.Height);
                IntPtr hBitmap = Meldanix.Drawing.Utils.CreateHBitmap(hbitDC, rc.Width, rc.Height,
                    bitCount, flexXDPI, flexYDPI, (RGBQUAD[])null);
                IntPtr hBitmapOld = IntPtr.Zero;
                GDI32.GdiFlush(); // enables direct access to memory containing the bitmap
                hBitmapOld = GDI32.SelectObject(hbitDC, hBitmap);
                Rectangle bk = new Rectangle {
                    Left = 0,
                    Top = 0,
                    Right = size.Width,
                    Bottom = size.Height
                };
                IntPtr p = GDI32.GetStockObject((int)StockObject.White_Brush);
                User32.FillRect(hbitDC, ref bk, p);

                // The metafile is reopened from its file, because the handle returned by
                // CloseEnhMetaFile was deleted above.
                IntPtr meta = GDI32.GetEnhMetaFile(fileName);

                if (meta != IntPtr.Zero) {
                    GDI32.PlayEnhMetaFile(hbitDC, meta, ref rc);

                    // A bitmap still selected into a DC cannot be deleted, so the original bitmap
                    // is selected back first.
                    GDI32.SelectObject(hbitDC, hBitmapOld);

                    if (hBitmap != IntPtr.Zero) {
                        var tempFile = CoreUtility.GetTempFileStorage(Doc._session).CreateNewTempFile(ExtensionString.png,
                            false);
                        using (IImage img = Meldanix.Drawing.Image.FromBitmap(hBitmap)) {
                            img.SetXDPI(flexXDPI);
                            img.SetYDPI(flexYDPI);
                            
                            props.FileName = tempFile.FilePath;
                            
                            img.SaveToFile(props);
                            pageFileList.Add(tempFile);
                        }
                        GDI32.DeleteObject(hBitmap);
                    }
                    GDI32.DeleteEnhMetaFile(meta);
                }

                GDI32.DeleteDC(hbitDC);
                GDI32.DeleteEnhMetaFile(enhMetafile);
                File.Delete(fileName);
            } while (result == 0);

            GDI32.DeleteDC(memDC); // free the memory DC we use when converting Twips <-> HIMETRIC and when converting device units to logical inches and vise versa
            GDI32.DeleteDC(hDC); // free the memory DC
            result = 0;
            return result;
        }

        /// <summary>
        /// Returns 0 when a page was drawn and more remain, 1 when none remain or the last one was
        /// just drawn, and -1 when attaching failed. The first call attaches lazily while
        /// TotalPages is still 0. With TotalPages 3, successive calls return 0, 0 and 1 and draw
        /// pages 1 to 3.
        /// </summary>
        public long DrawNextPage(IntPtr hDC, int RenderToEMF = 0) {
            long nRet = 0;
            if (TotalPages == 0) {
                TotalPages = AttachRenderEngine(hDC, sr, false, Doc.Page.DocumentID);
            }

            if (TotalPages == -1) {
                nRet = -1; // Interp. failure
            } else if (TotalPages == 0 || (RenderNextPage(hDC) == false)) {
                nRet = 1; // No more pages or error detected
            }
            return nRet;
        }

        /// <summary>
        /// Win32 call that releases the printer handle opened by OpenPrinter.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Creates a DC for the named printer, or for the device named Display when the name is
        /// empty, using the printer's driver and default device mode. Any failure along the way
        /// throws into the catch block, which falls back to a display DC. Returns whether a DC was
        /// obtained; on success the caller owns memDC and must delete it.
        /// </summary>
        public bool CreatePrinterContext(ref IntPtr memDC, string embeddedDevice) {
            bool bResult = false;

            IntPtr buffer = IntPtr.Zero;
            IntPtr pDevModeOutputBuf = IntPtr.Zero;
            IntPtr hPrinter = IntPtr.Zero;

            try {
                // Now look to see if a printer is attached. If not,
                // we will default to display and this code will fail.
                string strDeviceName = string.Empty;
                if (embeddedDevice != "") {
                    strDeviceName = embeddedDevice;
                } else {
                    strDeviceName = "Display";
                }

                WinSpool.PRINTER_DEFAULTS sDefaults = new WinSpool.PRINTER_DEFAULTS();
                if (0 == WinSpool.OpenPrinter(strDeviceName, out hPrinter, ref sDefaults)) {
                    throw new ArgumentException();
                }

                // Get printer driver information
                int dwNeeded = 0, dwReturned = 0;

                // This first GetPrinter call, with a null buffer, only asks for the size of the
                // level-2 printer info.
                WinSpool.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, ref dwNeeded);
                if (dwNeeded == 0) {
                    throw new ArgumentException();
                }

                // Allocate enough space for PRINTER_INFO_2
                buffer = Marshal.AllocCoTaskMem(dwNeeded);
                if (!WinSpool.GetPrinter(hPrinter, 2, buffer, dwNeeded, ref dwReturned)) {
                    throw new ArgumentException();
                }

                // Get driver information
                WinSpool.PRINTER_INFO_2 pinfo = new WinSpool.PRINTER_INFO_2();
                Marshal.PtrToStructure(buffer, pinfo);

                IntPtr pDevModeInputBuf = IntPtr.Zero;

                // DocumentProperties with a null output buffer returns the size needed for the
                // device mode.
                int iNeededSize = WinSpool.DocumentProperties(IntPtr.Zero, hPrinter, strDeviceName, IntPtr.Zero,
                        IntPtr.Zero, 0);

                if (iNeededSize < 0) {
                    throw new ArgumentException();
                }

                // This buffer receives the printer's default device mode in the call below (mode
                // 2), and CreateDC then uses it.
                pDevModeOutputBuf = Marshal.AllocCoTaskMem(iNeededSize);

                // NOTE: OnBase.Net event viewer crashes when we don't specify correct
                //       exception parameters
                if (WinSpool.DocumentProperties(IntPtr.Zero, hPrinter, strDeviceName, pDevModeOutputBuf,
                    pDevModeInputBuf, 2 /* Get the default DevMode */) < 0) {
                    throw new Exception("");
                }

                // Create the printer DC
                memDC = WinSpool.CreateDC(pinfo.pDriverName, pinfo.pPrinterName, null, pDevModeOutputBuf);
                if (memDC != IntPtr.Zero) {
                    bResult = true;
                } else {
                    // When CreateDC fails, ThrowExceptionForHR throws for a nonzero error code and
                    // the catch block falls back to the display. For code 0 it does nothing, and
                    // false is returned.
                    Marshal.ThrowExceptionForHR(Marshal.GetLastWin32Error());
                    bResult = false;
                }

                if (buffer != IntPtr.Zero) {
                    // Freed and zeroed here so that the finally block does not free it a second
                    // time.
                    Marshal.FreeCoTaskMem(buffer); // The caller is expected to free this buffer.
                    buffer = IntPtr.Zero;
                }
            } catch {
                // use display instead
                memDC = GDI32.CreateDC("display", null, null, IntPtr.Zero);
                if (memDC != IntPtr.Zero) {
                    bResult = true;
                } else {
                    bResult = false;
                }
            } finally {
                if (buffer != IntPtr.Zero) {
                    Marshal.FreeCoTaskMem(buffer);
                }
                if (pDevModeOutputBuf != IntPtr.Zero) {
                    Marshal.FreeCoTaskMem(pDevModeOutputBuf); // The caller is expected to free this buffer.
                }
                if (hPrinter != IntPtr.Zero) {
                    ClosePrinter(hPrinter);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Draws the next page in final mode while NextRenderPage is below TotalPages, and returns
        /// whether another page remains after it.
        /// </summary>
        public bool RenderPage(IntPtr hDC, int RenderToEMF = 0) {
            bool bResult = false;
            // hDC Is the metafile DC that the image will be rendered to. 

            // Generate Statement pages.
            if (NextRenderPage < TotalPages) {
                GenerateStatementPages(hDC, ref DYNCROSSREFINFO.Zero, ref DYNTEXTSEARCHINFO.Zero, RENDER_FINAL);
                bResult = ++NextRenderPage < TotalPages;
            }

            return bResult;
        }

        /// <summary>
        /// Draws only after AttachRenderEngine has found pages; otherwise it returns false.
        /// </summary>
        public bool RenderNextPage(IntPtr hDC, int RenderToEMF = 0) {
            bool bResult = false;

            if (HaveRenderedPage) {
                bResult = RenderPage(hDC, RenderToEMF);
            }

            return bResult;
        }

        /// <summary>
        ///     Calculates the number of pages in the statement. Sets hDC to the page length. Repeating the function for short
        ///     calculations and calculations needed to render pages on Full Text.
        /// </summary>
        public int DeterminePageCount(IntPtr hDC) {
            // Runs the full preparation: rebuild the ordered list and bounding rects, clear
            // repeating copies and suppression, then run a suppression pass and a page-count pass.
            // The page generator is reset before each pass, because the first pass moves the
            // parser and inserts repeating copies into ListOrdered, which changes TotalObjects.
            // Returns the page count and stores it in TotalPages.
            CleanBoundingData();

            // Sort the object list by Y axis to determine render order
            GenerateOrderedObjectList(hDC);

            // Repeating copies from an earlier run are dropped before the suppression pass
            // rebuilds them.
            CleanRepeatingArea();
            ResetItemSuppression();
            // The suppression pass recomputes PostRepeatingSpace.
            PostRepeatingSpace = -1;

            // Flip through the pages without actually drawing the result
            // Suppress items that need to be suppressed
            InitializePageGenerator();
            GenerateStatementPages(hDC, ref DYNCROSSREFINFO.Zero, ref DYNTEXTSEARCHINFO.Zero, RENDER_SUPPRESSRECORDS);

            // Calculate the length of the document
            InitializePageGenerator();
            TotalPages = GenerateStatementPages(hDC, ref DYNCROSSREFINFO.Zero, ref DYNTEXTSEARCHINFO.Zero, RENDER_PAGECOUNTS);

            return TotalPages;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Called before each suppression pass.
        /// </summary>
        private void CleanRepeatingArea() {
            ListRepeatingArea.Clear();
        }

        /// <summary>
        /// GenerateOrderedObjectList rebuilds the rect entries right after this.
        /// </summary>
        private void CleanBoundingData() {
            BoundingRects.Clear();
        }

        /// <summary>
        /// Clears each object's suppression and substituted text, so the suppression pass starts
        /// from the layout's own state.
        /// </summary>
        private void ResetItemSuppression() {
            for (Int32 i = 0; i < ListObjects.Count; i++) {
                ListObjects[i].Suppress = false;
                ListObjects[i].SubstitutionText = string.Empty;
            }
        }

        /// <summary>
        ///     This function evaluates the supplied control point and sets all control point related flags and indexes
        ///     appropriately.
        /// </summary>
        /// <returns>
        ///     NO_CONTROL_POINT - The object is not a control point
        ///     NORMAL_CONTROL_POINT - Normal control point
        ///     BEGIN_REPEATING_CONTROL_POINT - Begin Repeating Area/Get First Sorted List Record
        ///     END_REPEATING_CONTROL_POINT - End Repeating Area/Get Next Sorted List Record
        ///     IGNORE_CONTROL_POINT - The control point has no effect
        /// </returns>
        public int HandleControlPoint(StatementObject workingObj, CoreDynamicDocument allObjects,
            StatementParser subEngine, Int32 renderMode, ref Int32 currentY, ref bool finishPage,
            ref bool finishDocument) {
            // Returns NO_CONTROL_POINT for ordinary objects. For control points it may set
            // finishPage or finishDocument, or move currentY, and tells the caller how to go on.
            // In the suppression pass, a control point other than a begin-repeating point whose
            // suppress condition is true is marked suppressed and ignored.
            int cpState = NO_CONTROL_POINT;

            if (workingObj.ObjectType == (long)StatementObject.objectTypes.ControlPoint) {
                cpState = NORMAL_CONTROL_POINT;
                if (renderMode == RENDER_SUPPRESSRECORDS &&
                    workingObj.Attributes != (long)StatementObject.controlPointAttribTypes.BeginRepeatingPoint &&
                    EvaluateSuppressCondition(workingObj, allObjects, subEngine))
                { // Suppress any NRCPs seen durring RENDER_SUPPRESSRECORDS so they return to our collection
                    workingObj.Suppress = true;
                    cpState = IGNORE_CONTROL_POINT;
                } else {
                    switch (workingObj.Attributes) {
                        case (long)StatementObject.controlPointAttribTypes.NonRepeatingPoint:
                            // PageOrdinal 0 means nothing has been drawn on this page yet.
                            if (PageOrdinal == 0) {
                                cpState = IGNORE_CONTROL_POINT; // No effect on top of page
                            }
                            break;
                        case (long)StatementObject.controlPointAttribTypes.NewPage:
                            if (PageOrdinal == 0) {
                                cpState = IGNORE_CONTROL_POINT; // No effect on top of page
                            } else {
                                switch (workingObj.ObjectFontAttrib) {
                                    case (long)StatementObject.pageBreakConditions.Unconditional:
                                        finishPage = true;
                                        break;
                                    case (long)StatementObject.pageBreakConditions.FullPage:
                                        // Y decreases down the page. FullPage breaks once the
                                        // caret is at -550 or lower, and HalfPage at -825 or
                                        // lower.
                                        if (currentY <= -500 - 50) {
                                            finishPage = true;
                                        }
                                        break;
                                    case (long)StatementObject.pageBreakConditions.HalfPage:
                                        if (currentY <= -775 - 50) {
                                            finishPage = true;
                                        }
                                        break;
                                    case (long)StatementObject.pageBreakConditions.Percentage:
                                        float threshold = workingObj.CustomData;
                                        // The filled share is the caret over -1100. At currentY
                                        // -550 it is 50 percent, which breaks the page for any
                                        // threshold of 50 or less.
                                        float percentFilled = ((currentY / -1100f) * 100f);
                                        if (percentFilled >= threshold) {
                                            finishPage = true;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case (long)StatementObject.controlPointAttribTypes.VerticalSpace:
                            // Spacing is given in tenths and scaled to caret units:
                            // ObjectFontAttrib 15 gives 1.5 and moves the caret down by 150.
                            float Spacing = (float)workingObj.ObjectFontAttrib / 10f;
                            currentY -= (int)((Spacing * 100f));
                            break;
                        case (long)StatementObject.controlPointAttribTypes.StopProcessing:
                            switch (workingObj.ObjectFontAttrib) {
                                case (long)StatementObject.stopProcessingConditions.Unconditional:
                                    finishPage = true;
                                    finishDocument = true;
                                    break;
                                case (long)StatementObject.stopProcessingConditions.AfterSticky:
                                    // AfterSticky stops the document only when the sticky data is
                                    // used up.
                                    if (subEngine.PeekStickyExhausted()) {
                                        finishDocument = true;
                                        finishPage = true;
                                    } else if (PageOrdinal == 0) {
                                        cpState = IGNORE_CONTROL_POINT; // No effect on top of page
                                    }
                                    break;
                            }
                            break;
                        case (long)StatementObject.controlPointAttribTypes.BeginRepeatingPoint:
                            // The same attribute marks both ends of a repeating area: Normal
                            // starts it and WaitForStickyExhaustion ends it.
                            switch (workingObj.ObjectFontAttrib) {
                                case (long)StatementObject.repeatingConditions.Normal:
                                    cpState = BEGIN_REPEATING_CONTROL_POINT;
                                    break;
                                case (long)StatementObject.repeatingConditions.WaitForStickyExhaustion:
                                    cpState = END_REPEATING_CONTROL_POINT;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case (long)StatementObject.controlPointAttribTypes.NonSuppressedAreaControl:
                            // Ends the page and makes the next one use first-page layout.
                            // GenerateStatementPages appends one of these for each replayed sticky
                            // pass.
                            finishPage = true;
                            FirstPage = true;
                            subEngine.CheckPendingTransition();
                            break;
                        default:
                            break;
                    }
                }
            }
            return cpState;
        }

        /// <summary>
        ///     This function generates statement pages based on the render mode specified. Makes it easy to consolidate
        ///     preparation code.
        /// </summary>
        public int GenerateStatementPages(IntPtr hDC, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch,
            int renderMode = RENDER_FINAL) {
            // Walks ListOrdered from CurrentObject, laying out objects down the caret nCurrentY
            // and starting a new page when an object would cross the bottom margin. RENDER_FINAL
            // draws one page on hDC and returns 0. The other modes use memory DCs and loop over
            // all pages, and the outer loop restarts the object list when sticky data needs
            // another pass. Returns CurrentPage, which after the count pass is the page total. The
            // suppression pass also splices its repeating copies into ListOrdered at the end.
            bool bFinished = false; // Stores whether or not this is the last page
            bool bAllDone = false; // Stores whether or not the document is finished
            Int32 nCurrentY = 0; // Stores vertical carrot position in tenths of an inch....think 850dpi.
            CoreDynamicDocument allObjects = null; // All of the collection of objects from DynamicDocuments
            // True while the suppression pass replays a repeating area for a further sticky
            // record. Objects met during a replay are copied into ListRepeatingArea instead of
            // being changed in place.
            bool bRepressed = false;
            // True when the object at CurrentObject was already copied into the repeating area on
            // the previous page, so that copy is reused.
            bool b_should_repress_next_obj = false;
            // Index of the begin-repeating point where a replay restarts.
            Int32 n_current_loop_record = 0;
            // Index of the end-repeating point; the repeating copies are inserted right after it.
            Int32 nEndLoopObj_index = 0;
            // Pages caused by sticky transitions. When a non-final pass sees none, the outer loop
            // ends after that pass.
            Int32 nContextPageCount = 0;
            bool bPrintOverride = false;
            // Starts at the page's first Y and is lowered with Math.Min to the lowest Y reached by
            // finished objects; bounding rects close 50 below it.
            Int32 ListUnshiftedIndex = 0;
            // The DC's mapping mode is saved and restored on every return path, because pages are
            // laid out in MM_TEXT.
            Int32 nMapMode = GDI32.GetMapMode(hDC);

            // Initialize the substitution engine for the render iteration
            if (QuerySubstitutionEngine(ref SubstitutionEngine, sr, 0, Convert.ToInt32(sr.BaseStream.Length), 0) &&
                QueryExternalObjects(ref allObjects)) {
                // Outer loop: one full pass over the object list, repeated while sticky data needs
                // another pass.
                do {
                    // Inner loop: one page per iteration. Final mode returns after the first page.
                    while (!AllDone && CurrentObject < TotalObjects) {
                        // Do not render statement pages when we are flipping through pages to generate appropriate data
                        // and suppress the items that need to be suppressed
                        IntPtr memDC = IntPtr.Zero;
                        // Non-final modes draw into a memory DC per page, so nothing reaches the
                        // caller's device.
                        if (renderMode != RENDER_FINAL) {
                            // Create a memory DC and select our rendering dc into it.
                            memDC = GDI32.CreateCompatibleDC(hDC);
                        } else {
                            memDC = hDC;
                            if (Doc.PrintOverride) {
                                bPrintOverride = true;
                            }
                        }
                        GDI32.SetMapMode(memDC, (Int32)GDI32.MappingModes.MM_TEXT);

                        if (renderMode == RENDER_FINAL) {
                            // Fill the background with white
                            // NOTE: Filling with white when inverse rendering is kinda wonky, because
                            // if the user has multiple output pages then we render to both pages on the same device
                            // context and then white out all but the last page. Then the user is only able to draw
                            // later pages onto the final output page, earlier pages will retain whatever was rendered
                            // to the final output page. This causes issues if the user is transitioning sticky items mid-page.

                            if (GetMasterObject().SupportColor != 2) // COLOR_INVERSE
                            {
                                GDI32.BitBlt(memDC, 0, 0, 800, -1050, IntPtr.Zero, 0, 0,
                                    (uint)GDI32.RasterOperations.WHITENESS);
                            } else {
                                IntPtr brushInverse = GDI32.CreateSolidBrush(0xFFFFFF);
                                var bkInverse = Rectangle.FromRectangle(new System.Drawing.Rectangle(0, 0, 800, -1050));
                                IntPtr hOldInverse = GDI32.SelectObject(memDC, brushInverse);
                                User32.FillRect(memDC, ref bkInverse, brushInverse);
                                GDI32.SelectObject(memDC, hOldInverse);
                                GDI32.DeleteObject(brushInverse);
                            }
                        }
                        bFinished = false;
                        // A new page begins: the page counter goes up and nothing has been drawn
                        // yet.
                        CurrentPage++;
                        PageOrdinal = 0;
                        RenderedObject = false;

                        StatementObject p_topmost_object = null;
                        // Render background overlay.
                        if (renderMode == RENDER_FINAL && !bPrintOverride && !Doc.PrintOverride) {
                            // The overlay is skipped when the document or this pass uses print
                            // override; colorless output dithers the overlay first.
                            if (GetMasterObject().SupportColor == 0) // COLOR_NONE
                            {
                                GetOverlayObject().DitherImage();
                            }
                            GetOverlayObject().RenderOverlay(memDC);
                        }


                        // Check for CrossRef pages
                        if (!ReferenceEquals(crossRef, DYNCROSSREFINFO.Zero) &&
                            Meldanix.StringUtils.IsNotNullOrEmpty(crossRef.CrossReferenceText)) {
                            // A cross-reference text already present means the page is not laid
                            // out; the mapping mode is restored and 0 returned.
                            GDI32.SetMapMode(memDC, nMapMode);
                            return 0;
                        }

                        // Set page boundaries for top and bottom of page
                        int nBottomMargin = BottomMargin;

                        if (CurrentObject < TotalObjects) {
                            // Set page margins for next page
                            if (FirstPage) {
                                nCurrentY = ListOrdered[0].LocationY; // Start at the top of this first object....handles where master object topmargin is > the class start object.
                                // On first page we use first page bottom margin setting.
                                nBottomMargin = FirstPageBottom;
                                FirstPage = false;
                            } else {
                                nCurrentY = TopMargin;
                            }


                            ListUnshiftedIndex = nCurrentY; // Hold the topmost y for comparisons to open and close bounding rect

                            // Bounding rects are not opened or closed during the suppression pass.
                            if (renderMode != RENDER_SUPPRESSRECORDS) {
                                OpenBoundingRectsPage(ref nCurrentY);
                            }

                            // One object per iteration until the page is full, the objects run
                            // out, or an object spills over.
                            while (!bFinished) {
                                StatementObject currentObject = ListOrdered[CurrentObject];
                                // Non-null only when the current object is itself a bounding rect.
                                BoundingRect bounding = FindBoundingRectData(currentObject);

                                if (renderMode != RENDER_SUPPRESSRECORDS) {
                                    // Check if we need to close any open bounding rects
                                    for (int i = 0; i < BoundingRects.Count; i++) {
                                        BoundingRect temp = BoundingRects[i];
                                        // A rect closes as soon as an object outside its contained
                                        // set is reached, and is drawn down to 50 below the lowest
                                        // finished object.
                                        if (temp.Active && IsInsideBoundingRect(currentObject, temp) == false) {
                                            CloseOneBoundingRect(memDC, temp, ListUnshiftedIndex - 50);
                                        }
                                    }
                                }

                                // Suppressed objects are skipped in the drawing passes. In the
                                // count pass, an object flagged to be suppressed at the top of a
                                // page is suppressed when nothing has been drawn yet. Its sticky
                                // data is still resolved, so sticky transitions stay in step with
                                // the data.
                                if ((currentObject.Suppress && renderMode != RENDER_SUPPRESSRECORDS) ||
                                     (renderMode == RENDER_PAGECOUNTS && PageOrdinal == 0 && currentObject.SuppressPageFirst())) {
                                    if (!currentObject.Suppress) {
                                        // Suppress items that need to be suppressed
                                        currentObject.Suppress = true;
                                    }

                                    Int32 nStickyTransition = ResolveStickyObject(currentObject, allObjects,
                                            SubstitutionEngine, (renderMode == RENDER_SUPPRESSRECORDS), bRepressed == false);
                                    // A transition counts toward the pages that force another
                                    // outer pass.
                                    if (nStickyTransition > 0) {
                                        nContextPageCount += nStickyTransition;
                                        TransitionInsideLoop = true;
                                    }

                                    CurrentObject++;
                                    // The page ends when the objects run out or the caret is at or
                                    // below the bottom margin.
                                    if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                        bFinished = true;
                                    }
                                } else {
                                    // Suppress NRCPs inside of repeating loops
                                    if (bRepressed == false && renderMode == RENDER_SUPPRESSRECORDS &&
                                        (currentObject.Suppress == true) && (currentObject.ObjectType != (long)StatementObject.objectTypes.SubTable) &&
                                        (currentObject.ObjectType != (long)StatementObject.objectTypes.SummaryTable)) {
                                        // In the suppression pass, an object suppressed earlier
                                        // still passes its suppression on to the objects it links
                                        // to.
                                        RecurseSuppressionLinks(currentObject);
                                    }
                                    // Handle any control point issues
                                    int cpState = HandleControlPoint(currentObject, allObjects, SubstitutionEngine,
                                        renderMode,
                                        ref nCurrentY, ref bFinished, ref bAllDone);
                                    switch (cpState) {
                                        case NORMAL_CONTROL_POINT:
                                        case IGNORE_CONTROL_POINT:
                                            // Make a copy of the control point that we are suppressing,
                                            // then add it to our object list so that it can exist past suppression
                                            // cleaning.
                                            if (bRepressed) {
                                                // During a replay the control point is copied into
                                                // the repeating area and the copy is used from here
                                                // on, so the original's state is left untouched.
                                                StatementObject temp = currentObject.Copy();
                                                ListRepeatingArea.Add(temp);
                                                temp.Suppress = false; // Make copy of NCRP active in repeating area
                                                currentObject = temp;
                                            }

                                            if (cpState == IGNORE_CONTROL_POINT) {
                                                CurrentObject++;
                                                b_should_repress_next_obj = false;
                                            } else {
                                                // The gap to the next object is added only when that
                                                // object is not suppressed; otherwise the caret
                                                // stays where it is.
                                                if (IsFollowingObjectNoteRepressed(CurrentObject)) {
                                                    // Issue 18-06-0901
                                                    // Only shorten page space if last printed
                                                    // note is part of a table. If last note was
                                                    // not text then we are effectively in a repeating
                                                    // note and should not remove space between here
                                                    // and the next visible object.
                                                    nCurrentY += GetDistanceToNextObject(memDC, CurrentObject);
                                                }

                                                CurrentObject++;
                                                if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                                    bFinished = true;
                                                }
                                                b_should_repress_next_obj = false;
                                            }
                                            break;
                                        case BEGIN_REPEATING_CONTROL_POINT: // Repeat iteration control point.
                                            // Mark where we are, we need to create copying the objects
                                            if (renderMode == RENDER_SUPPRESSRECORDS && bRepressed == false) {
                                                // First pass of the suppression run: remember where
                                                // the loop starts, so later sticky records can
                                                // replay from here.
                                                n_current_loop_record = CurrentObject;
                                            } else if (renderMode == RENDER_SUPPRESSRECORDS) {
                                                // During a replay, the copy of this begin point
                                                // marks where the current iteration's copies start.
                                                LastRepeatingBoundary = ListRepeatingArea.Count;
                                                // Make a copy of the control point that we are suppressing,
                                                // then add it to our object list so that it can exist past suppression
                                                // cleaning.
                                                StatementObject temp = currentObject.Copy();
                                                ListRepeatingArea.Add(temp);
                                                temp.Suppress = false; // Make copy active in repeating area
                                                currentObject = temp;
                                            }
                                            // Issue 1-14-197, Basically, when we start a repeating area, we should get the top margin (50) and, obviously, 
                                            // the object height. Not the full gap and object.
                                            if (IterationContext == 0 || RenderedObject) {
                                                if (IsFollowingObjectNoteRepressed(CurrentObject)) {
                                                    nCurrentY += GetDistanceToNextObject(memDC, CurrentObject);
                                                }
                                            }

                                            CurrentObject++;
                                            if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                                bFinished = true;
                                            }
                                            // Each iteration starts with nothing drawn and no
                                            // transition inside the loop.
                                            RenderedObject = false;
                                            TransitionInsideLoop = false;
                                            b_should_repress_next_obj = false;
                                            // Counts begin points; end-point copies record this
                                            // number.
                                            IterationContext++;
                                            break;
                                        case END_REPEATING_CONTROL_POINT: // End of iteration control point.
                                            // In the suppression pass, replays copy the end point
                                            // together with the iteration number. The first pass
                                            // records the end index and the gap after the loop,
                                            // which is used once the records run out.
                                            if (renderMode == RENDER_SUPPRESSRECORDS) {
                                                if (bRepressed) {
                                                    StatementObject temp = currentObject.Copy();
                                                    ListRepeatingArea.Add(temp);
                                                    temp.Suppress = false; // Make copy of BE active in repeating area
                                                    temp.IterationContext = IterationContext;
                                                    currentObject = temp;
                                                } else {
                                                    nEndLoopObj_index = CurrentObject;
                                                    PostRepeatingSpace = GetDistanceToNextObject(memDC, CurrentObject);
                                                }
                                                // Handle suppression links within and out of the repeating area
                                                RecurseRepeatAreaSuppression();
                                            }
                                            if (TransitionInsideLoop == false) {
                                                // In the event a NRCP broke out of the repeat to the next page, we
                                                // should have already transitioned to the next sticky before we need
                                                // to go back on pageOne.
                                                SubstitutionEngine.LoopTransition();
                                            }
                                            // When the sticky data is exhausted, the loop is left:
                                            // the gap after the loop is added and the next object
                                            // follows. Otherwise the parser moves to the next
                                            // sticky record and balances are recalculated. The
                                            // suppression pass then jumps back to the loop start
                                            // to copy another iteration, while later passes
                                            // continue forward into the copies already spliced
                                            // after the end point.
                                            if (SubstitutionEngine.PeekStickyExhausted()) {
                                                // Issue 1-14-197, Basically, when we end a repeating area, we should add the
                                                // to the top margin (50) and, obviously, the object height. Not the top margin 
                                                // and the full gap.
                                                if (IsFollowingObjectNoteRepressed(CurrentObject)) {
                                                    nCurrentY += PostRepeatingSpace;
                                                }

                                                CurrentObject++;
                                                if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                                    bFinished = true;
                                                }
                                                bRepressed = false;
                                            } else {
                                                SubstitutionEngine.NextStickyRecord();
                                                FunctionProcessor.CalculateRunningBalance(allObjects, SubstitutionEngine);
                                                if (renderMode == RENDER_SUPPRESSRECORDS) {
                                                    bRepressed = true;
                                                    CurrentObject = n_current_loop_record;
                                                } else {
                                                    // Gutter between iterations, at least 5: a
                                                    // LeadTrailGutter of 3 moves the caret down 5, one
                                                    // of 12 moves it 12.
                                                    if (RenderedObject) {
                                                        // Issue 16-08-0544 - handle objectgutter
                                                        nCurrentY -= (currentObject.LeadTrailGutter < 5) ? 5 : Convert.ToInt32(currentObject.LeadTrailGutter);
                                                    }

                                                    CurrentObject++;
                                                    if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                                        bFinished = true;
                                                    }
                                                }
                                            }
                                            // After an end point, no iteration boundary is active.
                                            LastRepeatingBoundary = -1;
                                            b_should_repress_next_obj = false;
                                            break;
                                        default:
                                            // Bounding-rect objects are not drawn here. In drawing
                                            // passes they become active at the caret and take up
                                            // their own height plus the gap to the next object.
                                            if (renderMode != RENDER_SUPPRESSRECORDS && bounding != null) {
                                                // Temporary solution for BoundingRects, deal with BR right away
                                                bounding.Active = true;
                                                bounding.StartY = nCurrentY;
                                                bounding.ObjectCount = 0;

                                                System.Windows.Rect perfectBounds = currentObject.GetPerfectExtents(
                                                        memDC);
                                                // Height as a negative caret step, since Y decreases
                                                // down the page.
                                                Int32 lineHeight = Convert.ToInt32(Math.Abs(perfectBounds.Top - perfectBounds.Bottom) * -1);
                                                nCurrentY += lineHeight;

                                                nCurrentY += GetDistanceToNextObject(memDC, CurrentObject);

                                                CurrentObject++;


                                                if ((CurrentObject >= TotalObjects) || (nCurrentY <= nBottomMargin)) {
                                                    bFinished = true;
                                                }
                                            } else {
                                                Int32 lineHeight = 0;

                                                // During a replay the object is copied into the
                                                // repeating area, unless the previous page already
                                                // made the copy for this object.
                                                if (bRepressed) {
                                                    if (b_should_repress_next_obj) {
                                                        // The object was already copied into the repeating area, reuse it.
                                                        currentObject =
                                                                ListRepeatingArea[ListRepeatingArea.Count - 1];
                                                    } else {
                                                        StatementObject temp = currentObject.Copy();
                                                        ListRepeatingArea.Add(temp);
                                                        temp.Suppress = false; // Make copy of next obj active in repeating area
                                                        currentObject = temp;
                                                    }
                                                }

                                                b_should_repress_next_obj =
                                                        false; // Reset repress status regardless of path above

                                                // Tables are measured with MinimumTableSpace
                                                // instead, so their lineHeight stays 0.
                                                if (currentObject.ObjectType != (long)StatementObject.objectTypes.SubTable) {
                                                    System.Windows.Rect perfectBounds = currentObject.GetPerfectExtents(
                                                            memDC);
                                                    lineHeight = Convert.ToInt32(Math.Abs(perfectBounds.Top - perfectBounds.Bottom) * -1);
                                                }

                                                // A stream-buddy object is met. If the next table
                                                // cannot begin on this page, the page ends and this
                                                // object starts the next one. Otherwise the buddy
                                                // stream becomes indeterminant, to be settled when
                                                // something overflows.
                                                if (renderMode != RENDER_SUPPRESSRECORDS &&
                                                    eStreamBuddyState == StreamBuddyState.inactive &&
                                                    currentObject.StreamBuddy == true) {
                                                    StatementObject nextTable = null;

                                                    //find the next table on the page.
                                                    for (int i = CurrentObject + 1;
                                                         i < ListOrdered.Count();
                                                         i++) {
                                                        if (ListOrdered[i].ObjectType ==
                                                            (Int64)StatementObject.objectTypes.SubTable) {
                                                            nextTable = ListOrdered[i];
                                                            break;
                                                        }
                                                    }

                                                    // A sum below the margin means the table's minimum
                                                    // space does not fit. When no table follows, the
                                                    // space counts as 0.
                                                    if ((nCurrentY + (nextTable?.MinimumTableSpace(memDC) ?? 0)) <
                                                        nBottomMargin) {
                                                        bFinished = true;
                                                        b_should_repress_next_obj = false;
                                                        // continue re-tests bFinished, so the page ends
                                                        // without advancing CurrentObject.
                                                        continue;
                                                    }
                                                    eStreamBuddyState = StreamBuddyState.indeterminant;
                                                    StartBuddyObject = CurrentObject;
                                                }


                                                // Taken when the object still fits above the bottom
                                                // margin, with tables measured by their minimum
                                                // space. The else branch handles an object that does
                                                // not fit.
                                                if ((currentObject.ObjectType ==
                                                    (long)StatementObject.objectTypes.SubTable &&
                                                    ((nCurrentY + currentObject.MinimumTableSpace(memDC)) > nBottomMargin))
                                                ||
                                                    (currentObject.ObjectType !=
                                                     (long)StatementObject.objectTypes.SubTable &&
                                                     ((nCurrentY + lineHeight) > nBottomMargin))
                                                   ) {
                                                    if (currentObject.ObjectType ==
                                                        (long)StatementObject.objectTypes.SubTable) {
                                                        // We need to determine if we are supossed to be doing
                                                        // table streaming.

                                                        switch (eStreamBuddyState) {
                                                            // A plain or undecided stream is dropped. On the
                                                            // buddy's second page, the table resumes at the top
                                                            // margin with the Remaining saved earlier.
                                                            case StreamBuddyState.inactive:
                                                            case StreamBuddyState.indeterminant:
                                                                eStreamBuddyState = StreamBuddyState.inactive;
                                                                break;
                                                            case StreamBuddyState.activepagetwo:
                                                                nCurrentY = TopMargin;
                                                                StartTable = false;
                                                                Remaining = SaveRemaining;
                                                                eStreamBuddyState = StreamBuddyState.inactive;
                                                                break;
                                                            case StreamBuddyState.active:
                                                                break;
                                                        }
                                                    }

                                                    // Sticky and linked objects are substituted just
                                                    // before drawing, and their transitions add to the
                                                    // context page count.
                                                    Int32 nStickyTransition = ResolveStickyObject(currentObject,
                                                            allObjects, SubstitutionEngine, (renderMode == RENDER_SUPPRESSRECORDS),
                                                            bRepressed == false);
                                                    if (nStickyTransition > 0) {
                                                        nContextPageCount += nStickyTransition;
                                                        TransitionInsideLoop = true;
                                                    }

                                                    // In the suppression pass the suppress condition is
                                                    // evaluated after substitution, so it sees the
                                                    // current record.
                                                    if (renderMode == RENDER_SUPPRESSRECORDS &&
                                                        EvaluateSuppressCondition(currentObject, allObjects,
                                                                SubstitutionEngine)) {
                                                        currentObject.Suppress = true;
                                                        if (bRepressed == false) {
                                                            RecurseSuppressionLinks(currentObject);
                                                        }
                                                    }

                                                    Int32 nTempCurrentY = nCurrentY;

                                                    // hideRenderEngine is 0 only in final mode. Other
                                                    // passes still call DrawSpecialAt to measure and
                                                    // move the caret, but ask it not to paint.
                                                    int hideRenderEngine = 0;
                                                    if (renderMode == RENDER_FINAL) {
                                                        hideRenderEngine = 0;
                                                    } else {
                                                        hideRenderEngine = 1;
                                                    }

                                                    bool bHide = (hideRenderEngine != 0);

                                                    // Hidden objects are not drawn and do not count
                                                    // toward PageOrdinal, but the caret handling below
                                                    // still runs.
                                                    if (!currentObject.IsHidden()) {
                                                        CurrentStatementObject = currentObject;

                                                        // Remaining is a property and cannot be passed by
                                                        // ref, so a local copy is passed and written back.
                                                        long tempRemaining = Remaining;
                                                        currentObject.DrawSpecialAt(memDC,
                                                            GetMasterObject().SupportColor > 0, // Color does not equal None
                                                            bHide,
                                                            ref nCurrentY, nBottomMargin,
                                                            StartTable, ref tempRemaining, CurrentPage,
                                                            TotalPages, this, ref crossRef, ref textSearch);
                                                        Remaining = tempRemaining;

                                                        // When the distance to the next object is zero or
                                                        // negative, the object moves the caret itself.
                                                        if (GetDistanceToNextObject(memDC, CurrentObject) <= 0) {
                                                            currentObject.Update_CarretVerticalPos(memDC, ref nCurrentY);
                                                        }

                                                        PageOrdinal++;

                                                        // Determine the topmost object drawn on this page
                                                        if (renderMode == RENDER_PAGECOUNTS) {
                                                            // The count pass tracks the drawn object with the
                                                            // lowest Location2Y, so SuppressPageLast can be
                                                            // applied to it after the page.
                                                            if (p_topmost_object == null ||
                                                                currentObject.Location2Y <
                                                                p_topmost_object.Location2Y) {
                                                                p_topmost_object = currentObject;
                                                            }
                                                        }

                                                        // Draw pinned objects
                                                        if (PageOrdinal == 1) {
                                                            // Pinned objects are drawn once per page, right
                                                            // after the first drawn object.
                                                            nContextPageCount += DrawPinnedObjects(allObjects,
                                                                    SubstitutionEngine, memDC, CurrentPage, TotalPages,
                                                                    ref crossRef, ref textSearch);
                                                        }
                                                    }


                                                    // bounding rects may no longer be in the current page
                                                    IncrementActiveBoundingCount();

                                                    // Drawing on current page indicates that the cross reference text appears on this page.
                                                    if ((crossRef != null) && (Meldanix.StringUtils.IsNotNullOrEmpty(crossRef.CrossReferenceText))) {
                                                        // Drawing found the cross-reference text on this
                                                        // page, so the walk stops here with the mapping mode
                                                        // restored.
                                                        GDI32.SetMapMode(hDC, nMapMode);

                                                        return 0;
                                                    }

                                                    // A table that drew nothing is suppressed when configured to do so.
                                                    if ((currentObject.ObjectType ==
                                                             (long)StatementObject.objectTypes.SubTable) &&
                                                            (nCurrentY == nTempCurrentY) &&
                                                            (renderMode == RENDER_SUPPRESSRECORDS) &&
                                                            (Common.FlagUtility.IsFlagSet(currentObject.Attributes, (long)StatementObject.attribType.SuppressEntireObjectIfNoData))) {
                                                        currentObject.Suppress = true;
                                                        if (bRepressed == false) {
                                                            RecurseSuppressionLinks(currentObject);
                                                        }
                                                    }

                                                    if ((currentObject.ObjectType ==
                                                         (long)StatementObject.objectTypes.SubTable) &&
                                                        (eStreamBuddyState == StreamBuddyState.active)) {
                                                        // The table beside the buddy has been drawn to the
                                                        // end of this page. The next page goes back to the
                                                        // buddy object, and the table's Remaining is saved
                                                        // for when it resumes.
                                                        eStreamBuddyState = StreamBuddyState.activepagetwo;
                                                        CurrentObject = StreamReturnBuddy;

                                                        SaveRemaining = Remaining;

                                                        bFinished = true;
                                                    }

                                                    // Remaining of 0 or -1 means the object finished, so
                                                    // the caret moves past it and the next object
                                                    // follows. Any other value means it spills over: the
                                                    // page ends and the same object resumes on the next
                                                    // page with StartTable false.
                                                    if ((Remaining == 0) || (Remaining == -1)) {
                                                        StartTable = true;
                                                        RenderedObject = true;
                                                        Int32 nDistance =
                                                                GetDistanceToNextObject(memDC, CurrentObject);
                                                        Int32 nTempData = 0;
                                                        // nTempData starts at 0, so this measures only how
                                                        // far the object itself would move the caret.
                                                        currentObject.Update_CarretVerticalPos(memDC, ref nTempData);
                                                        ListUnshiftedIndex = Math.Min(ListUnshiftedIndex,
                                                                nCurrentY + lineHeight + nTempData);

                                                        // Skip suppressed non-text objects
                                                        if (renderMode != RENDER_SUPPRESSRECORDS) {
                                                            // Stops at the first following object that is not
                                                            // suppressed, or at the first suppressed one whose
                                                            // distance would take the caret below the lowest
                                                            // point reached so far.
                                                            for (int i = CurrentObject + 1; i < TotalObjects; i++) {
                                                                nDistance = GetDistanceToNextObject(memDC, CurrentObject, i);
                                                                bool currentObjectSuppress =
                                                                ListOrdered[i].Suppress;
                                                                if (!currentObjectSuppress || nCurrentY + lineHeight + nDistance < ListUnshiftedIndex) {
                                                                    break;
                                                                }
                                                            }

                                                            if (nDistance > 0 &&
                                                                currentObject.ObjectType == (long)StatementObject.objectTypes.SubTable)
                                                            {
                                                                // For a table with a positive gap, the step becomes
                                                                // the absolute difference between the caret movement
                                                                // during drawing and the table's minimum space.
                                                                lineHeight = Math.Abs(nCurrentY - nTempCurrentY - currentObject.MinimumTableSpace(memDC));
                                                            }
                                                        }

                                                        // The caret moves past the object and down to the
                                                        // next object chosen above.
                                                        nCurrentY += lineHeight + nDistance;

                                                        CurrentObject++;
                                                        if ((CurrentObject >= TotalObjects) ||
                                                            (nCurrentY <= nBottomMargin)) {
                                                            bFinished = true;
                                                        }

                                                        Remaining = 0;
                                                    } else {
                                                        bFinished = true;
                                                        StartTable = false;
                                                        // The spilling object's copy is already in the
                                                        // repeating area, so the next page reuses it.
                                                        b_should_repress_next_obj = true;
                                                    }
                                                } else {
                                                    // An object that does not fit while a buddy stream
                                                    // is undecided activates the stream: this object is
                                                    // remembered, and the caret jumps to the next table
                                                    // so it is laid out beside it.
                                                    if (eStreamBuddyState ==
                                                        StreamBuddyState.indeterminant) {
                                                        eStreamBuddyState = StreamBuddyState.active;
                                                        StreamReturnBuddy = CurrentObject;

                                                        int nextTableIndex = -1;
                                                        //find the next table on the page.
                                                        for (int i = StreamReturnBuddy + 1;
                                                             i < ListOrdered.Count;
                                                             i++) {
                                                            if (ListOrdered[i].ObjectType ==
                                                                (Int64)StatementObject.objectTypes.SubTable) {
                                                                nextTableIndex = i;
                                                                break;
                                                            }
                                                        }

                                                        if (nextTableIndex > -1) {
                                                            nCurrentY +=
                                                                    GetDistanceToNextObject(memDC, StreamReturnBuddy,
                                                                            nextTableIndex);
                                                            CurrentObject = nextTableIndex;
                                                        }
                                                    } else {
                                                        // Otherwise the object waits for the next page.
                                                        bFinished = true;
                                                        b_should_repress_next_obj = true;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }

                        // If nothing was drawn on this page, the pinned objects still need to be drawn.
                        if (PageOrdinal == 0) {
                            nContextPageCount +=
                                    DrawPinnedObjects(allObjects, SubstitutionEngine, memDC, CurrentPage, TotalPages,
                                            ref crossRef, ref textSearch);
                        }

                        // After the count pass lays out a page, its topmost object is hidden when
                        // it is flagged SuppressPageLast.
                        if (renderMode == RENDER_PAGECOUNTS) {
                            if (p_topmost_object != null && p_topmost_object.SuppressPageLast()) {
                                p_topmost_object.SetRenderEngineHide(true);
                            }
                        }

                        // Used to find the end of the document when counting pages.
                        if (renderMode == RENDER_PAGECOUNTS && !bAllDone) {
                            // Counting ends early when everything left is suppressed or a control
                            // point. An empty remainder (bFound false) is left to the
                            // CurrentObject test below.
                            bool bAllRemain = false;
                            bool bFound = false;
                            StatementObject temp = null;

                            for (int i = CurrentObject; i < TotalObjects; i++) {
                                temp = ListOrdered[i];
                                bFound = true;
                                if (temp.Suppress == false &&
                                    temp.ObjectType != (long)StatementObject.objectTypes.ControlPoint)
                                {
                                    bAllRemain = true;
                                    break;
                                }
                            }

                            if (bFound && !bAllRemain) {
                                bAllDone = true;
                            }
                        }

                        AllDone = bAllDone || !(CurrentObject < TotalObjects);

                        if (renderMode != RENDER_SUPPRESSRECORDS) {
                            int nBottom = nBottomMargin;
                            // On the last page, open rects close just under the last object
                            // instead of at the margin: with the lowest point at -600 and the
                            // margin at -1100, they close at -650.
                            if (AllDone) {
                                nBottom = Math.Max(ListUnshiftedIndex - 50, nBottomMargin);
                            }

                            // Close out any unfinished bounding rects
                            CloseBoundingRectsPage(memDC, nBottom, /*resetActive*/AllDone);
                        }

                        // Non-final modes delete their memory DC per page. Final mode restores the
                        // mapping mode and returns after this single page; the caller calls again
                        // for the next one.
                        if (renderMode != RENDER_FINAL) {
                            // We don't need the DC anymore, so we can delete.
                            GDI32.DeleteDC(memDC);
                        } else {
                            GDI32.SetMapMode(hDC, nMapMode);
                            return 0;
                        }
                    }

                    // We need to redo rendering if we have breaks due to a population of sticky transititon data.
                    // Also re-renders when we have sticky records that need to be repeated.
                    nCurrentY = 0;
                    // The object list is done, so the state resets for another full pass in case
                    // sticky data needs one.
                    Remaining = 0;

                    //reinitialize our lists
                    FirstPage = true;
                    AllDone = false;
                    StartTable = true;
                    CurrentObject = 0;
                    FirstTime = false;

                    // Stops when a non-final pass saw no sticky transitions, or when the sticky
                    // data is exhausted. Otherwise the suppression pass starts replaying: it
                    // appends a page-ending control point just below the last object, so each
                    // further sticky pass starts a new page, and the outer loop runs the list
                    // again.
                    if (renderMode != RENDER_FINAL && nContextPageCount == 0 || StickyExhausted ||
                        SubstitutionEngine.PeekStickyExhausted()) {
                        bAllDone = true;
                    } else if (nContextPageCount > 0 && renderMode == RENDER_SUPPRESSRECORDS && bAllDone == false) {
                        if (bRepressed == false) {
                            bRepressed = true;
                            b_should_repress_next_obj = false;
                            n_current_loop_record = 0;
                            nEndLoopObj_index = TotalObjects - 1;
                        }

                        // Create a new obj where current population ends
                        Int32 nPostEndObj_locationY = ListObjects[TotalObjects - 1].LocationY - 1;
                        StatementObject objTemp = new StatementObject();
                        objTemp.ObjectType = (long)StatementObject.objectTypes.ControlPoint;
                        objTemp.Attributes = (long)StatementObject.controlPointAttribTypes.NonSuppressedAreaControl;
                        objTemp.LocationX = 10;
                        objTemp.LocationY = nPostEndObj_locationY;
                        ListRepeatingArea.Add(objTemp);
                        LastRepeatingBoundary = ListRepeatingArea.Count;

                        TransitionInsideLoop = false;
                        SubstitutionEngine.CheckPendingTransition();
                    }
                } while (!bAllDone);

                // The copies made in the suppression pass are spliced in right after the
                // end-repeating point, so later passes walk into them after the original loop.
                if (renderMode == RENDER_SUPPRESSRECORDS) {
                    ListOrdered.InsertRange(nEndLoopObj_index + 1, ListRepeatingArea);
                }

                GDI32.SetMapMode(hDC, nMapMode);
            }
            return CurrentPage;
        }


        /// <summary>
        ///     This function generates a list of sorted objects.
        ///     This orders all objects by Y position (descending) using the 3x+1 shell sort algorithm.
        /// </summary>
        public void GenerateOrderedObjectList(IntPtr hDC) {
            // Rebuilds ListOrdered in several steps. Objects whose second point is higher are
            // swapped so LocationY holds the higher Y, and all objects are sorted by LocationY
            // descending. ListObjects takes this order and pinned objects are removed from the
            // render list. Stream buddies are placed before their table, and a bounding-rect entry
            // is built for each rect object.
            ListOrdered.Clear();

            for (int i = 0; i < ListObjects.Count; i++) {
                StatementObject temp = ListObjects[i];
                // Swapping the two points keeps LocationY as the top edge used for sorting.
                if (temp.UsesSinglePoint() == false && temp.Location2Y > temp.LocationY) {
                    Meldanix.Drawing.POINT old = new Meldanix.Drawing.POINT(temp.LocationX, temp.LocationY);
                    temp.LocationX = temp.Location2X;
                    temp.LocationY = temp.Location2Y;
                    temp.Location2X = old.X;
                    temp.Location2Y = old.Y;
                }
                ListOrdered.Add(temp);
                temp.SetRenderEngineHide(false);
            }

            //3x+1 Shell Sort
            int itrCount, jtrCount, hMark;
            int xCoordFollowing;
            {
                int top = ListOrdered.Count;

                // Same 3x+1 gap sequence as SortRepeatingRecords, with larger LocationY moving
                // ahead: Y values 0, -100 and -50 end up ordered 0, -50, -100.
                for (itrCount = 1; itrCount <= top; itrCount = 3 * itrCount + 1) {
                }

                for (;;) {
                    itrCount /= 3;
                    for (hMark = itrCount; hMark < top; hMark++) {
                        StatementObject tempObject = ListOrdered[hMark];
                        jtrCount = hMark;
                        xCoordFollowing = ListOrdered[jtrCount - itrCount].LocationY;

                        while (tempObject.LocationY > xCoordFollowing) {
                            ListOrdered[jtrCount] = ListOrdered[jtrCount - itrCount];
                            jtrCount -= itrCount;

                            if (jtrCount < itrCount)
                                break;

                            xCoordFollowing = ListOrdered[jtrCount - itrCount].LocationY;
                        }
                        ListOrdered[jtrCount] = tempObject;
                    }

                    if (itrCount == 0)
                        break;
                }
            }

            // For the cleaning that comes, we want our objects to be sorted only by height. -Stat 19158
            // Note, This will make other sorts 'see' the sorted objects in our ordered sorting.
            ListObjects.Clear();
            // ListObjects now holds the same objects in sorted order; pinned objects stay in it
            // for DrawPinnedObjects.
            ListObjects.InsertRange(0, ListOrdered);

            // Clear pinned objects from list, we have rendered these already
            for (int i = ListOrdered.Count - 1; i > -1; i--) {
                if (ListOrdered[i].Pinned) {
                    ListOrdered.RemoveAt(i);
                }
            }

            // Look for tables in the document and pull out objects on the same vertical band as the stream buddy list.
            List<StatementObject> resultList = new List<StatementObject>();
            // Objects after a table whose LocationY lies between the table's top and top plus its
            // minimum space are marked as stream buddies and collected before the table. Ita--
            // makes the outer loop revisit the first object outside that band.
            for (Int32 Ita = 0; Ita < ListOrdered.Count; Ita++) {
                var temp = ListOrdered[Ita];

                if (temp.ObjectType == (Int32)StatementObject.objectTypes.SubTable) {
                    var sub = temp;
                    int tableTop = sub.LocationY;
                    // Could re-use tableBottom for bounding loops
                    // this is calculated with the condition of the subsequent scan because it
                    // requires dynamic height calculations of the tables.
                    int tableBottom = tableTop + sub.MinimumTableSpace(hDC);

                    while ((++Ita) < ListOrdered.Count) {
                        temp = ListOrdered[Ita];
                        // Note: we do not use >= because an object matched to the head
                        // of the table is the only object that should be contained inside
                        // of the table
                        if (temp.ObjectType != (int)StatementObject.objectTypes.SubTable &&
                            temp.LocationY <= tableTop && temp.LocationY >= tableBottom) {
                            temp.StreamBuddy = true;
                            resultList.Add(temp);
                        } else {
                            Ita--;
                            break;
                        }
                    }
                    resultList.Add(sub);
                } else {
                    resultList.Add(temp);
                }
            }

            // Clean up useless memory.
            ListOrdered.Clear();
            ListOrdered = resultList;

            // Create the bounding rect list
            for (int i = 0; i < ListOrdered.Count; i++) {
                // GetBoundingRectData returns null for objects that are not rects.
                BoundingRect temp = GetBoundingRectData(hDC, i);
                if (temp != null) {
                    BoundingRects.Add(temp);
                }
            }
        }

        /// <summary>
        ///     This function retrieves the MasterObject in our StatementLayout.
        /// </summary>
        public DynamicDocumentMasterObject GetMasterObject() {
            // Searches the layout items for the first master object and caches it. It returns null
            // if there is none, and then searches again on the next call.
            if (MasterObject != null) {
                return MasterObject;
            } else {
                foreach (object temp in StatementLayout.Items) {
                    if (temp.GetType() == typeof(DynamicDocumentMasterObject)) {
                        MasterObject = temp as DynamicDocumentMasterObject;
                        return MasterObject;
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     This function retrieves the STMTObjects in our StatementLayout.
        /// </summary>
        public DynamicDocumentSTMTObjects GetStatementObjects() {
            // Same lazy lookup for the statement-objects section.
            if (STMTObjects != null) {
                return STMTObjects;
            } else {
                foreach (object temp in StatementLayout.Items) {
                    if (temp.GetType() == typeof(DynamicDocumentSTMTObjects)) {
                        STMTObjects = temp as DynamicDocumentSTMTObjects;
                        return STMTObjects;
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     This function retrieves the STMTOverlay in our StatementDocuments.
        /// </summary>
        public DynamicDocumentSTMTOverlay GetOverlayObject() {
            // Same lazy lookup for the overlay section.
            if (StatementOverlay != null) {
                return StatementOverlay;
            } else {
                foreach (object temp in StatementLayout.Items) {
                    if (temp.GetType() == typeof(DynamicDocumentSTMTOverlay)) {
                        StatementOverlay = temp as DynamicDocumentSTMTOverlay;
                        return StatementOverlay;
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     This function creates rendering engine resources.
        /// </summary>
        public void CreateObjectResources() {
            // Creates each object's font; DestroyObjectResources is the matching release.
            for (Int32 i = 0; i < ListObjects.Count; i++) {
                ListObjects[i].CreateObjectFont();
            }
        }

        /// <summary>
        ///     This function destroys rendering engine resources.
        /// </summary>
        public void DestroyObjectResources() {
            for (Int32 i = 0; i < ListObjects.Count; i++) {
                ListObjects[i].DestroyObjectFont();
            }
        }

        /// <summary>
        ///     This function allow for deregistering our page rendering from a specified pageID.
        /// </summary>
        public void DetachRenderEngine() {
            // Marks the engine as not ready for page drawing. Setting WorkingItem to 0 makes the
            // next QuerySubstitutionEngine call with a nonzero item build a new parser.
            HaveRenderedPage = false;
            WorkingItem = 0;
        }

        /// <summary>
        ///     This function registers our rendering engine to  be ready to render a document page by page. Returns number of
        ///     pages that need to be rendered, or -1 if the engine could not be attached.
        /// </summary>
        public Int32 AttachRenderEngine(IntPtr pDC, StreamReader sr, bool bPrintOverride = false, Int64 docId = 0) {
            // Returns the page count, or -1 when there are no layout objects, no stream, or the
            // parser cannot be built. DetachRenderEngine has just set WorkingItem to 0, so a
            // nonzero docId always parses the data again, while docId 0 reuses an existing parser.
            // A positive count resets the generator and enables page drawing; a count of 0 leaves
            // the engine detached.
            Int32 nret = -1;

            DetachRenderEngine();

           
            if (ListObjects.Count > 0 && sr != null &&
                    QuerySubstitutionEngine(ref SubstitutionEngine, sr, 0,
                        Convert.ToInt32(sr.BaseStream.Length), docId)) {
                // The static lookup table is built here when it was not built at construction
                // time.
                if (FunctionProcessor.MapAlphaValuesInitialized == false) {
                    FunctionProcessor.BuildStaticLookupTable(Doc, SubstitutionEngine);
                }

                nret = DeterminePageCount(pDC);
                if (nret > 0) {
                    BeginPrinting();
                    HaveRenderedPage = true;
                } else {
                    DetachRenderEngine();
                }
            }

            return nret;
        }

        /// <summary>
        ///     This function sets some important variables and initializes our render length calculation and internal loop
        ///     references.
        /// </summary>
        public void BeginPrinting() {
            // Resets the page generator and points RenderPage at the first page.
            InitializePageGenerator();
            NextRenderPage = 0;
        }

        /// <summary>
        ///     This function calculates any special fields that are required.
        /// </summary>
        public void CalculateDerivedFields(StatementObject stmtObject, CoreDynamicDocument allObjects,
            bool sortedRepeating = false) {
            // Runs the function processor over the object's text. With sortedRepeating, the values
            // are those of the record just read; the second and third table lines are processed
            // first, using SubstitutionText as scratch, which is then restored. Otherwise the
            // values come from the object's data source, trying static, then linked, then current
            // sticky. With no values, ProcessSingleObject handles the object on its own.
            if (FunctionProcessor != null) {
                StatementParser subEngine = null;
                if (QuerySubstitutionEngine(ref subEngine, sr, 0, Convert.ToInt32(sr.BaseStream.Length), 0)) {
                    StatementFieldValues statFieldValues = null;
                    ExternalStatementObject extObject;

                    if (sortedRepeating) {
                        statFieldValues = GetPreviousSortedRepeating();
                    } else {
                        // This path rebinds CurrentStatementObject and CurrentExtObject to the
                        // object being processed.
                        extObject = allObjects.GetObjectByName(stmtObject.AssignedObject);

                        CurrentStatementObject = stmtObject;
                        CurrentExtObject = extObject;

                        if (CurrentExtObject != null) {
                            statFieldValues = subEngine.GetStatic(extObject.ObjectID);

                            if (statFieldValues == null) {
                                statFieldValues = subEngine.GetLinked(extObject.ObjectID);
                                if (statFieldValues == null) {
                                    statFieldValues = subEngine.GetStickyCurrent(extObject.ObjectID);
                                }
                            }
                        }
                    }

                    // If the fields contained in the total statements are not from the repeating object return an
                    // actual value. That would mean that this is a fixed line that we just want to print
                    // otherwise the totals will be completely empty, because no values are getting replaced
                    if (statFieldValues != null) {
                        if (sortedRepeating) {
                            string origStr = stmtObject.SubstitutionText;

                            stmtObject.SubstitutionText = stmtObject.TableSubLine2;
                            FunctionProcessor.ProcessLineItem(stmtObject, allObjects, statFieldValues, subEngine, this,
                                null);
                            stmtObject.TableSubLine2 = stmtObject.SubstitutionText;

                            stmtObject.SubstitutionText = stmtObject.TableSubLine3;
                            FunctionProcessor.ProcessLineItem(stmtObject, allObjects, statFieldValues, subEngine, this,
                                null);
                            stmtObject.TableSubLine3 = stmtObject.SubstitutionText;

                            stmtObject.SubstitutionText = origStr;
                        }

                        FunctionProcessor.ProcessLineItem(stmtObject, allObjects, statFieldValues, subEngine, this, null);
                    } else {
                        string strTemp = null;
                        FunctionProcessor.ProcessSingleObject(stmtObject, allObjects, subEngine, this, null, ref strTemp, false);
                    }
                }
            }
        }

        /// <summary>
        ///     This function formats data according to formatString specified
        ///     if standardDate is true: it means that the function should attempt to pass through
        ///     the date formated string for formatting in standard_format_date().
        /// </summary>
        public string FormatValue(string rawData, string formatStr, bool standardDate = false,
            StatementField field = null) {
            // Delegates to the formatter built from Doc.
            return Formatter.FormatValue(rawData, formatStr, standardDate, field);
        }

        /// <summary>
        ///     This function sets the current interpretation state to the default.
        /// </summary>
        private void InitializePageGenerator() {
            // Resets all per-pass state for a new run through ListOrdered. TotalObjects is
            // captured again here, so this must run after ListOrdered changes. Bounding rects are
            // deactivated, and the parser is rewound and running balances recalculated so each
            // pass starts from the beginning of the data.
            CurrentPage = 0;
            Remaining = 0;
            FirstPage = true;
            AllDone = false;
            StartTable = true;
            TotalObjects = ListOrdered.Count;
            CurrentObject = 0;

            //member variable initialization
            eStreamBuddyState = StreamBuddyState.inactive;
            StreamReturnBuddy = -1;
            StartBuddyObject = -1;
            SaveRemaining = -1;
            FirstTime = true;
            RecalculateBalances = false;
            StickyExhausted = false;
            LastRepeatingBoundary = -1;
            TransitionInsideLoop = false;
            RenderedObject = false;
            IterationContext = 0;

            // Reset the bounding rectangles we cant go anywhere until we reria the page.
            for (int i = 0; i < BoundingRects.Count; i++) {
                BoundingRects[i].Active = false;
            }

            // Used to reset the information to be in sync with the different sections
            CoreDynamicDocument allObjects = null;
            StatementParser subEngine = null;
            if (FunctionProcessor != null && QueryExternalObjects(ref allObjects) &&
                QuerySubstitutionEngine(ref subEngine, sr, 0, Convert.ToInt32(sr.BaseStream.Length), 0)) {
                subEngine.Reset();
                FunctionProcessor.CalculateRunningBalance(allObjects, subEngine);
            }
        }

        /// <summary>
        /// Returns true when the integer value differs from the previous one by more than 1: after
        /// 101, a value of 103 returns true and 102 returns false. The first value after
        /// ResetSkipCheck is only recorded. Non-integer text makes Convert.ToInt64 throw.
        /// </summary>
        public bool CheckSkipField(string value) {
            bool retVal = false;

            if (LastSkipCheckValue == -1) {
                LastSkipCheckValue = Convert.ToInt64(value);
            } else {
                Int64 newValue = Convert.ToInt64(value);
                if (Math.Abs(newValue - LastSkipCheckValue) > 1) {
                    retVal = true;
                    UsedSkipIndicator = true;
                }
                LastSkipCheckValue = newValue;
            }
            return retVal;
        }

        /// <summary>
        /// Compares the value with the same field in the next unread record: with 101 now and 104
        /// next, the gap is 3 and it returns true. No next record, or no such field, returns false.
        /// </summary>
        public bool CheckSkipFieldBefore(string value, String fieldName) {
            bool retVal = false;

            var peekValues = PeekNextSortedRepeating();
            if (peekValues != null) {
                StatementObjectField beforeValue = peekValues.FindFieldByName(fieldName);
                if (beforeValue != null) {
                    Int64 topValue = Convert.ToInt64(beforeValue.GetStrValue());

                    if (Math.Abs(Convert.ToInt64(value) - topValue) > 1) {
                        retVal = true;
                        UsedSkipIndicator = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        ///     This function takes string replaceStr and replaces its underscore/bracket notation with values taken from the
        ///     database within the applicable repeating context.
        /// </summary>
        public void ReplaceStandaloneReferences(StatementObject stmtobject, ExternalStatementObject extObject,
            StatementFieldValues fieldValues, bool bRepeatingType, ref String replaceStr,
            bool replaceStringSpecified, bool bCondition = false, bool bQuoteLoevel = true) {
            // Replaces each [FIELD] or [FIELD:format] reference with data from fieldValues. The
            // text comes from replaceStr, or from ObjectText when replaceStringSpecified is false,
            // in which case the result goes to SubstitutionText. Values are formatted for display,
            // or for condition evaluation when bCondition is set. References inside {BAL…} or
            // {CAL…} blocks and [TAB…] references are left alone, as are references to fields the
            // data object lacks.
            String strSubStr;
            if (replaceStringSpecified) {
                strSubStr = replaceStr;
            } else {
                strSubStr = stmtobject.ObjectText;
            }
            // Stores the true/false value of whether or not 'Reduce Columns' is checked
            bool bReduceCols = false;

            // Balance-descriptor objects pass true as FormatValue's standardDate argument.
            if (Common.FlagUtility.IsFlagSet(stmtobject.Attributes, (long)StatementObject.attribType.BalanceDescriptor)) {
                bReduceCols = true;
            }

            // Store the position along the string we are checking.
            Int32 nCounter = 0;
            // Keeps track of balance field nestings.
            Int32 balResolveNesting = 0;
            while (nCounter < strSubStr.Length) {
                if (strSubStr[nCounter] == '{') {
                    // This is a nested balance field, parse accordingly
                    if (nCounter + 3 < strSubStr.Length) {
                        string balJanky = strSubStr.Substring(nCounter + 1, 3);
                        if (balJanky.ToUpper().CompareTo("BAL") == 0 || balJanky.ToUpper().CompareTo("CAL") == 0) {
                            balResolveNesting++;
                        }
                    }
                } else if (strSubStr[nCounter] == '}' && balResolveNesting > 0) {
                    // Closing out an earlier and field
                    balResolveNesting--;
                } else if (strSubStr[nCounter] == '[' && balResolveNesting == 0) {
                    // If we aren't in some kind of conditional statement/expression and we have an array bracket.
                    // Store the position of the first open bracket.
                    Int32 nOpenFieldPos = nCounter;
                    // An unmatched [ stays as text and scanning continues.
                    Int32 nCloseFieldPos = strSubStr.IndexOf(']', nOpenFieldPos);

                    // If the invalid reference condition was not triggered
                    if (nCloseFieldPos > -1) {
                        // Get the contained field and then get the formatting for the field.
                        string strField = strSubStr.Substring(nOpenFieldPos + 1, nCloseFieldPos - nOpenFieldPos);
                        // strField keeps the closing bracket. For "[AMT:0.00]" it is "AMT:0.00]",
                        // giving field name "AMT" and format "0.00"; for "[AMT]" the name is "AMT"
                        // with no format.
                        char[] findFormatDelim = {':', ']'};
                        Int32 nIndexOfFormatDelimiter = strField.IndexOfAny(findFormatDelim);

                        // This is a way to retrieve the name of the field or formatting string without having to 
                        // worry about what kind of string is here.
                        String fieldName = strField;
                        if (nIndexOfFormatDelimiter > 0) {
                            fieldName = strField.Substring(0, nIndexOfFormatDelimiter);
                        }

                        // Potential issue here, but very very slight. Should we ever want to actually
                        // format statements with our tab notation (TabX, there is a colon following X) we 
                        // would be unable to. 
                        // e.g. [TAB123.00.SSN]
                        if (fieldName.Length > 3 && fieldName.Substring(0, 3).ToUpper().CompareTo("TAB") == 0 &&
                            (char.IsDigit(fieldName[3]) || fieldName[3] == '.')) {
                            // If we aren't doing anything drastic.
                        } else {
                            // Store our format, this is where our colons might get us in trouble, but it appears
                            // we just select the first occurance right now.
                            string strFormat = string.Empty;
                            // Only the first colon splits the name from the format.
                            if (strField.IndexOf(":") > -1) {
                                strFormat = strField.Substring(strField.IndexOf(":") + 1);
                                strFormat = strFormat.Substring(0, strFormat.IndexOf("]"));
                            }

                            // Application of field formatting. Get the field out of the database.
                            StatementField @field = extObject != null ? extObject.GetFieldByName(fieldName) : null;
                            // A name with a + after its first character, such as "OBJ+FIELD", is
                            // looked up globally when the current data object has no such field.
                            bool bGlobalLookupAccept = (@field == null) ? fieldName.IndexOf("+") > 0 : false;

                            // If the referenced field exists, OR if there is no object specified (i.e. the object is null) 
                            if ((@field != null) || (extObject == null) || bGlobalLookupAccept) {
                                // Stores the raw database string
                                string rawData = string.Empty;
                                string replacementString = string.Empty;
                                // Data was specified
                                
                                StatementObjectField rawField = (fieldValues != null) ? fieldValues.FindFieldByName(fieldName) : null;
                                // A value in the supplied record wins; the global lookup is tried
                                // only when the record lacks the field.
                                if (rawField != null) {
                                    rawData = rawField.GetStrValue();
                                } else if (bGlobalLookupAccept) {
                                    String replaceName = fieldName;
                                    int nPlusPos = fieldName.IndexOf("+");
                                    if (nPlusPos > -1) {
                                        replaceName = fieldName.Substring(0, nPlusPos);
                                    }
                                    // For "OBJ + FIELD" the object name is "OBJ" and the field
                                    // "FIELD" after trimming. Hard objects resolve through
                                    // GlobalLookup with the key "OBJ::FIELD"; linked and sticky
                                    // objects resolve through the parser's current data.
                                    String replaceField = fieldName.Substring(replaceName.Length + 1);
                                    replaceName = replaceName.Trim();
                                    replaceField = (replaceField.TrimEnd(']')).Trim();

                                    CoreDynamicDocument external = null;
                                    if (QueryExternalObjects(ref external) != false) {
                                        ExternalStatementObject thisExternal = external.GetObjectByName(replaceName);
                                        if (thisExternal != null) {
                                            @field = thisExternal.GetFieldByName(replaceField);

                                            if (@field != null) {
                                                if (thisExternal.ObjectType == ExternalStatementObject.objectType.Hard && FunctionProcessor != null) {
                                                    String replacementKey = String.Empty;
                                                    replacementKey = (String.Format(@"{0}::{1}", replaceName, replaceField));
                                                    rawData = FunctionProcessor.GlobalLookup(replacementKey);
                                                } else if (thisExternal.ObjectType == ExternalStatementObject.objectType.Linked) {
                                                    StatementFieldValues linkedValues = SubstitutionEngine.GetLinked(thisExternal.ObjectID);
                                                    if (linkedValues != null) {
                                                        StatementObjectField theField = linkedValues.FindFieldByName(@field.FieldName);
                                                        if (theField != null) {
                                                            rawData = theField.GetStrValue();
                                                        }
                                                    }
                                                } else if (thisExternal.ObjectType == ExternalStatementObject.objectType.Sticky) {
                                                    StatementFieldValues stickyValues = SubstitutionEngine.GetStickyCurrent(thisExternal.ObjectID);
                                                    if (stickyValues != null) {
                                                        StatementObjectField theField = stickyValues.FindFieldByName(@field.FieldName);
                                                        if (theField != null) {
                                                            rawData = theField.GetStrValue();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Display mode: the value is formatted, then mapped through the
                                // field's lookup values.
                                if (bCondition == false) {
                                    // The structured data is returned here.
                                    string temp = FormatValue(rawData, strFormat, bReduceCols, @field);
                                    if (@field != null) {
                                        replacementString = @field.GetLookupValue(temp);
                                    } else {
                                        replacementString = temp;
                                    }


                                    // This could have to change (I think) we need to make some decisions
                                    // with skip on a repeating loop.
                                    if (bRepeatingType &&
                                        stmtobject.OverrideSorting.SkipIndicator &&
                                        fieldName.ToUpper().CompareTo(
                                            stmtobject.OverrideSorting.SortField1.ToUpper()) == 0 &&
                                            @field != null && @field.FieldDataType == (int)FieldDataTypes.integer &&
                                            ((stmtobject.OverrideSorting.IndicatorAfter &&
                                              CheckSkipField(replacementString)) ||
                                            ((!stmtobject.OverrideSorting.IndicatorAfter &&
                                            CheckSkipFieldBefore(replacementString, fieldName))))) {
                                        // The skip character is appended only for repeating
                                        // substitutions of an integer field that is the first
                                        // override sort field. It is checked against the previous
                                        // value when IndicatorAfter is set, otherwise against the
                                        // next record.
                                        replacementString += stmtobject.OverrideSorting.SkipChar;
                                    }
                                } else {
                                    // Condition mode: dates and currency use the generic formatter
                                    // even when a format is given. The value is then quoted, or
                                    // reduced to its numeric part when bQuoteLoevel is false.
                                    if (strFormat.Length > 0) {
                                        int nFieldType = (@field != null) ? @field.FieldDataType : (int)FieldDataTypes.none;
                                        if (nFieldType == (int)FieldDataTypes.dateTime || nFieldType == (int)FieldDataTypes.currency) {
                                            replacementString = FunctionProcessor.GenericFormat(rawData, nFieldType, this,
                                                nFieldType == (int)FieldDataTypes.dateTime, @field);
                                        } else {
                                            replacementString = FormatValue(rawData, strFormat, false, @field);
                                        }
                                    } else if (@field != null) {
                                        Int32 nFieldType = @field.FieldDataType;
                                        replacementString = FunctionProcessor.GenericFormat(rawData, nFieldType,
                                            this, true, @field);
                                    }

                                    if (bQuoteLoevel) {
                                        replacementString = replacementString.Insert(0, "\"");
                                        replacementString += "\"";
                                    } else {
                                        // Remove the alphabetic character (keep only the numeric value)
                                        replacementString = FunctionProcessor.RemoveAlpha(replacementString);
                                    }
                                }

                                // nReplaceLength stores the length of our index, IE "strSubStr[n]" we want to draw out n
                                // nSubLength stores the length of the resulting string.
                                Int32 nReplaceLength = strField.Length + 1;
                                // The removal covers the [ plus strField, which includes the ]: 10
                                // characters for "[AMT:0.00]".
                                Int32 nSubLength = replacementString.Length;

                                // Performs the actual string replacement.
                                strSubStr = strSubStr.Remove(nOpenFieldPos, nReplaceLength);
                                strSubStr = strSubStr.Insert(nOpenFieldPos, replacementString);

                                // Skip to the end of the input string sub
                                nCounter += nSubLength - 1;

                            } else {
                                // Don't do anything with suppressed fields. StatementBuilder should
                                // verified all of the correct mappings.
                            }
                        }
                    } else {
                        // Invalid reference condition, ignore this situation.
                    }
                }
                // After a replacement, nCounter points to the replacement's last character, so
                // this step lands on the first character after it. An empty replacement lands on
                // the character that followed the reference.
                nCounter++;
            }

            // Store the substituted string...we can now render our information.
            if (replaceStringSpecified) {
                replaceStr = strSubStr;
            } else {
                stmtobject.SubstitutionText = strSubStr;
            }
        }

        /// <summary>
        ///     This function calculates and sets the appropriate information to be graphed by the specified
        ///     stmtObject.[STStatement Object]
        /// </summary>
        public bool CalculateChart(StatementObject obj) {
            // Computes chart data once: the low two bits of CustomData select pie (1) or bar (2).
            // While ChartInitialized stays set, later calls return the first result.
            bool bFlag = false;

            // Do we do this? Or should this be decided outside this function?
            if (!obj.ChartInitialized) {
                obj.ClearActualData();

                //mask is 3
                switch (obj.CustomData & 3) {
                    case 1: // Pie
                        bFlag = CalculatePieChart(obj);
                        break;
                    case 2: // Bar
                        bFlag = CalculateBarGraph(obj);
                        break;
                    default:
                        break;
                }
                obj.ChartInitialized = true;
                obj.PreviousInitialization = true;
            } else {
                bFlag = obj.PreviousInitialization;
            }

            return bFlag;
        }


        /// <summary>
        /// Pie slices come from the current record of the assigned Hard, sticky or linked object:
        /// each chart field's share of the sum, in degrees. Values 30 and 10 give 270 and 90.
        /// Missing fields count as 0, and a sum of 0 or less adds no slices and returns false.
        /// </summary>
        public bool CalculatePieChart(StatementObject obj) {
            bool bFlag = false;
            string objectName = obj.AssignedObject;

            if (Doc != null) {
                ExternalStatementObject extObject = Doc.GetObjectByName(objectName);
                if (extObject != null) {
                    // We have a valid object...start (hint) finding the value that is our pie chart fields
                    string objID = extObject.ObjectID;
                    StatementFieldValues sfv = null;

                    switch (extObject.ObjectType) {
                        case ExternalStatementObject.objectType.Hard:
                            sfv = SubstitutionEngine.GetStatic(objID);
                            break;
                        case ExternalStatementObject.objectType.Sticky:
                            sfv = SubstitutionEngine.GetStickyCurrent(objID);
                            break;
                        case ExternalStatementObject.objectType.Linked:
                            sfv = SubstitutionEngine.GetLinked(objID);
                            break;
                    }

                    if (sfv != null)

                    // Do the 'pie'
                    {
                        Int32 size = obj.ChartData.Length;
                        if (size > 0) {
                            float[] values = new float[size];
                            float accumSize = 0.0F;

                            for (Int32 i = 0; i < size; i++) {
                                string tempStr = obj.ChartData[i].Value;
                                StatementObjectField sof = sfv.FindFieldByName(tempStr);

                                if (sof != null) {
                                    values[i] = (float)sof.GetFloatValue();
                                } else {
                                    values[i] = 0.0F;
                                }
                                accumSize += values[i];
                            }

                            // Actually divide the 'pie'...
                            if (accumSize > 0.0F) {
                                for (Int32 i = 0; i < size; i++) {
                                    double tempD = Convert.ToDouble((values[i] / accumSize) * 360.0F);
                                    obj.AddPieData(ref tempD);
                                }
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            return bFlag;
        }

        /// <summary>
        /// Bar data comes from every record of the assigned repeating object, read from the start
        /// and sorted. Each record with the chart field adds a bar. When the CustomData bit with
        /// value 4 is set, the bar is labeled from the first label field, using the second label as
        /// a format if one is given.
        /// </summary>
        public bool CalculateBarGraph(StatementObject obj) {
            bool bFlag = false;

            if (obj.ChartData.Length > 0) {
                // getAll reads every record from the start of the data and leaves the cursor at 0
                // for the loop below.
                if (InitializeRepeatingObject(obj, true, true, false)) {
                    Int32 recordCount = 0;
                    bool hasName = false;
                    string fieldStr = obj.ChartData[0].Value;
                    string nameValue = string.Empty;
                    string indexFormat = string.Empty;
                    double minumum = 10000000000.0;
                    double maximum = 0.0;

                    if ((obj.CustomData & 4) > 0) // Mask for 3rd parameter
                    {
                        nameValue = (obj.PieLabels.Length > 0) ? obj.PieLabels[0].Value : "";
                        indexFormat = (obj.PieLabels.Length > 1) ? obj.PieLabels[1].Value : "";
                        hasName = true;
                    }

                    // Reads the records through the shared cursor, leaving it at the end of the
                    // list.
                    for (StatementFieldValues sfv = GetNextSortedRepeating();
                         sfv != null;
                         sfv = GetNextSortedRepeating()) {
                        StatementObjectField sof = sfv.FindFieldByName(fieldStr);
                        if (sof != null) {
                            recordCount++;
                            Double tempD = (double)sof.GetFloatValue();

                            if (tempD < minumum) {
                                minumum = tempD;
                            }

                            if (tempD > maximum) {
                                maximum = tempD;
                            }

                            string tempStr = " ";
                            if (hasName) {
                                StatementObjectField sof2 = sfv.FindFieldByName(nameValue);
                                if (sof2 != null) {
                                    if (Meldanix.StringUtils.IsNotNullOrEmpty(indexFormat)) {
                                        StatementField temp = CurrentExtObject != null
                                            ? CurrentExtObject.GetFieldByName(nameValue)
                                            : null;
                                        tempStr = FormatValue(sof2.GetStrValue(), indexFormat, false, temp);
                                    } else {
                                        tempStr = sof2.GetStrValue();
                                    }
                                }
                            }
                            obj.AddBarData(ref tempD, tempStr);
                        }
                    }
                    if (recordCount > 0) {
                        bFlag = true;
                        int barM;
                        int nMin;

                        // The scale is widened to multiples of 5. A minimum of 12.7 rounds to 13
                        // (Convert.ToInt32 rounds to nearest) and steps down to 10; a maximum of
                        // 47.2 rounds up to 48 and steps up to 50. The maximum starts at 0, so the
                        // top of the scale is never below 0.
                        nMin = Convert.ToInt32(minumum);

                        while ((nMin % 5) != 0) {
                            nMin--;
                        }

                        barM = Convert.ToInt32(Math.Ceiling(maximum));

                        while ((barM % 5) != 0) {
                            barM++;
                        }

                        obj.SetChartInformation(recordCount, barM, nMin);
                    }
                }
            }
            return bFlag;
        }

        /// <summary>
        ///     This function simply retrieves all previously sorted records, or just records with indeces lower than the one
        ///     currently returned by the repeating iterator.
        /// </summary>
        public List<StatementFieldValues> GetAllPreviousSortedRepeating(bool bAllRecords) {
            // With bAllRecords the whole list is returned. Otherwise it returns the records before
            // the one most recently read: with the cursor at 3, records 0 and 1.
            List<StatementFieldValues> localSFVList = new List<StatementFieldValues>();
            if (bAllRecords) {
                localSFVList.InsertRange(0, ListSortedRecords);
            } else {
                for (int i = 0; i < CurrentRepeatingRecord - 1; i++) {
                    localSFVList.Add(ListSortedRecords[i]);
                }
            }
            return localSFVList;
        }

        /// <summary>
        ///     This function retrieves the substitution engine
        /// </summary>
        public bool QuerySubstitutionEngine(ref StatementParser subEngine, StreamReader sr, Int32 offset,
            Int32 fileSize, Int64 itemNum = 0) {
            // Returns the shared parser in subEngine. An existing parser is reused for item 0 or
            // for its own item number, and rewound when that number is nonzero. A different
            // nonzero number builds and parses a new parser from sr at offset and fileSize; if
            // Initialize reports failure, the parser is dropped and false returned. Item 0 with no
            // parser returns false.
            bool bRender = true;

            if (SubstitutionEngine != null && (WorkingItem == itemNum || itemNum == 0)) {
                subEngine = SubstitutionEngine;
                if (itemNum > 0) {
                    SubstitutionEngine.Reset();
                }
            } else if (itemNum > 0) {
                // Initialize returns an error code; any value other than Failure goes on to a full
                // parse.
                SubstitutionEngine = new StatementParser(Doc);
                if (SubstitutionEngine.Initialize(sr, offset, fileSize) != (int)StatementParser.eErrors.Failure) {
                    SubstitutionEngine.ParseDataFile();
                    subEngine = SubstitutionEngine;
                    WorkingItem = itemNum;
                } else {
                    SubstitutionEngine = null;
                    subEngine = null;
                    bRender = false;
                }
            } else {
                subEngine = null;
                bRender = false;
            }

            return bRender;
        }

        /// <summary>
        ///     This function retrieves the currently selected object list.
        /// </summary>
        public bool QueryExternalObjects(ref CoreDynamicDocument allObjects) {
            // Returns Doc through the ref parameter, and false when it is null.
            bool bResult = true;

            allObjects = Doc;

            if (Doc == null) {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        ///     This function substitutes text found in the stmtObject.
        /// </summary>
        public bool PerformTextSubstitution(StatementObject stmtObject, ExternalStatementObject extObject,
            bool firstTime = false, bool recurse = true, bool callback = false, bool checkSuppression = true) {
            // Fills SubstitutionText according to the object type. Plain types need no work and
            // return true; header and interim text copy ObjectText; date-time objects format
            // RenderTime. Single-line, table and conditional objects go through the text
            // translation methods and return false without a data object. Unknown types throw
            // ArgumentException.
            bool bResult = false;

            // Initialize our engine if it should have been initialized earlier but could not.
            if (SubstitutionEngine != null ||
                QuerySubstitutionEngine(ref SubstitutionEngine, sr, 0, Convert.ToInt32(sr.BaseStream.Length), 0)) {
                switch (stmtObject.ObjectType) {
                    // Single static objects that need nothing specific done to them.
                    case (Int32)StatementObject.objectTypes.SimpleText:
                    case (Int32)StatementObject.objectTypes.CellText:
                    case (Int32)StatementObject.objectTypes.TableHeader:
                    case (Int32)StatementObject.objectTypes.BoudingRect:
                    case (Int32)StatementObject.objectTypes.SummaryTable:
                    case (Int32)StatementObject.objectTypes.TableTotals:
                    case (Int32)StatementObject.objectTypes.ControlPoint:
                    case (Int32)StatementObject.objectTypes.CalculatedField:
                        bResult = true;
                        break;
                    case (Int32)StatementObject.objectTypes.ConditionalReplacement:
                        bResult = extObject != null
                            ? DoTextTranslationsConditionals(stmtObject, extObject, firstTime, recurse, callback, checkSuppression)
                            : false;
                        break;
                    // Single static objects that need work.
                    case (Int32)StatementObject.objectTypes.HeaderText:
                    case (Int32)StatementObject.objectTypes.InterimSinglePoint:
                        stmtObject.SubstitutionText = stmtObject.ObjectText;
                        bResult = true;
                        break;
                    case (Int32)StatementObject.objectTypes.DateTimeReplacement:
                        // The first three characters of ObjectText are skipped and the rest is
                        // read as a % date format; text shorter than three characters makes
                        // Substring throw.
                        string tempDate =
                                RenderTime.ToString(
                                    cOleDateTimeToCSharpDateTimeFormat(
                                    stmtObject.ObjectText.Substring(3)));
                        stmtObject.SubstitutionText = tempDate;
                        bResult = (stmtObject.SubstitutionText.Length > 0) ? true : false;
                        break;
                    // Items that need extensive parsing and field lookup
                    case (Int32)StatementObject.objectTypes.SingleLineReplacement:
                    case (Int32)StatementObject.objectTypes.SubTable:
                        bResult = extObject != null
                            ? DoTextTranslations(stmtObject, extObject, firstTime, recurse, callback,
                                checkSuppression)
                            : false;
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
            return bResult;
        }

        private String cOleDateTimeToCSharpDateTimeFormat(String oleDateTime) {
            String returnDateTime = string.Empty;

            returnDateTime = oleDateTime.Replace("%d", "dd");
            returnDateTime = returnDateTime.Replace("%a", "ddd");
            returnDateTime = returnDateTime.Replace("%A", "dddd");
            returnDateTime = returnDateTime.Replace("%b", "MMM");
            returnDateTime = returnDateTime.Replace("%B", "MMMM");
            returnDateTime = returnDateTime.Replace("%m", "MM");
            returnDateTime = returnDateTime.Replace("%y", "yy");
            returnDateTime = returnDateTime.Replace("%Y", "yyyy");
            returnDateTime = returnDateTime.Replace("%I", "HH");
            returnDateTime = returnDateTime.Replace("%M", "mm");
            returnDateTime = returnDateTime.Replace("%S", "ss");
            returnDateTime = returnDateTime.Replace("%p", "tt");
            returnDateTime = returnDateTime.Replace("%H", "HH");

            return returnDateTime;
        }

        public void Evaluate_ConditionList(StatementObject stmtObject, ExternalStatementObject extObject,
            StatementFieldValues values) {
            // Evaluates each condition of the object against the record. Each condition item's
            // text is set to "1 = 1" or "1 = 0" from the evaluated result. Each formula's value is
            // replaced by its processed text, with SubstitutionText used as scratch.
            if (stmtObject.TemporaryEvaluatedConditionsList != null) {
                stmtObject.TemporaryEvaluatedConditionsList = null;
            }

            if (stmtObject.ListOfConditions != null) {
                stmtObject.TemporaryEvaluatedConditionsList = stmtObject.ListOfConditions;

                for (int conditionIndex = 0;
                     conditionIndex < stmtObject.TemporaryEvaluatedConditionsList.Count();
                     conditionIndex++) {
                    ConditionListItem condition = stmtObject.TemporaryEvaluatedConditionsList[conditionIndex];
                    string tempCondition = condition.Condition;
                    ReplaceStandaloneReferences(stmtObject, extObject, values, false, ref tempCondition, true);
                    condition.Condition = tempCondition;

                    string tempCopyContainer = string.Empty;
                    bool expressionResult = false;
                    expressionResult = FunctionProcessor.CheckCondition(condition.Condition);
                    condition.Condition = string.Format("1 = {0}", expressionResult ? 1 : 0);

                    if (condition.ListOfFormulas != null) {
                        for (int formulaIndex = 0;
                             formulaIndex < condition.ListOfFormulas.Count();
                             formulaIndex++) {
                            FormulaListItem formula = condition.ListOfFormulas[formulaIndex];
                            tempCopyContainer = formula.FormulaValue;
                            ReplaceStandaloneReferences(stmtObject, extObject, values, false, ref tempCopyContainer, true);
                            stmtObject.SubstitutionText = tempCopyContainer;
                            FunctionProcessor.ProcessLineItem(stmtObject, extObject.Document, values, SubstitutionEngine,
                                this, null);
                            formula.FormulaValue = stmtObject.SubstitutionText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like DoTextTranslations, but after substituting the object's text it also
        /// evaluates the object's condition list against the same record. The data comes from the
        /// next sorted record for callbacks and repeating objects, from the static or linked
        /// record, or from the sticky record (the current one for pinned objects).
        /// </summary>
        public bool DoTextTranslationsConditionals(StatementObject stmtObject, ExternalStatementObject extObject, bool firstTime, bool recurse = true, bool callback = false, bool checkSuppression = true) {
            bool result = true;
            bool bFirstTime = false;
            bool bReduceCols = false;
            StatementFieldValues sfv = null;
            String objID = extObject.ObjectID;
            stmtObject.DebitFlag = false;

            if (callback) {
                bReduceCols = true;
                sfv = GetNextSortedRepeating();
            } else {
                switch (extObject.ObjectType) {
                    case ExternalStatementObject.objectType.Hard:
                        bFirstTime = true;
                        sfv = SubstitutionEngine.GetStatic(objID);
                        break;
                    case ExternalStatementObject.objectType.Sticky:
                        // for static notes with transitions
                        // when notes are 'pinned' we don't ever want to change
                        // the data.
                        sfv = stmtObject.Pinned
                            ? SubstitutionEngine.GetStickyCurrent(objID)
                            : SubstitutionEngine.GetSticky(objID, stmtObject.StickyTransition);
                        break;
                    case ExternalStatementObject.objectType.Linked:
                        bFirstTime = true;
                        sfv = SubstitutionEngine.GetLinked(objID);
                        break;
                    case ExternalStatementObject.objectType.Repeating:
                        bReduceCols = true;
                        sfv = GetNextSortedRepeating();
                        break;
                    default:
                        throw new ArgumentException();
                }
            }

            if (sfv != null) {
                bool doCreditDebit = false;
                // Debit lines are swapped in before substitution so the substituted text uses
                // them; the originals are put back after the table lines are done.
                if (bReduceCols) {
                    doCreditDebit = DetermineCreditDebit(stmtObject, extObject, sfv);
                }

                String presub = null;
                ReplaceStandaloneReferences(stmtObject, extObject, sfv, bReduceCols, ref presub, false);
                Evaluate_ConditionList(stmtObject, extObject, sfv);

                if (bReduceCols) {
                    // The second and third table lines are substituted with bRepeatingType false,
                    // so skip characters appear only in the main text.
                    String replaceStr = stmtObject.TableLine2;
                    ReplaceStandaloneReferences(stmtObject, extObject, sfv, false, ref replaceStr, true);
                    stmtObject.TableSubLine2 = replaceStr;

                    replaceStr = stmtObject.TableLine3;
                    ReplaceStandaloneReferences(stmtObject, extObject, sfv, false, ref replaceStr, true);
                    stmtObject.TableSubLine3 = replaceStr;

                    if (doCreditDebit) {
                        // This guy is 1 false but not both when Condition is true
                        ReinitializeCreditDebit(stmtObject);
                        stmtObject.DebitFlag = true;
                    }
                }
            } else if (checkSuppression) {
                // Handle field mapping gone bad
                // If we are on the first 'run' or static portion of the generation
                // and it's null then it's a problem we need to set the suppress flag 
                // appropriately.
                if (bFirstTime || bReduceCols == false && firstTime) {
                    // With no data on a static or first run, the object is either suppressed (and,
                    // with recurse, the objects it links to) or shown with its formatted field
                    // references blanked by FillDefaultValues. On other runs the method returns
                    // false with the raw text.
                    if (Common.FlagUtility.IsFlagSet(stmtObject.Attributes,
                            (long)StatementObject.attribType.SuppressEntireObjectIfNoData)) {
                        stmtObject.Suppress = true;
                        if (recurse) {
                            RecurseSuppressionLinks(stmtObject);
                        }
                    } else {
                        stmtObject.Suppress = false;
                        FillDefaultValues(stmtObject);
                    }
                } else {
                    result = false;
                    stmtObject.SubstitutionText = stmtObject.ObjectText;
                }
            }
            return result;
        }

        /// <summary>
        ///     This function returns the vertical distance in pixels from the current object to the next.
        /// </summary>
        public Int32 GetDistanceToNextObject(IntPtr hDC, int index, int overrideTable = -1) {
            // Distance from the top of this object to the bottom of the next object, or of the one
            // at overrideTable, by their measured extents. 0 for the last object.
            Int32 nYDistance = 0;

            if (ListOrdered.Count > index + 1) {
                // Get the current bottom extents....bottoms are used for distance calculations
                StatementObject currentObject = ListOrdered[index];
                StatementObject nextObject = overrideTable == -1 ? ListOrdered[index + 1] : ListOrdered[overrideTable];

                // Find distances...if overflowing and has Y negative the second value is what we want to know
                System.Windows.Rect bounds = currentObject.GetPerfectExtents(hDC);

                System.Windows.Rect nextBounds = nextObject.GetPerfectExtents(hDC);
                nYDistance = Convert.ToInt32((nextBounds.Bottom - bounds.Top));
            }
            // Return the YDistance....negative indicates in percent filled calculations that
            // the string/object will cause a page break.
            return nYDistance;
        }

        /// <summary>
        ///     This function retrieves the next set of repeating records.
        /// </summary>
        public StatementFieldValues GetNextSortedRepeating() {
            // Returns the record at the cursor and advances the cursor; null once all records are
            // read.
            StatementFieldValues sfv = null;
            if (CurrentRepeatingRecord < ListSortedRecords.Count) {
                sfv = ListSortedRecords[CurrentRepeatingRecord];
                CurrentRepeatingRecord++;
            }
            return sfv;
        }

        /// <summary>
        ///     This function gets the element at CurrentRepeatingRecord - 1
        /// </summary>
        public StatementFieldValues GetPreviousSortedRepeating() {
            // Record most recently returned by GetNextSortedRepeating, or null before the first
            // read.
            StatementFieldValues sfv = null;
            if (CurrentRepeatingRecord > 0) {
                sfv = ListSortedRecords[CurrentRepeatingRecord - 1];
            }
            return sfv;
        }

        /// <summary>
        /// Record the next read will return, without advancing the cursor.
        /// </summary>
        public StatementFieldValues PeekNextSortedRepeating() {
            StatementFieldValues sfv = null;
            if (CurrentRepeatingRecord < ListSortedRecords.Count()) {
                sfv = ListSortedRecords[CurrentRepeatingRecord];
            }
            return sfv;
        }

        /// <summary>
        ///     This function checks to see if we should treat values as debits and credits.. returns true if comparison evaluates
        ///     to true
        /// </summary>
        public bool DetermineCreditDebit(StatementObject stmtObject, ExternalStatementObject extObject,
            StatementFieldValues values) {
            // When the CreditDebit flag is set and CDValues evaluates true for this record, the
            // three item lines are saved in the Hold fields and replaced by the debit lines.
            // ReinitializeCreditDebit must be called afterwards to put them back.
            bool bResult = false;
            if (Common.FlagUtility.IsFlagSet(stmtObject.Attributes, (long)StatementObject.attribType.CreditDebit)) {
                string comparison = stmtObject.CDValues;
                if (Meldanix.StringUtils.IsNotNullOrEmpty(comparison)) {
                    ReplaceStandaloneReferences(stmtObject, extObject, values, false, ref comparison, true, true);
                    if (FunctionProcessor.CheckCondition(comparison)) {
                        stmtObject.HoldItemLine1 = stmtObject.ObjectText;
                        stmtObject.ObjectText = stmtObject.DebitLine1;

                        stmtObject.HoldItemLine2 = stmtObject.TableLine2;
                        stmtObject.TableLine2 = stmtObject.DebitLine2;

                        stmtObject.HoldItemLine3 = stmtObject.TableLine3;
                        stmtObject.TableLine3 = stmtObject.DebitLine3;

                        bResult = true;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        ///     This function reinitializes values after we process credit/debit (our temporary values for them)
        /// </summary>
        public void ReinitializeCreditDebit(StatementObject stmtObject) {
            // Undoes the swap made by DetermineCreditDebit by copying the Hold fields back.
            stmtObject.ObjectText = stmtObject.HoldItemLine1;
            stmtObject.TableLine2 = stmtObject.HoldItemLine2;
            stmtObject.TableLine3 = stmtObject.HoldItemLine3;
        }


        /// <summary>
        ///     This function recurses through LocationY values to set the suppress flag on any links it finds.
        /// </summary>
        public void RecurseSuppressionLinks(StatementObject stmtObject) {
            // Used to tell us when we cross the border out of a repeating loop...
            bool bIgnore = false;

            // Only recurse if it has suppression links
            if (stmtObject.SuppressionLinks.Count() > 0) {
                // For each linked GUID, suppresses every other object in ListOrdered with that
                // GUID and follows its links in turn; an unparsable GUID becomes Guid.Empty. While
                // a replay is active (LastRepeatingBoundary > -1), each begin-repeating control
                // point flips bIgnore, so stretches between such points are skipped. The current
                // iteration's copies in ListRepeatingArea are scanned as well.
                for (Int32 i = 0; i < stmtObject.SuppressionLinks.Count(); i++) {
                    // Get the GUID from the XML file
                    Guid guidTest;
                    Guid.TryParse(stmtObject.SuppressionLinks[i].GUID, out guidTest);

                    // Scan through the array to see if the guid matches
                    for (Int32 scanner = 0; scanner < ListOrdered.Count; scanner++) {
                        //repeating zone checks.
                        if (ListOrdered[scanner].ObjectType == (long)StatementObject.objectTypes.ControlPoint &&
                            ListOrdered[scanner].Attributes == (long)StatementObject.controlPointAttribTypes.BeginRepeatingPoint &&
                            LastRepeatingBoundary > -1) {
                            bIgnore = !bIgnore;
                        }

                        if (!bIgnore && guidTest == ListOrdered[scanner].GetGUID() &&
                            guidTest != stmtObject.GetGUID()) {
                            ListOrdered[scanner].Suppress = true;
                            // Recurse based upon new object
                            RecurseSuppressionLinks(ListOrdered[scanner]);
                        }
                    }

                    //LastRepeatingBoundary is the positional marker of the last beginRepeatingPoint object.
                    //this means that it will rendered just after the top of the loop. 
                    if (LastRepeatingBoundary > -1) {
                        for (Int32 j = LastRepeatingBoundary; j < ListRepeatingArea.Count(); j++) {
                            if (guidTest == ListRepeatingArea[j].GetGUID() && guidTest != stmtObject.GetGUID()) {
                                ListRepeatingArea[j].Suppress = true;
                                // Recurse based upon new object
                                RecurseSuppressionLinks(ListRepeatingArea[j]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     This function follows the suppression links of all suppressed objects in the current repeat iteration.
        ///     This only works if called during an iteration of repeat, on the first pass right after the
        ///     repeat area has been fully established: 1) First, all the suppressed objects in ListOrdered outside of
        ///     the repeating area. 2) Then from LastRepeatingBoundary to ListRepeatingArea.Count, these are the objects
        ///     in the repeat area.
        /// </summary>
        public void RecurseRepeatAreaSuppression() {
            // Passes suppression along the links of every suppressed object in ListOrdered, using
            // the same begin-point toggling as RecurseSuppressionLinks while a replay is active.
            // It then does the same for every suppressed copy in the current iteration.
            bool bIgnore = false;
            foreach (var item in ListOrdered) {
                if (item.ObjectType == (Int32)StatementObject.objectTypes.ControlPoint &&
                    item.Attributes == (Int32)StatementObject.controlPointAttribTypes.BeginRepeatingPoint &&
                    LastRepeatingBoundary > -1) {
                    bIgnore = !bIgnore;
                }
                if (!bIgnore && item.Suppress) {
                    RecurseSuppressionLinks(item);
                }
            }

            if (LastRepeatingBoundary > -1) {
                for (Int32 i = LastRepeatingBoundary; i < ListRepeatingArea.Count; i++) {
                    if (ListRepeatingArea[i].Suppress) {
                        RecurseSuppressionLinks(ListRepeatingArea[i]);
                    }
                }
            }
        }

        /// <summary>
        ///     This function fills fields that are required to have a default value and replaces spaces in the text with
        ///     hardcoded values...Replaces all occurences of []'s
        /// </summary>
        public void FillDefaultValues(StatementObject stmtObject) {
            // Starts from ObjectText and replaces each [FIELD:format] reference whose field exists
            // in the assigned object with a single space, so "Due [AMT:0.00] now" becomes "Due
            // now". References without a colon, or to unknown fields, stay. Without an assigned
            // data object the text is left as it is.
            stmtObject.SubstitutionText = stmtObject.ObjectText;
            ExternalStatementObject extObject = Doc.GetObjectByName(stmtObject.AssignedObject);
            if (extObject != null) {
                Int32 n = 0;
                Int32 nOpenField = 0;
                string field = string.Empty;

                nOpenField = stmtObject.SubstitutionText.IndexOf('[', n);
                while (nOpenField > -1) {
                    Int32 nCloseField = stmtObject.SubstitutionText.IndexOf(']', nOpenField);

                    if (nCloseField > -1) {
                        // Get the field 
                        field = stmtObject.SubstitutionText.Substring(nOpenField + 1, nCloseField - nOpenField);
                        Int32 nOffset = field.IndexOf(':');
                        if (nOffset > -1) {
                            field = field.Substring(0, nOffset);
                            StatementField localField = extObject.GetFieldByName(field);
                            if (localField != null) {
                                string replaceString = " ";
                                string left = stmtObject.SubstitutionText.Substring(0, nOpenField);
                                string right = stmtObject.SubstitutionText.Substring(nCloseField + 1);

                                stmtObject.SubstitutionText = left + replaceString + right;
                            }
                        }
                    }
                    // The search resumes one past the last [, which after a replacement is the
                    // character right after the inserted space.
                    n = nOpenField + 1;
                    nOpenField = stmtObject.SubstitutionText.IndexOf('[', n);
                }
            }
        }

        /// <summary>
        ///     This function performs actual search and replace of their underscore/bracket notation within the object with
        ///     values from the applicable repeating context
        /// </summary>
        public bool DoTextTranslations(StatementObject stmtObject, ExternalStatementObject extObject, bool firstTime,
            bool recurse = true, bool callback = false, bool checkSuppression = true) {
            // Substitutes the object's text and, for repeating data, its second and third table
            // lines, all from one record chosen by data type; the same record drives credit/debit
            // selection. The null-record rules are the same as in DoTextTranslationsConditionals.
            bool result = true;
            bool bFirstTime = false;
            bool bReduceCols = false;
            StatementFieldValues sfv = null;
            string objID = extObject.ObjectID;
            stmtObject.DebitFlag = false;

            if (callback) {
                bReduceCols = true;
                sfv = GetNextSortedRepeating();
            } else {
                switch (extObject.ObjectType) {
                    case ExternalStatementObject.objectType.Hard:
                        bFirstTime = true;
                        sfv = SubstitutionEngine.GetStatic(objID);
                        break;
                    case ExternalStatementObject.objectType.Sticky:
                        // for static notes with transitions
                        // when notes are 'pinned' we don't ever want to change
                        // the data.
                        sfv = stmtObject.Pinned
                            ? SubstitutionEngine.GetStickyCurrent(objID)
                            : SubstitutionEngine.GetSticky(objID, stmtObject.StickyTransition);
                        break;
                    case ExternalStatementObject.objectType.Linked:
                        bFirstTime = true;
                        sfv = SubstitutionEngine.GetLinked(objID);
                        break;
                    case ExternalStatementObject.objectType.Repeating:
                        bReduceCols = true;
                        sfv = GetNextSortedRepeating();
                        break;
                    default:
                        throw new ArgumentException();
                }
            }

            if (sfv != null) {
                bool doCreditDebit = false;
                if (bReduceCols) {
                    doCreditDebit = DetermineCreditDebit(stmtObject, extObject, sfv);
                }

                string replaceStr = string.Empty;
                ReplaceStandaloneReferences(stmtObject, extObject, sfv, bReduceCols, ref replaceStr, false);

                if (bReduceCols) {
                    replaceStr = stmtObject.TableLine2;
                    ReplaceStandaloneReferences(stmtObject, extObject, sfv, false, ref replaceStr, true);
                    stmtObject.TableSubLine2 = replaceStr;

                    replaceStr = stmtObject.TableLine3;
                    ReplaceStandaloneReferences(stmtObject, extObject, sfv, false, ref replaceStr, true);
                    stmtObject.TableSubLine3 = replaceStr;

                    if (doCreditDebit) {
                        // This guy is 1 false but not both when Condition is true
                        ReinitializeCreditDebit(stmtObject);
                        stmtObject.DebitFlag = true;
                    }
                }
            } else if (checkSuppression) {
                // Handle field mapping gone bad
                // If we are on the first 'run' or static portion of the generation
                // and it's null then it's a problem we need to set the suppress flag 
                // appropriately.
                if (bFirstTime || bReduceCols == false && firstTime) {
                    if (Common.FlagUtility.IsFlagSet(stmtObject.Attributes,
                            (long)StatementObject.attribType.SuppressEntireObjectIfNoData)) {
                        stmtObject.Suppress = true;
                        if (recurse) {
                            RecurseSuppressionLinks(stmtObject);
                        }
                    } else {
                        stmtObject.Suppress = false;
                        FillDefaultValues(stmtObject);
                    }
                } else {
                    result = false;
                    stmtObject.SubstitutionText = stmtObject.ObjectText;
                }
            }
            return result;
        }

        /// <summary>
        ///     This function resolves sticky objects
        ///     NOTE This function is part of our general strategy to break all render code into smaller units. It should evolve
        ///     as we are able to do so.
        /// </summary>
        public Int32 ResolveStickyObject(StatementObject workingObj, CoreDynamicDocument allObjects,
            StatementParser subEngine, bool checkSuppression, bool recurse = false) {
            // Handles the objects InitializeStaticObject did not: single-line objects bound to
            // sticky or linked data. A sticky object marked as a transition returns 1 and makes
            // the next valid sticky object recalculate running balances before its substitution. A
            // failed substitution of a valid sticky record sets StickyExhausted, which ends the
            // render loop.
            Int32 transitionPageCount = 0;

            // Check to see if this is a static object. If it is nothing should be done to it.
            if (InitializeStaticObject(workingObj, allObjects, subEngine, checkSuppression, recurse) == false) {
                // Perform initialization for non-repeating objects, this means do the transition
                if (workingObj.ObjectType == (int)StatementObject.objectTypes.SingleLineReplacement) {
                    ExternalStatementObject extObject = allObjects.GetObjectByName(workingObj.AssignedObject);

                    // Perform sticky object initialization
                    if (extObject != null && extObject.ObjectType == ExternalStatementObject.objectType.Sticky) {
                        // Balances are recalculated only for valid sticky records, and only on the
                        // object after the one where a transition was seen.
                        if (subEngine.IsValidStickRecord(workingObj.AssignedObject)) {
                            if (RecalculateBalances) {
                                FunctionProcessor.CalculateRunningBalance(allObjects, subEngine);
                                RecalculateBalances = false;
                            }
                            if (workingObj.StickyTransition) {
                                RecalculateBalances = true;
                                transitionPageCount = 1;
                            }
                        }

                        if (!PerformTextSubstitution(workingObj, extObject, FirstTime, recurse, false,
                                checkSuppression)) {
                            if (subEngine.IsValidStickRecord(workingObj.AssignedObject)) {
                                StickyExhausted = true;
                            }
                        } else {
                            CalculateDerivedFields(workingObj, allObjects);
                        }
                    } else if (extObject != null && extObject.ObjectType == ExternalStatementObject.objectType.Linked) {
                        if (PerformTextSubstitution(workingObj, extObject, false, recurse, false, checkSuppression)) {
                            CalculateDerivedFields(workingObj, allObjects);
                        }
                    }
                }
            }
            return transitionPageCount;
        }

        /// <summary>
        ///     This function checks to see if the object following the passed object is in a no-note control point or or suppressed
        /// </summary>
        public bool IsFollowingObjectNoteRepressed(int obj_index) {
            // True when the next object exists and is not suppressed.
            bool result = false;
            obj_index++;
            if (obj_index < TotalObjects && ListOrdered[obj_index].Suppress == false) {
                result = true;
            }
            return result;
        }

        /// <summary>
        ///     This function determines whether the supplied object should be suppressed or not
        /// </summary>
        public bool EvaluateSuppressCondition(StatementObject stmtObject, CoreDynamicDocument allObjects,
            StatementParser subEngine) {
            // Returns false for an empty expression. Otherwise references are replaced with quoted
            // values from the current record of the assigned Hard, sticky or linked object, and
            // the condition is evaluated. Tables, summary tables of chart type 2, and objects with
            // no assigned object use an empty record. A repeating data object yields no record, so
            // the result is false.
            bool bResult = false;
            string strSuppress = stmtObject.SuppressExpression;

            if (strSuppress.Length > 0) {
                StatementFieldValues sfv = null;
                ExternalStatementObject extObj = null;

                if (stmtObject.AssignedObject.Length > 0) {
                    if (stmtObject.ObjectType == (int)StatementObject.objectTypes.SubTable ||
                        (stmtObject.ObjectType == (int)StatementObject.objectTypes.SummaryTable &&
                         (stmtObject.CustomData & 3) == 2)) {
                        sfv = new StatementFieldValues();
                    } else {
                        extObj = allObjects.GetObjectByName(stmtObject.AssignedObject);
                        if (extObj != null) {
                            string objID = extObj.ObjectID;
                            switch (extObj.ObjectType) {
                                case ExternalStatementObject.objectType.Hard:
                                    sfv = SubstitutionEngine.GetStatic(objID);
                                    break;
                                case ExternalStatementObject.objectType.Sticky:
                                    sfv = SubstitutionEngine.GetStickyCurrent(objID);
                                    break;
                                case ExternalStatementObject.objectType.Linked:
                                    sfv = SubstitutionEngine.GetLinked(objID);
                                    break;
                            }
                        }
                    }
                } else {
                    sfv = new StatementFieldValues();
                }


                if (sfv != null) {
                    ReplaceStandaloneReferences(stmtObject, extObj, sfv, false, ref strSuppress, true, true);
                    bResult = FunctionProcessor.CheckCondition(strSuppress);
                }
            }
            return bResult;
        }

        #endregion

        #region Bounding Rect Methods

        #region Nested Type: BoundingRect

        /// <summary>
        /// Tracks one bounding-rect object during layout: whether it is open on the page, where it
        /// started, how many objects have been drawn inside it, and which objects it encloses.
        /// </summary>
        public class BoundingRect {
            #region Fields

            public Boolean Active;

            public Int32 ObjectCount;
            public List<Guid> ContainedObjs;
            public StatementObject Object;
            public Int32 StartY;

            #endregion

            #region Public Constructors

            // Constructor
            public BoundingRect() {
                // StartY -1 and ObjectCount -1 mark an entry not yet set up; GetBoundingRectData
                // sets the count to 0.
                Object = null;
                StartY = -1;
                ContainedObjs = new List<Guid>();
                Active = false;
                ObjectCount = -1;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// For a bounding-rect object at nCurrentPos, records the GUIDs of every later object whose
        /// measured bottom is greater than the rect's top. Other objects give null.
        /// </summary>
        public BoundingRect GetBoundingRectData(IntPtr hDC, int nCurrentPos) {
            BoundingRect temp = null;

            var objs = ListOrdered[nCurrentPos];

            if (objs.ObjectType == (long)StatementObject.objectTypes.BoudingRect) {
                temp = new BoundingRect();

                temp.Object = objs;
                temp.Active = false;
                temp.ObjectCount = 0;

                System.Windows.Rect bounds = objs.GetPerfectExtents(hDC);

                Int32 nMaxIndex = ListOrdered.Count;
                for (Int32 i = nCurrentPos + 1; i < nMaxIndex; i++) {
                    var objsx = ListOrdered[i];
                    System.Windows.Rect perfectExts = objsx.GetPerfectExtents(hDC);

                    if (perfectExts.Bottom > bounds.Top)
                        temp.ContainedObjs.Add(objsx.GetGUID());
                }
            }

            return temp;
        }

        /// <summary>
        ///     This function locates the bounding rect data corresponding to the statement object that is currently active.
        /// </summary>
        public BoundingRect FindBoundingRectData(StatementObject stmtObject) {
            // Finds the entry whose rect object has the same GUID; null for non-rect objects or
            // when nothing matches.
            BoundingRect temp = null;
            Int32 nMaxCount;

            if (stmtObject.ObjectType == (Int64)StatementObject.objectTypes.BoudingRect) {
                nMaxCount = BoundingRects.Count;
                Guid objectGuid;
                for (Int32 i = 0; i < nMaxCount; i++) {
                    var br = BoundingRects[i];
                    objectGuid = br.Object.GetGUID();

                    // We found our bounding rect, return it!
                    if (objectGuid == stmtObject.GetGUID()) {
                        temp = br;
                        break;
                    }
                }
            }

            return temp;
        }

        /// <summary>
        ///     Returns true if this object is between the top and bottom of the bounding rect but has a different bounding rect.
        /// </summary>
        public bool IsInsideBoundingRect(StatementObject stmtObject, BoundingRect boundingRect) {
            // True when the object's GUID is in the rect's contained list.
            bool bResult = false;
            Guid checkGuid = stmtObject.GetGUID();

            Int32 nMaxCount = boundingRect.ContainedObjs.Count;
            for (Int32 i = 0; i < nMaxCount; i++) {
                Guid tempGuid = boundingRect.ContainedObjs[i];

                if (tempGuid == checkGuid) {
                    bResult = true;
                    break;
                }
            }

            return bResult;
        }

        /// <summary>
        ///     This function opens up bounding rectangles that are active.
        /// </summary>
        public void OpenBoundingRectsPage(ref Int32 currentY) {
            // At a page start each open rect restarts at the page's first Y with no objects
            // counted, so a rect spanning pages is drawn in pieces.
            Double greaterThenZero = 0.0;

            Int32 nMaxCount = BoundingRects.Count;
            for (Int32 i = 0; i < nMaxCount; i++) {
                var temp = BoundingRects[i];

                if (temp.Active) {
                    temp.StartY = currentY;
                    temp.ObjectCount = 0;
                    greaterThenZero = Math.Max(greaterThenZero, temp.Object.ObjectFontSize);
                }
            }
        }

        /// <summary>
        ///     This function closes currently opened bounding rectangles.
        /// </summary>
        public void CloseBoundingRectsPage(IntPtr hDC, Int32 bottomMargin, bool resetActive) {
            // Draws and closes each open rect down to bottomMargin. Unless resetActive is set, the
            // rect is reopened so it continues on the next page.
            Int32 nMaxCount = BoundingRects.Count;
            for (Int32 i = 0; i < nMaxCount; i++) {
                var temp = BoundingRects[i];
                if (temp.Active)
                {
                    CloseOneBoundingRect(hDC, temp, bottomMargin);
                    if (!resetActive)
                    {
                        // bounding rect needs to remain in play if not final page
                        temp.Active = true;
                    }
                }
            }
        }

        /// <summary>
        ///     This function closes a single bounding rectangle
        /// </summary>
        public void CloseOneBoundingRect(IntPtr hDC, BoundingRect bounding, Int32 lastDrawnEnd) {
            // Draws the rect from its start to lastDrawnEnd only if at least one object was drawn
            // inside it; it is marked closed either way.
            if (bounding != null) {
                if (bounding.Active) {
                    if (bounding.ObjectCount > 0) {
                        bounding.Object.DrawBoundingRect(hDC, bounding.StartY, lastDrawnEnd);
                    }
                }
                bounding.Active = false;
            }
        }

        /// <summary>
        ///     This function increments the active bounding count.
        /// </summary>
        public void IncrementActiveBoundingCount() {
            // Called after each drawn object, so open rects know they enclose something.
            Int32 nMaxCount = BoundingRects.Count;
            for (Int32 i = 0; i < nMaxCount; i++) {
                var temp = BoundingRects[i];

                if (temp.Active) {
                    ++temp.ObjectCount;
                }
            }
        }

        #endregion

        public Int32 DrawPinnedObjects(CoreDynamicDocument allObjects, StatementParser subEngine, IntPtr hDC,
            Int32 currentPage, Int32 totalPages, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch) {
            // Draws each object in ListObjects that is pinned for this page, resolving its sticky
            // data first and skipping it when its suppress condition is true. Returns the number
            // of sticky transitions met, which the caller adds to its context page count.
            Int32 returnCount = 0;

            for (Int32 i = 0; i < ListObjects.Count; i++) {
                StatementObject temp = ListObjects[i];

                if (temp.ExGetPinned(currentPage, totalPages)) {
                    returnCount += ResolveStickyObject(temp, allObjects, subEngine, true);
                    if (EvaluateSuppressCondition(temp, allObjects, subEngine) == false) {
                        temp.DrawObject(hDC, GetMasterObject().SupportColor, currentPage, totalPages, this, ref crossRef,
                            ref textSearch);
                    }
                }
            }

            return returnCount;
        }

        /// <summary>
        /// inactive means no stream. indeterminant means a buddy was met and its table may fit.
        /// active means the buddy overflowed and its table is being drawn beside it. activepagetwo
        /// means the table's page is done and the buddy continues on the next page, where the table
        /// resumes from SaveRemaining.
        /// </summary>
        public enum StreamBuddyState {
            inactive = 0,
            indeterminant,
            active,
            activepagetwo
        };

        #region Public Methods and Operators

        /// <summary>
        /// Releases the statement objects and suppresses the finalizer.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        // cleanup managed resources
        protected virtual void Dispose(Boolean disposing) {
            // Runs once. _disposed is set in the finally block, so an object that throws still
            // leaves the engine marked disposed. The objects in all three lists and the current
            // object are disposed.
            if (disposing && !_disposed) {
                // Dispose all managed resources.
                try {
                    if (ListObjects != null) {
                        foreach (StatementObject obj in ListObjects) {
                            obj?.Dispose();
                        }
                    }
                    if (ListOrdered != null) {
                        foreach (StatementObject obj in ListOrdered) {
                            obj?.Dispose();
                        }
                    }
                    if (ListRepeatingArea != null) {
                        foreach (StatementObject obj in ListRepeatingArea) {
                            obj?.Dispose();
                        }
                    }
                    CurrentStatementObject?.Dispose();
                }
                finally {
                    _disposed = true;
                }
            }
        }

        #endregion

    }

    #endregion
}

/*
 * Renders one layout item of a dynamic statement through GDI.
 * FromDynamicDocumentSTMTObjectsSTMTObjectsItem copies the layout fields, and Initialize parses
 * the "x,y" Location strings into integer corners and creates the per-render lists and strings.
 * CreateObjectFont must run before drawing, because GetFontSize, GetPerfectExtents, the table,
 * text and barcode routines select the font and pen handles it builds. DrawObject and
 * DrawSpecialAt dispatch on ObjectType to text, barcode, shape, image, shading, page/date, chart
 * and literal drawing, and DrawDataStream lays out repeating table rows, moving a caller-owned
 * currentY down the page and asking the StatementRenderingEngine for each next item. Most text
 * goes through CRDrawText and TextSearchArea, which record the text under a cross-reference point
 * and turn search matches into scaled hit rectangles; larger Y is higher on the page throughout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Drawing;
using Meldanix.Drawing;
using Meldanix.Common;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using FontWeight = Meldanix.Drawing.FontWeight;

namespace Meldanix.Core
{
    /// <summary>
    /// Extends the layout item with parsed corner coordinates, cached GDI fonts and pen, chart
    /// data, and the substituted text lines drawn by the table routines. The object owns the GDI
    /// handles CreateObjectFont makes and releases them in Dispose. Most drawing methods
    /// temporarily change the corner coordinates and restore them before returning, so the stored
    /// layout position stays the same across calls.
    /// </summary>
    public class StatementObject : DynamicDocumentSTMTObjectsSTMTObjectsItem, IDisposable
    {
        /// <summary>
        /// Holds the last extent computed by GetPerfectExtents. That method resets it to zero and
        /// overwrites it on every call, so its value is only current right after such a call;
        /// MinimumTableSpace and Update_CarretVerticalPos both refresh it as a side effect.
        /// </summary>
        public Rect RectPerfect;
        /// <summary>
        /// Table heading text as drawn by DrawTableHeading. Initialize resets it to empty, so a
        /// table without a filled heading draws an empty line but still reserves the heading
        /// height.
        /// </summary>
        public string SubTableHeader;
        /// <summary>
        /// First substituted column-heading line. DrawColumnHeadings counts the non-empty
        /// ColumnHeaderSub2 and ColumnHeaderSub3 below to choose one, two or three heading rows,
        /// and draws each line through the field splitter so [tab markers work in headings too.
        /// </summary>
        public string SubColumnHeader;
        public string ColumnHeaderSub2;
        public string ColumnHeaderSub3;
        /// <summary>
        /// Backing fields for LocationX/Y and Location2X/Y; Initialize fills them from the
        /// comma-separated Location and Location2 strings, and barcode sizing and literal measuring
        /// can later rewrite the second corner.
        /// </summary>
        private int locationFieldX;
        private int locationFieldY;
        private int location2FieldX;
        private int location2FieldY;
        /// <summary>
        /// Set once Dispose(true) has run, so the four handles are deleted on the first call only
        /// and later calls return without touching GDI.
        /// </summary>
        private bool _disposed;

        public bool Suppress { get; set; }
        /// <summary>
        /// Body font handle built by CreateObjectFont from ObjectFontName, ObjectFontSize and the
        /// ObjectFontAttrib style bits; selected for table rows, page and date info, external text,
        /// bar text and font-height measuring.
        /// </summary>
        public IntPtr ObjectFont { get; set; }
        /// <summary>
        /// Column-heading font handle; CreateObjectFont builds it only for tables whose Attributes
        /// carry STATEMENTTABLE_HAS_COLHEADING.
        /// </summary>
        public IntPtr ColHeadingFont { get; set; }
        /// <summary>
        /// Table-heading font handle, built from TableFont with TableSize as its height and
        /// TableFontAttrib for style, only for tables with STATEMENTTABLE_HAS_HEADING.
        /// </summary>
        public IntPtr ObjHeadingFont { get; set; }
        /// <summary>
        /// Pen handle for frames, lines, round rectangles and bounding rectangles; a framed object
        /// always gets a black pen of FrameThickness, other shapes a pen styled from
        /// ObjectFontAttrib.
        /// </summary>
        public IntPtr ObjectPen { get; set; }
        /// <summary>
        /// Height cache indexed by the FONTINDENT_ constants. A zero entry means the height has not
        /// been measured yet, so GetFontSize measures it on first use; Initialize allocates four
        /// zeroed slots, and only a new Initialize clears the cache.
        /// </summary>
        public int[] FontSize { get; set; }
        public bool StreamBuddy { get; set; }
        public bool ChartInitialized { get; set; }
        public bool PreviousInitialization { get; set; }
        /// <summary>
        /// Corner ellipse width and height passed to RoundRect for round rectangles and for the
        /// bounding rectangle drawn by DrawBoundingRect.
        /// </summary>
        public POINT PointRoundRect { get; set; }
        /// <summary>
        /// When set, DrawTableItem takes the wrap bits for normal rows from DebitTextWrap instead
        /// of ItemTextWrap; totals rows always use TotalsTextWrap regardless of this flag.
        /// </summary>
        public bool DebitFlag { get; set; }
        /// <summary>
        /// Bar count and scale, set together through SetChartInformation and read back by
        /// DrawBarGraph through GetChartInformation; ClearActualData resets all three to 0.
        /// </summary>
        public int NumberBars { get; set; }
        /// <summary>
        /// Upper scale mark; DrawBarGraph maps each bar length onto the chart height as a fraction
        /// of the span from LowWater to HighWater.
        /// </summary>
        public int HighWater { get; set; }
        public int LowWater { get; set; }
        /// <summary>
        /// Bar labels kept at the same index as their lengths in ListActualData by AddBarData; pie
        /// data is added without labels, so for pies this list stays empty.
        /// </summary>
        public List<string> ListFormattedLabels { get; set; }
        /// <summary>
        /// Wedge angles in degrees for pie charts or bar lengths for bar charts, read back by index
        /// through GetWedgeAngle and GetBarLength; a pie's wedges add up to 360 when its
        /// percentages add up to 100.
        /// </summary>
        public List<double> ListActualData { get; set; }
        /// <summary>
        /// Holds the label last returned by GetBarLabel; it is overwritten on every call, including
        /// with an empty string when the index is past the end.
        /// </summary>
        public string BarLabel { get; set; }
        /// <summary>
        /// Substituted text of the totals row's first line. DrawDataStream draws it, with
        /// TableSubTotal2 and TableSubTotal3, after the last item once the render engine has
        /// resolved the totals.
        /// </summary>
        public string TableSubstitution { get; set; }
        /// <summary>
        /// Second substituted line of the current table item; a non-empty value adds one row both
        /// in DrawTableItem and in the space estimate of GetTableItemRows.
        /// </summary>
        public string TableSubLine2 { get; set; }
        public string TableSubLine3 { get; set; }
        public string TableSubTotal2 { get; set; }
        public string TableSubTotal3 { get; set; }

        /// <summary>
        /// Chooses which column of a multi-column table DrawTableItem writes into and where
        /// DrawLineItemSeparator starts and ends. allcolumns is used only for separators in the
        /// row-by-row layout and spans from the first column to the right lead/trail gutter.
        /// </summary>
        public enum ColumnOrd
        {
            firstcol,
            secondcol,
            thirdcol,
            allcolumns
        }

        /// <summary>
        /// Object types as the rendering engine names them; the values are the layout's ObjectType
        /// codes (DynamicDocumentConstants.OBJ_ types). CalculatedField has no layout code of its
        /// own.
        /// </summary>
        public enum objectTypes
        {
            SingleLineReplacement = 5,
            SubTable = 10,
            HeaderText = 15,
            DateTimeReplacement = 20,
            InterimSinglePoint = 25,
            SimpleText = 30,
            CellText = 35,
            /// <summary>
            /// Code 37 as named here; CreateObjectFont, GetPerfectExtents, RepositionObject and
            /// DrawBoundingRect test it as a literal 37 rather than through a constant.
            /// </summary>
            BoudingRect = 37,
            SummaryTable = 40,
            TableHeader = 45,
            ControlPoint = 50,
            TableTotals = 55,
            ConditionalReplacement = 56,
            CalculatedField = 60
        }

        /// <summary>
        /// Attribute bits the engine tests (DynamicDocumentConstants.OBJ_ATTR_ bits).
        /// </summary>
        public enum attribType
        {
            SuppressEntireObjectIfNoData = 512,
            BalanceDescriptor = 262144,
            CreditDebit = 16777216
        }

        /// <summary>
        /// A control point's action, held whole in its Attributes (the CONTROL_ codes).
        /// </summary>
        public enum controlPointAttribTypes
        {
            NonRepeatingPoint = 0,
            NewPage = 1,
            VerticalSpace = 2,
            StopProcessing = 3,
            BeginRepeatingPoint = 4,
            NonSuppressedAreaControl = 5
        }

        /// <summary>
        /// A new-page control point's condition, in its ObjectFontAttrib (the CONTROL_SUB_ codes).
        /// </summary>
        public enum pageBreakConditions
        {
            Unconditional = 0,
            FullPage = 1,
            HalfPage = 2,
            Percentage = 3
        }

        public enum stopProcessingConditions
        {
            Unconditional = 0,
            AfterSticky = 1
        }

        public enum repeatingConditions
        {
            Normal = 0,
            WaitForStickyExhaustion = 1
        }

        /// <summary>
        /// Left edge of the object and, with LocationY, its first corner. Initialize fills it from
        /// the first comma field of Location; repositioning and framed-table drawing shift it
        /// temporarily and restore it afterwards.
        /// </summary>
        public int LocationX
        {
            get
            {
                return locationFieldX;
            }
            set
            {
                locationFieldX = value;
            }
        }

        /// <summary>
        /// Top edge. Larger Y is higher on the page, so every routine that moves down the page
        /// subtracts from Y values and builds rectangles with Bottom = Top - height.
        /// </summary>
        public int LocationY
        {
            get
            {
                return locationFieldY;
            }
            set
            {
                locationFieldY = value;
            }
        }

        /// <summary>
        /// X of the opposite corner, from the first field of Location2. GetBarcodeSize and the
        /// literal branch of GetPerfectExtents overwrite it with a measured extent, which changes
        /// the object's stored width.
        /// </summary>
        public int Location2X
        {
            get
            {
                return location2FieldX;
            }
            set
            {
                location2FieldX = value;
            }
        }

        /// <summary>
        /// Y of the opposite corner, from the second field of Location2; GetBarcodeSize rewrites it
        /// from the computed barcode height.
        /// </summary>
        public int Location2Y
        {
            get
            {
                return location2FieldY;
            }
            set
            {
                location2FieldY = value;
            }
        }

        /// <summary>
        /// Builds a StatementObject by copying every layout property of the source item, then calls
        /// Initialize so the corners are parsed and the lists, FontSize and substitution strings
        /// exist before any drawing method is used.
        /// </summary>
        public static StatementObject FromDynamicDocumentSTMTObjectsSTMTObjectsItem(DynamicDocumentSTMTObjectsSTMTObjectsItem item)
        {
            // Reference-typed properties such as ChartData, PieLabels, TabColors and
            // ListOfConditions are assigned, not cloned, so the new object shares those arrays
            // with the source item and changes to their elements are visible through both.
            StatementObject statementObject = new StatementObject {
            SubstitutionText = item.SubstitutionText,
            HoldItemLine1 = item.HoldItemLine1,
            HoldItemLine2 = item.HoldItemLine2,
            HoldItemLine3 = item.HoldItemLine3,
            IterationContext = item.IterationContext,
            IterationContextSpecified = item.IterationContextSpecified,
            ObjectType = item.ObjectType,
            ObjectTypeSpecified = item.ObjectTypeSpecified,
            ObjectText = item.ObjectText,
            ObjectFontName = item.ObjectFontName,
            ObjectFontSize = item.ObjectFontSize,
            ObjectFontSizeSpecified = item.ObjectFontSizeSpecified,
            ObjectFontAttrib = item.ObjectFontAttrib,
            ObjectFontAttribSpecified = item.ObjectFontAttribSpecified,
            Location = item.Location,
            Location2 = item.Location2,
            CustomData = item.CustomData,
            CustomDataSpecified = item.CustomDataSpecified,
            Pinned = item.Pinned,
            PinnedSpecified = item.PinnedSpecified,
            AssignedObject = item.AssignedObject,
            Attributes = item.Attributes,
            AttributesSpecified = item.AttributesSpecified,
            Attributes2 = item.Attributes2,
            Attributes2Specified = item.Attributes2Specified,
            TableHeader = item.TableHeader,
            TableFont = item.TableFont,
            TableSize = item.TableSize,
            ColumnHeader = item.ColumnHeader,
            ColumnHeaderFont = item.ColumnHeaderFont,
            ColumnHeaderSize = item.ColumnHeaderSize,
            ColumnHeaderSizeSpecified = item.ColumnHeaderSizeSpecified,
            TableFontAttrib = item.TableFontAttrib,
            TableFontAttribSpecified = item.TableFontAttribSpecified,
            ColumnFontAttrib = item.ColumnFontAttrib,
            ColumnFontAttribSpecified = item.ColumnFontAttribSpecified,
            GUIDObject = item.GUIDObject,
            ExtendedPinning = item.ExtendedPinning,
            ExtendedPinningSpecified = item.ExtendedPinningSpecified,
            ColorAttribute1 = item.ColorAttribute1,
            ColorAttribute2 = item.ColorAttribute2,
            ColorAttribute3 = item.ColorAttribute3,
            ColumnGutter = item.ColumnGutter,
            ColumnGutterSpecified = item.ColumnGutterSpecified,
            BarDataColor = item.BarDataColor,
            BarDataColorScheme = item.BarDataColorScheme,
            BarDataColorSchemeSpecified = item.BarDataColorSchemeSpecified,
            LeadTrailGutter = item.LeadTrailGutter,
            LeadTrailGutterSpecified = item.LeadTrailGutterSpecified,
            StickyTransition = item.StickyTransition,
            StickyTransitionSpecified = item.StickyTransitionSpecified,
            TableTotals = item.TableTotals,
            TableLine2 = item.TableLine2,
            TableLine3 = item.TableLine3,
            TableTotal2 = item.TableTotal2,
            TableTotal3 = item.TableTotal3,
            ColumnHeader2 = item.ColumnHeader2,
            ColumnHeader3 = item.ColumnHeader3,
            StreamItemSpacing = item.StreamItemSpacing,
            StreamItemSpacingSpecified = item.StreamItemSpacingSpecified,
            CDField = item.CDField,
            CDValues = item.CDValues,
            DebitLine1 = item.DebitLine1,
            DebitLine2 = item.DebitLine2,
            DebitLine3 = item.DebitLine3,
            CreditColumn = item.CreditColumn,
            CreditColumnSpecified = item.CreditColumnSpecified,
            DebitColumn = item.DebitColumn,
            DebitColumnSpecified = item.DebitColumnSpecified,
            SuppressExpression = item.SuppressExpression,
            FrameThickness = item.FrameThickness,
            FrameThicknessSpecified = item.FrameThicknessSpecified,
            ColumnHeaderWrap = item.ColumnHeaderWrap,
            ColumnHeaderWrapSpecified = item.ColumnHeaderWrapSpecified,
            ItemTextWrap = item.ItemTextWrap,
            ItemTextWrapSpecified = item.ItemTextWrapSpecified,
            DebitTextWrap = item.DebitTextWrap,
            DebitTextWrapSpecified = item.DebitTextWrapSpecified,
            TotalsTextWrap = item.TotalsTextWrap,
            TotalsTextWrapSpecified = item.TotalsTextWrapSpecified,
            XDimension = item.XDimension,
            XDimensionSpecified = item.XDimensionSpecified,
            YDimension = item.YDimension,
            YDimensionSpecified = item.YDimensionSpecified,
            WideMultiple = item.WideMultiple,
            WideMultipleSpecified = item.WideMultipleSpecified,
            InterGap = item.InterGap,
            InterGapSpecified = item.InterGapSpecified,
            ImageDataSize = item.ImageDataSize,
            ImageDataSizeSpecified = item.ImageDataSizeSpecified,
            ImageData = item.ImageData,
            EmptyText = item.EmptyText,
            ColumnIndent = item.ColumnIndent,
            ColumnIndentSpecified = item.ColumnIndentSpecified,
            ContinuationRule = item.ContinuationRule,
            TemporaryEvaluatedConditionsList = item.TemporaryEvaluatedConditionsList,
            SuppressionLinks = item.SuppressionLinks,
            ChartData = item.ChartData,
            OverrideSorting = item.OverrideSorting,
            PieLabels = item.PieLabels,
            TabColors = item.TabColors,
            ListOfConditions = item.ListOfConditions
            };
            // Initialize throws when Location or Location2 is null, because it calls Split on
            // them, or when a comma field is not an integer, because Convert.ToInt32 rejects it.
            statementObject.Initialize();
            return statementObject;
        }

        /// <summary>
        /// Leaves the corners at zero and the lists, FontSize and substitution strings null; a
        /// caller using this constructor directly must set Location and Location2 and call
        /// Initialize before drawing, measuring or clearing chart data.
        /// </summary>
        public StatementObject() { }

        /// <summary>
        /// Shallow copy through MemberwiseClone: the copy shares ListActualData,
        /// ListFormattedLabels, FontSize and the same GDI handle values with this object, so
        /// clearing the lists or deleting the handles through one affects the other.
        /// </summary>
        public StatementObject Copy()
        {
            return (StatementObject)this.MemberwiseClone();
        }

        /// <summary>
        /// Resets the chart scale and empties both data lists while keeping the list instances. It
        /// needs Initialize to have created the lists first; Initialize itself calls it as its last
        /// step.
        /// </summary>
        public void ClearActualData()
        {
            ChartInitialized = false;
            PreviousInitialization = false;
            NumberBars = 0;
            HighWater = 0;
            LowWater = 0;
            ListFormattedLabels.Clear();
            ListActualData.Clear();
        }

        /// <summary>
        /// True for codes 15, 5, 25, 20 and 56, which objectTypes names HeaderText,
        /// SingleLineReplacement, InterimSinglePoint, DateTimeReplacement and
        /// ConditionalReplacement.
        /// </summary>
        public bool UsesSinglePoint()
        {
            return (ObjectType == 15 || ObjectType == 5 || ObjectType == 25 || ObjectType == 20 || ObjectType == 56);
        }

        /// <summary>
        /// Sets or clears bit 0x10000000, the same bit IsHidden tests. For codes 50 and 55
        /// (ControlPoint and TableTotals in objectTypes) the bit is kept in TableSize, for every
        /// other type in Attributes, so both readers and this writer must agree on that split.
        /// </summary>
        public void SetRenderEngineHide(bool bSuppress)
        {
            long lTemp;
            if (ObjectType == 50 || ObjectType == 55)
            {
                // TableSize is widened to long so the mask can be applied, and the compound
                // assignment's result is stored straight back into TableSize.
                lTemp = Convert.ToInt64(TableSize);
                if (bSuppress)
                {
                    TableSize = (lTemp |= 0x10000000);
                }
                else
                {
                    TableSize = (lTemp &= ~0x10000000);
                }
            }
            else
            {
                if (bSuppress)
                {
                    Attributes |= 0x10000000;
                }
                else
                {
                    Attributes &= ~0x10000000;
                }
            }
        }

        /// <summary>
        /// Reports bit 0x4000000, taken from TableSize for codes 50 and 55 and from Attributes for
        /// all other types; nothing is changed.
        /// </summary>
        public bool SuppressPageFirst()
        {
            bool bRet;
            if (ObjectType == 50 || ObjectType == 55)
            {
                if (!FlagUtility.IsFlagSet(TableSize, 0x4000000))
                {
                    bRet = false;
                }
                else
                {
                    bRet = true;
                }
            }
            else
            {
                if (!FlagUtility.IsFlagSet(Attributes, 0x4000000))
                {
                    bRet = false;
                }
                else
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Same split as SuppressPageFirst, but reports bit 0x8000000.
        /// </summary>
        public bool SuppressPageLast()
        {
            bool bRet;
            if (ObjectType == 50 || ObjectType == 55)
            {
                if (!FlagUtility.IsFlagSet(TableSize, 0x8000000))
                {
                    bRet = false;
                }
                else
                {
                    bRet = true;
                }
            }
            else
            {
                if (!FlagUtility.IsFlagSet(Attributes, 0x8000000))
                {
                    bRet = false;
                }
                else
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Hidden when either bit 0x10000000 or bit 0x400000 is set, in TableSize for codes 50 and
        /// 55 and in Attributes otherwise. SetRenderEngineHide only writes the first bit, so
        /// clearing it there leaves the object hidden while 0x400000 remains set.
        /// </summary>
        public bool IsHidden()
        {
            bool bHidden;
            if (ObjectType == 50 || ObjectType == 55)
            {
                if ((TableSize & 0x10000000) > 0 || (TableSize & 0x400000) > 0)
                {
                    bHidden = true;
                }
                else
                {
                    bHidden = false;
                }
            }
            else
            {
                if ((Attributes & 0x10000000) > 0 || (Attributes & 0x400000) > 0)
                {
                    bHidden = true;
                }
                else
                {
                    bHidden = false;
                }
            }

            return bHidden;
        }

        /// <summary>
        /// Parses the corners and resets all per-render state; it has to run once before drawing
        /// because FontSize, the substitution strings and both chart lists are created here, and
        /// calling it again discards cached font heights and chart data.
        /// </summary>
        public void Initialize()
        {
            // Location is "x,y"; a string without a comma sets only X and leaves Y as it was.
            // Example: "120,340" gives LocationX 120 and LocationY 340.
            string[] tempLocation = Location.Split(new char[] { ',' });
            if (tempLocation.Length > 0)
            {
                LocationX = Convert.ToInt32(tempLocation[0]);
            }

            if (tempLocation.Length > 1)
            {
                LocationY = Convert.ToInt32(tempLocation[1]);
            }

            string[] tempLocation2 = Location2.Split(new char[] { ',' });
            if (tempLocation2.Length > 0)
            {
                Location2X = Convert.ToInt32(tempLocation2[0]);
            }

            if (tempLocation2.Length > 1)
            {
                Location2Y = Convert.ToInt32(tempLocation2[1]);
            }

            // Four zeroed height slots for GetFontSize; zero means the height is measured on next
            // use, so calling Initialize after fonts change forces remeasuring.
            FontSize = new int[4];
            SubTableHeader = String.Empty;
            TableSubstitution = String.Empty;
            TableSubLine2 = String.Empty;
            TableSubLine3 = String.Empty;
            TableSubTotal2 = String.Empty;
            TableSubTotal3 = String.Empty;
            SubColumnHeader = String.Empty;
            ColumnHeaderSub2 = String.Empty;
            ColumnHeaderSub3 = String.Empty;
            // The lists are created before ClearActualData runs, because that method calls Clear
            // on them and would otherwise fail on null.
            ListFormattedLabels = new List<string>();
            ListActualData = new List<double>();
            ClearActualData();
        }

        /// <summary>
        /// Appends one wedge angle; the ref parameter is only read, never written back.
        /// </summary>
        public void AddPieData(ref double angle)
        {
            ListActualData.Add(angle);
        }

        /// <summary>
        /// Appends a bar length and its label together, keeping index i of both lists describing
        /// the same bar for GetBarLength and GetBarLabel.
        /// </summary>
        public void AddBarData(ref double length, string label)
        {
            ListActualData.Add(length);
            ListFormattedLabels.Add(label);
        }

        /// <summary>
        /// Stores the bar count and scale marks that DrawBarGraph later reads through
        /// GetChartInformation.
        /// </summary>
        public void SetChartInformation(int numberBars, int highWater, int lowWater)
        {
            NumberBars = numberBars;
            HighWater = highWater;
            LowWater = lowWater;
        }

        /// <summary>
        /// Returns 0 for an index at or past the end; DrawPieChart skips wedges whose angle is not
        /// positive, so a short data list just leaves later wedges undrawn. A negative index passes
        /// the check and the list indexer throws.
        /// </summary>
        public double GetWedgeAngle(int index)
        {
            double angle = 0.0;
            if (index < ListActualData.Count)
            {
                angle = ListActualData[index];
            }

            return angle;
        }

        /// <summary>
        /// Returns 0 for an index at or past the end; DrawBarGraph then maps that 0 through the
        /// same low/high scale as any real value.
        /// </summary>
        public double GetBarLength(int index)
        {
            double length = 0.0;
            if (index < ListActualData.Count)
            {
                length = ListActualData[index];
            }

            return length;
        }

        /// <summary>
        /// Also stores the result in BarLabel; for an index past the end both the field and the
        /// return value are empty.
        /// </summary>
        public string GetBarLabel(int index)
        {
            BarLabel = string.Empty;
            if (index < ListFormattedLabels.Count)
            {
                BarLabel = ListFormattedLabels[index];
            }

            return BarLabel;
        }

        /// <summary>
        /// Returns the bar count and writes the low and high marks through the ref parameters, in
        /// that order of arguments.
        /// </summary>
        public int GetChartInformation(ref int lowWater, ref int highWater)
        {
            lowWater = LowWater;
            highWater = HighWater;
            return NumberBars;
        }

        /// <summary>
        /// Only tables get a value: the negated absolute height of GetPerfectExtents, so a table 90
        /// units tall yields -90; every other type yields 0. Calling it also overwrites RectPerfect
        /// and needs the table fonts to exist.
        /// </summary>
        public int MinimumTableSpace(IntPtr pDC)
        {
            Rect perfectSize;
            int minTableSpace = 0;
            if (ObjectType == DynamicDocumentConstants.STMTOBJ_TABLE)
            {
                perfectSize = GetPerfectExtents(pDC);
                minTableSpace = Convert.ToInt32(Math.Abs(perfectSize.Height) * (-1));
            }

            return minTableSpace;
        }

        /// <summary>
        /// Deletes the three fonts and the pen but leaves the properties holding the old handle
        /// values; CreateObjectFont calls it first and then assigns new handles only for the cases
        /// it builds.
        /// </summary>
        public void DestroyObjectFont()
        {
            GDI32.DeleteObject(ObjectFont);
            GDI32.DeleteObject(ColHeadingFont);
            GDI32.DeleteObject(ObjHeadingFont);
            GDI32.DeleteObject(ObjectPen);
        }

        /// <summary>
        /// Creates a new object font.
        /// </summary>
        public void CreateObjectFont()
        {
            DestroyObjectFont(); // Deallocate anything we had before

            // The body font is built for text, page info, date info, barcode and table objects.
            // LOGFONT height is the negated point size, which asks GDI to match character height
            // rather than cell height; ObjectFontAttrib bits 4, 1, 2 and 8 select bold, italic,
            // underline and strikeout.
            if (ObjectType == DynamicDocumentConstants.STMTOBJ_TEXT || ObjectType == DynamicDocumentConstants.STMTOBJ_PAGEINFO
                || ObjectType == DynamicDocumentConstants.STMTOBJ_DATEINFO || ObjectType == DynamicDocumentConstants.STMTOBJ_BARCODE
                || ObjectType == DynamicDocumentConstants.STMTOBJ_TABLE)
            {
                // Lp holds an unmanaged copy of the LOGFONT only for the CreateFontIndirect call;
                // the finally block frees it even when marshaling or font creation throws.
                IntPtr Lp = IntPtr.Zero;
                try
                {
                    LOGFONT logfont = new LOGFONT();
                    logfont.Height = 0 - (int)ObjectFontSize;
                    logfont.Width = 0;
                    logfont.Escapement = 0;
                    logfont.Orientation = 0;
                    logfont.Weight = FlagUtility.IsFlagSet(ObjectFontAttrib, 4) ? DynamicDocumentConstants.BOLDFONT : DynamicDocumentConstants.NORMALFONT;
                    logfont.Italic = FlagUtility.IsFlagSet(ObjectFontAttrib, 1) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.Underline = FlagUtility.IsFlagSet(ObjectFontAttrib, 2) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.StrikeOut = FlagUtility.IsFlagSet(ObjectFontAttrib, 8) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.CharSet = Convert.ToByte(DynamicDocumentConstants.FontCharSet.DEFAULT_CHARSET);
                    logfont.OutPrecision = Convert.ToByte(DynamicDocumentConstants.FontOutPrecision.OUT_TT_PRECIS);
                    logfont.ClipPrecision = Convert.ToByte(DynamicDocumentConstants.FontClipPrecision.CLIP_DEFAULT_PRECIS);
                    logfont.Quality = Convert.ToByte(DynamicDocumentConstants.FontQuality.PROOF_QUALITY);
                    logfont.PitchAndFamily = Convert.ToByte(DynamicDocumentConstants.FontPitch.DEFAULT_PITCH);
                    logfont.FaceName = ObjectFontName;
                    Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(logfont));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(logfont, Lp, true);
                    ObjectFont = GDI32.CreateFontIndirect(Lp);
                }
                finally
                {
                    if (Lp != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);
                    }
                }
            }

            // The column-heading font exists only for tables with STATEMENTTABLE_HAS_COLHEADING,
            // using ColumnHeaderFont, ColumnHeaderSize and ColumnFontAttrib with the same
            // bit-to-style mapping as the body font.
            if (ObjectType == DynamicDocumentConstants.STMTOBJ_TABLE && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_COLHEADING))
            {
                IntPtr Lp = IntPtr.Zero;
                try
                {
                    LOGFONT logfont = new LOGFONT();
                    logfont.Height = 0 - (int)ColumnHeaderSize;
                    logfont.Width = 0;
                    logfont.Escapement = 0;
                    logfont.Orientation = 0;
                    logfont.Weight = FlagUtility.IsFlagSet(ColumnFontAttrib, 4) ? DynamicDocumentConstants.BOLDFONT : DynamicDocumentConstants.NORMALFONT;
                    logfont.Italic = FlagUtility.IsFlagSet(ColumnFontAttrib, 1) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.Underline = FlagUtility.IsFlagSet(ColumnFontAttrib, 2) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.StrikeOut = FlagUtility.IsFlagSet(ColumnFontAttrib, 8) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.CharSet = Convert.ToByte(DynamicDocumentConstants.FontCharSet.DEFAULT_CHARSET);
                    logfont.OutPrecision = Convert.ToByte(DynamicDocumentConstants.FontOutPrecision.OUT_TT_PRECIS);
                    logfont.ClipPrecision = Convert.ToByte(DynamicDocumentConstants.FontClipPrecision.CLIP_DEFAULT_PRECIS);
                    logfont.Quality = Convert.ToByte(DynamicDocumentConstants.FontQuality.PROOF_QUALITY);
                    logfont.PitchAndFamily = Convert.ToByte(DynamicDocumentConstants.FontPitch.DEFAULT_PITCH);
                    logfont.FaceName = ColumnHeaderFont;
                    Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(logfont));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(logfont, Lp, true);
                    ColHeadingFont = GDI32.CreateFontIndirect(Lp);
                }
                finally
                {
                    if (Lp != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);
                    }
                }
            }

            // The table-heading font uses TableFont, TableSize as its height and TableFontAttrib
            // for style; GetFontSize measures it for the heading row and DrawTableHeading selects
            // it.
            if (ObjectType == DynamicDocumentConstants.STMTOBJ_TABLE && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_HEADING))
            {
                IntPtr Lp = IntPtr.Zero;
                try
                {
                    LOGFONT logfont = new LOGFONT();
                    logfont.Height = 0 - (int)TableSize;
                    logfont.Width = 0;
                    logfont.Escapement = 0;
                    logfont.Orientation = 0;
                    logfont.Weight = FlagUtility.IsFlagSet(TableFontAttrib, 4) ? DynamicDocumentConstants.BOLDFONT : DynamicDocumentConstants.NORMALFONT;
                    logfont.Italic = FlagUtility.IsFlagSet(TableFontAttrib, 1) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.Underline = FlagUtility.IsFlagSet(TableFontAttrib, 2) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.StrikeOut = FlagUtility.IsFlagSet(TableFontAttrib, 8) ? Convert.ToByte(1) : Convert.ToByte(0);
                    logfont.CharSet = Convert.ToByte(DynamicDocumentConstants.FontCharSet.DEFAULT_CHARSET);
                    logfont.OutPrecision = Convert.ToByte(DynamicDocumentConstants.FontOutPrecision.OUT_TT_PRECIS);
                    logfont.ClipPrecision = Convert.ToByte(DynamicDocumentConstants.FontClipPrecision.CLIP_DEFAULT_PRECIS);
                    logfont.Quality = Convert.ToByte(DynamicDocumentConstants.FontQuality.PROOF_QUALITY);
                    logfont.PitchAndFamily = Convert.ToByte(DynamicDocumentConstants.FontPitch.DEFAULT_PITCH);
                    logfont.FaceName = TableFont;
                    Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(logfont));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(logfont, Lp, true);
                    ObjHeadingFont = GDI32.CreateFontIndirect(Lp);
                }
                finally
                {
                    if (Lp != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);
                    }
                }
            }

            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_FRAMED)) // Frame the object on a statement
            {
                ObjectPen = GDI32.CreatePen(0, (int)FrameThickness, (uint)ColorTranslator.ToWin32(Color.Black));
            }
            else if (ObjectType == DynamicDocumentConstants.STMTOBJ_LINE || ObjectType == DynamicDocumentConstants.STMTOBJ_ROUNDRECT
                || ObjectType == 37)
            {
                // Lines, round rectangles and code 37 take their pen style from ObjectFontAttrib;
                // the width is ObjectFontSize only for the solid-line style and 0 otherwise, and
                // the colour is ColorAttribute1 parsed as a hex OLE colour, so "0000FF" gives red.
                // A framed object takes the black frame pen above instead.
                ObjectPen = GDI32.CreatePen((int)ObjectFontAttrib, ObjectFontAttrib == DynamicDocumentConstants.STATEMENTLINE_SOLID_LINE ? (int)ObjectFontSize : 0,
                    (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
            }
        }

        /// <summary>
        /// Returns Guid.Empty when GUIDObject does not parse, since Guid.TryParse sets its out
        /// value to empty on failure.
        /// </summary>
        public System.Guid GetGUID()
        {
            Guid guidObject = new Guid();
            Guid.TryParse(GUIDObject, out guidObject);
            return guidObject;
        }
        /// <summary>
        /// Computes the object's natural bounding rectangle for layout, stores it in RectPerfect
        /// and returns it; types without a case return an empty rectangle at the origin. Text, page
        /// and table cases measure with GetFontSize, so CreateObjectFont must have run, and the
        /// barcode and literal cases may rewrite Location2X or Location2Y.
        /// </summary>
        public Rect GetPerfectExtents(IntPtr pDC)
        {
            // Start with this initialization
            RectPerfect.X = 0;
            RectPerfect.Y = 0;
            RectPerfect.Width = 0;
            RectPerfect.Height = 0;

            switch (ObjectType)
            {
                // Page and date info get a box 10 units wide and one body-font line high below
                // LocationY. System.Windows.Rect normalizes the two corners, so passing the lower
                // point second still yields a positive height.
                case DynamicDocumentConstants.STMTOBJ_PAGEINFO:
                case DynamicDocumentConstants.STMTOBJ_DATEINFO:
                    System.Windows.Point pLocation = new System.Windows.Point(LocationX, LocationY);
                    System.Windows.Point p2Location = new System.Windows.Point(LocationX + 10, LocationY - GetFontSize(pDC, DynamicDocumentConstants.FONTINDENT_OBJECT));
                    RectPerfect = new Rect(pLocation, p2Location);
                    IntPtr hPen = GDI32.GetStockObject(11);
                    GDI32.SelectObject(pDC, hPen);
                    break;

                // Barcodes take their box from GetBarcodeSize; plain text spans the layout width
                // and extends down one body-font height per parsed line. Example: three lines at
                // height 12 give a box 36 units tall below LocationY.
                case DynamicDocumentConstants.STMTOBJ_TEXT:
                case DynamicDocumentConstants.STMTOBJ_BARCODE:
                    {
                        RECT outRect = new RECT();
                        if (!GetBarcodeSize(pDC, ref outRect))
                        {
                            RectPerfect = new Rect(new System.Windows.Point(LocationX, LocationY), new System.Windows.Point(Location2X, Location2Y));
                            StringParser stringParser = new StringParser(SubstitutionText);
                            int lines = stringParser.GetSize();
                            // An empty substitution still reserves one line, so a blank text
                            // object keeps its place in the layout.
                            lines = (lines > 0 ? lines : 1);
                            int maxSpace = lines * GetFontSize(pDC, DynamicDocumentConstants.FONTINDENT_OBJECT);
                            RectPerfect = new Rect(RectPerfect.TopLeft, new System.Windows.Point(Location2X, RectPerfect.Top - maxSpace));
                            IntPtr hPenBarcode = GDI32.GetStockObject(11);
                            GDI32.SelectObject(pDC, hPenBarcode);
                        }
                        else
                        {
                            RectPerfect = MeldanixRectToWindowsRect(outRect);
                        }

                        break;
                    }

                // Shapes, images and shading objects use their two layout corners unchanged.
                case DynamicDocumentConstants.STMTOBJ_LINE:
                case DynamicDocumentConstants.STMTOBJ_ROUNDRECT:
                case 37:
                case DynamicDocumentConstants.STMTOBJ_STATICIMAGE:
                case DynamicDocumentConstants.STMTOBJ_SHADING_RECTANGLE:
                    RectPerfect = new Rect(new System.Windows.Point(LocationX, LocationY), new System.Windows.Point(Location2X, Location2Y));
                    break;

                // Control points (code 50) are a zero-size rectangle at their first corner, so
                // they take no space in layout.
                case 50:
                    RectPerfect = new Rect(new System.Windows.Point(LocationX, LocationY), new System.Windows.Point(LocationX, LocationY));
                    break;

                // A table's extent is its layout box extended downward by heading height + 5,
                // column-heading rows times their height + 5, and twice the frame inset. Example:
                // heading font 14, two column-heading lines of 10 and FrameThickness 4 give 19 +
                // 25 + 4 = 48 units below Location2Y.
                case DynamicDocumentConstants.STMTOBJ_TABLE:
                    int minSpace = 0;
                    if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_HEADING))
                    {
                        minSpace = GetFontSize(pDC, DynamicDocumentConstants.FONTINDENT_OBJECTHEADING) + 5;
                    }

                    if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_COLHEADING))
                    {
                        int lines = 1;
                        // The line count here follows the raw ColumnHeader2/3 layout strings,
                        // while DrawColumnHeadings counts the substituted ColumnHeaderSub2/3;
                        // three lines are counted whenever ColumnHeader3 is set, even if
                        // ColumnHeader2 is empty.
                        if (ColumnHeader2.Length > 0)
                        {
                            lines = 2;
                        }

                        if (ColumnHeader3.Length > 0)
                        {
                            lines = 3;
                        }

                        minSpace += (GetFontSize(pDC, DynamicDocumentConstants.FONTINDENT_COLUMNHEADING) * lines) + 5;
                    }

                    if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_FRAMED))
                    {
                        int frame = Convert.ToInt32(Math.Max(FrameThickness - 2, 0));
                        minSpace += frame * 2;
                    }

                    System.Windows.Point bLocation = new System.Windows.Point(Location2X, Location2Y - minSpace);
                    RectPerfect = new Rect(new System.Windows.Point(LocationX, LocationY), bLocation);
                    break;
                // A literal's extent is measured, not taken from the layout: every formula of
                // TemporaryEvaluatedConditionsList is measured in its own font, each parsed line
                // stacked one text height below the last, and the union of those line boxes
                // becomes the extent. No condition is evaluated here, so all formulas count.
                case DynamicDocumentConstants.STMTOBJ_LITERAL:
                    System.Drawing.Rectangle literalBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
                    POINT nPoints = new POINT(LocationX, LocationY);
                    if (TemporaryEvaluatedConditionsList != null)
                    {
                        foreach (ConditionListItem condition in TemporaryEvaluatedConditionsList)
                        {
                            foreach (FormulaListItem formula in condition.ListOfFormulas)
                            {
                                // A temporary font per formula is built from its FontSize,
                                // FontAttrib and FontName and deleted after measuring, so
                                // ObjectFont is neither used nor changed.
                                IntPtr handle1 = IntPtr.Zero;
                                IntPtr Lp = IntPtr.Zero;
                                try
                                {
                                    LOGFONT lf = default(LOGFONT);
                                    lf.Height = 0 - (int)formula.FontSize;
                                    lf.Width = 0;
                                    lf.Escapement = 0;
                                    lf.Orientation = 0;
                                    lf.Weight = FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_BOLD) ? DynamicDocumentConstants.BOLDFONT : DynamicDocumentConstants.NORMALFONT;
                                    lf.Italic = FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_ITALICS) ? Convert.ToByte(1) : Convert.ToByte(0);
                                    lf.Underline = FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_UNDERLINED) ? Convert.ToByte(1) : Convert.ToByte(0);
                                    lf.StrikeOut = FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_STRIKEOUT) ? Convert.ToByte(1) : Convert.ToByte(0);
                                    lf.CharSet = Convert.ToByte(DynamicDocumentConstants.FontCharSet.DEFAULT_CHARSET);
                                    lf.OutPrecision = Convert.ToByte(DynamicDocumentConstants.FontOutPrecision.OUT_TT_PRECIS);
                                    lf.ClipPrecision = Convert.ToByte(DynamicDocumentConstants.FontClipPrecision.CLIP_DEFAULT_PRECIS);
                                    lf.Quality = Convert.ToByte(DynamicDocumentConstants.FontQuality.PROOF_QUALITY);
                                    lf.PitchAndFamily = Convert.ToByte(DynamicDocumentConstants.FontPitch.DEFAULT_PITCH);
                                    lf.FaceName = formula.FontName;
                                    Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                                    System.Runtime.InteropServices.Marshal.SizeOf(lf));
                                    System.Runtime.InteropServices.Marshal.StructureToPtr(lf, Lp, true);
                                    handle1 = GDI32.CreateFontIndirect(Lp);
                                }
                                finally
                                {
                                    if (Lp != IntPtr.Zero)
                                    {
                                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);
                                    }
                                }

                                IntPtr SelectObject = GDI32.SelectObject(pDC, handle1);
                                StringParser stringParser1 = new StringParser(formula.FormulaValue);
                                for (int i = 0; i < stringParser1.GetSize(); i++)
                                {
                                    Size sizeRect2 = new Size(0, 0);
                                    // Blank lines are measured as "J", so an empty line still
                                    // takes one full text height in the extent.
                                    if (StringUtils.IsNullOrEmpty((string)stringParser1.GetAt(i)))
                                    {
                                        IntPtr Lp2 = IntPtr.Zero;
                                        // The SIZE result is marshaled through a small unmanaged
                                        // block that is freed straight after reading, on both
                                        // branches.
                                        Lp2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                                        System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                                        if (GDI32.GetTextExtentPoint32(pDC, "J", 1, Lp2))
                                        {
                                            sizeRect2 = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(Lp2, typeof(Size));
                                        }

                                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp2);
                                    }
                                    else
                                    {
                                        IntPtr Lp2 = IntPtr.Zero;
                                        Lp2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                                        System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                                        if (GDI32.GetTextExtentPoint32(pDC, stringParser1.GetAt(i), stringParser1.GetAt(i).Length, Lp2))
                                        {
                                            sizeRect2 = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(Lp2, typeof(Size));
                                        }

                                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp2);
                                    }

                                    // Each line box starts at the running point with the text
                                    // width and a negated height because lines grow downward from
                                    // the first corner.
                                    System.Drawing.Rectangle lineRect = DynamicDocumentExtensionMethods.NormalizeRect(new System.Drawing.Rectangle(nPoints.X, nPoints.Y, sizeRect2.Width, -sizeRect2.Height));
                                    // Rectangle.IsEmpty is true for the initial all-zero
                                    // rectangle, so the first line replaces it instead of being
                                    // joined with the origin.
                                    literalBounds = literalBounds.IsEmpty ? lineRect : System.Drawing.Rectangle.Union(literalBounds, lineRect);
                                    literalBounds = DynamicDocumentExtensionMethods.NormalizeRect(literalBounds);
                                    nPoints.Y -= sizeRect2.Height;
                                }

                                GDI32.SelectObject(pDC, SelectObject);
                                GDI32.DeleteObject(handle1);
                            }
                        }
                    }

                    literalBounds = DynamicDocumentExtensionMethods.NormalizeRect(literalBounds);
                    RectPerfect = new Rect(literalBounds.Left, literalBounds.Top, literalBounds.Width, literalBounds.Height);
                    // The extent is widened to Location2X when the layout is wider than the
                    // measured text; otherwise Location2X is pulled out to the measured right
                    // edge, so measuring changes the object's stored width.
                    if (Location2X > RectPerfect.Right)
                    {
                        RectPerfect = new Rect(RectPerfect.TopLeft, new System.Windows.Point(Location2X, RectPerfect.Bottom));
                    }
                    else
                    {
                        Location2X = Convert.ToInt32(RectPerfect.Right);
                    }

                    break;

                // Chart objects use their two layout corners as the extent.
                case DynamicDocumentConstants.STMTOBJ_CDTABLE:
                    System.Windows.Point pLocation3 = new System.Windows.Point(LocationX, LocationY);
                    System.Windows.Point pLocation4 = new System.Windows.Point(Location2X, Location2Y);
                    RectPerfect = new Rect(pLocation3, pLocation4);
                    break;
            }

            return RectPerfect;
        }

        /// <summary>
        /// Converts Meldanix rect to windows rect.
        /// </summary>
        /// <param name="hyRect">Meldanix rect.</param>
        /// <returns>The resulting System.windows.Rect</returns>
        public static Rect MeldanixRectToWindowsRect(RECT hyRect)
        {
            // Rect normalizes its corners, so a RECT whose Top is above its Bottom in these
            // coordinates still gives a positive height.
            return new Rect(new System.Windows.Point(hyRect.Left, hyRect.Top), new System.Windows.Point(hyRect.Right, hyRect.Bottom));
        }

        /// <summary>
        /// Gets the barcode size.
        /// </summary>
        /// <param name="hDC">The h dc.</param>
        /// <param name="rectPerfect">The rect perfect.</param>
        /// <returns>The barcode size.</returns>
        public bool GetBarcodeSize(IntPtr hDC, ref RECT rectPerfect)
        {
            // Returns false, leaving rectPerfect untouched, when neither the POSTNET nor the
            // 3-of-9 attribute is set; GetPerfectExtents then falls back to text layout. POSTNET
            // is checked first and wins when both are set.
            bool isBarcodeSet = false;
            if (FlagUtility.IsFlagSet(Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_POSTNET))
            {
                string tempGBarData = SubstitutionText;
                // Non-digits are removed walking from the end backward, so each removal does not
                // shift the characters still to be checked.
                for (int iii = tempGBarData.Length - 1; iii > -1; iii--)
                {
                    if (!Char.IsDigit(tempGBarData[iii]))
                    {
                        tempGBarData = tempGBarData.Remove(iii, 1);
                    }
                }

                // The POSTNET box is 20 units tall and 20 + 25 per digit wide. Example: nine
                // digits give a width of 20 + 225 = 245. Location2 is not changed on this path.
                int top = LocationY - 20;
                int right = LocationX + 20 + (tempGBarData.Length * 25);

                rectPerfect = new RECT()
                {
                    Left = LocationX,
                    Top = LocationY,
                    Right = right,
                    Bottom = top
                };
                isBarcodeSet = true;
            }
            else if (FlagUtility.IsFlagSet(Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_3OF9))
            {
                // 3-of-9 keeps letters, digits and the characters in "-. $/+%", then upper-cases,
                // matching what GetCode39CharCode can index; the '*' delimiter is stripped here
                // and added back by the drawing routines.
                string substitutionText = SubstitutionText;
                for (int iii = substitutionText.Length - 1; iii > -1; iii--)
                {
                    if (!Char.IsLetter(substitutionText[iii]) && !Char.IsDigit(substitutionText[iii]) && "-. $/+%".IndexOf(substitutionText[iii]) < 0)
                    {
                        substitutionText = substitutionText.Remove(iii, 1);
                    }
                }

                substitutionText = substitutionText.ToUpper();

                // Resolution comes from LOGPIXELSY when the vertical attribute is set, because the
                // bars then run along the Y axis.
                float xDPI = GDI32.GetDeviceCaps(hDC, (Attributes & DynamicDocumentConstants.STATEMENTOBJECT_VERTICAL) > 0 ? DynamicDocumentConstants.LOGPIXELSY : DynamicDocumentConstants.LOGPIXELSX);
                // Width of one character cell in device pixels: six narrow elements, three wide
                // ones and one inter-character gap, each rounded up separately. Example:
                // XDimension 0.01, WideMultiple 3 and InterGap 0.01 at 300 dpi give 6*3 + 3*9 + 3
                // = 48.
                int charwidth = (6 * (int)Math.Ceiling((Convert.ToDouble(XDimension) * Convert.ToDouble(xDPI))))
                    + (3 * (int)Math.Ceiling((Convert.ToDouble(XDimension) * Convert.ToDouble(WideMultiple) * Convert.ToDouble(xDPI))))
                    + (int)Math.Ceiling(Convert.ToDouble(InterGap) * Convert.ToDouble(xDPI));
                // Two extra cells cover the start and stop characters. Example: 10 characters at
                // 48 pixels give 576 device pixels, which DPtoLP then converts to logical units;
                // the height is then fixed at 35.
                POINT p1 = new POINT(charwidth * (substitutionText.Length + 2), 0);
                POINT[] arrPoints = new POINT[1];
                arrPoints[0] = p1;

                // Convert device coordinates into logical coordinates.
                GDI32.DPtoLP(hDC, arrPoints, 1);
                p1 = arrPoints[0];
                p1.Y = 35;
                // Location2 is rewritten from the computed size plus margins of 20 across and 10
                // down, so sizing a 3-of-9 barcode changes the object's layout corner.
                Location2X = LocationX + p1.X + 20;
                Location2Y = LocationY - p1.Y - 10;

                // With bar text, the box is lowered by the text height measured in ObjectFont; the
                // previous font is reselected and the buffer freed in finally.
                if (FlagUtility.IsFlagSet(Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT))
                {
                    IntPtr fontHandle = GDI32.SelectObject(hDC, ObjectFont);
                    IntPtr Lp = IntPtr.Zero;
                    Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                    System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                    try
                    {
                        if (GDI32.GetTextExtentPoint32(hDC, (string)substitutionText, substitutionText.Length, Lp))
                        {
                            Size sizeRect = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(Lp, typeof(Size));
                            Location2Y -= Math.Abs(sizeRect.Height);
                        }
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);
                        GDI32.SelectObject(hDC, fontHandle);
                    }
                }

                // Vertical barcodes swap the box's width and height around the first corner.
                // Example: 300 wide by 60 tall becomes 60 wide by 300 tall.
                if (FlagUtility.IsFlagSet(Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_VERTICAL))
                {
                    Int32 tempL = Math.Abs(Location2Y - LocationY);
                    Int32 tempR = Math.Abs(Location2X - LocationX);
                    Location2X = LocationX + tempL;
                    Location2Y = LocationY - tempR;
                }

                rectPerfect = new RECT()
                {
                    Left = LocationX,
                    Top = LocationY,
                    Right = Location2X,
                    Bottom = Location2Y
                };

                isBarcodeSet = true;
            }

            return isBarcodeSet;
        }

        /// <summary>
        /// Repositions the object to an offset of the passed location.
        /// </summary>
        /// <param name="point">The left-right to apply offset.</param>
        /// <param name="offset">The coordinates to apply offset.</param>
        public void RepositionObject(Point point, Point offset)
        {
            // Moves the object so its first corner becomes point minus offset, keeping the signed
            // size between the corners. Example: corners (100,500)-(300,450), point (100,200) and
            // offset (0,0) give (100,200)-(300,150). Types not listed keep their coordinates.
            switch (ObjectType)
            {
                // Every drawable object gets the offset
                case DynamicDocumentConstants.STMTOBJ_TEXT:
                case DynamicDocumentConstants.STMTOBJ_PAGEINFO:
                case DynamicDocumentConstants.STMTOBJ_DATEINFO:
                case DynamicDocumentConstants.STMTOBJ_BARCODE:
                case DynamicDocumentConstants.STMTOBJ_TABLE:
                case DynamicDocumentConstants.STMTOBJ_LINE:
                case DynamicDocumentConstants.STMTOBJ_ROUNDRECT:
                case 37:
                case DynamicDocumentConstants.STMTOBJ_STATICIMAGE:
                case DynamicDocumentConstants.STMTOBJ_CDTABLE:
                case 50:
                case DynamicDocumentConstants.STMTOBJ_SHADING_RECTANGLE:
                case DynamicDocumentConstants.STMTOBJ_LITERAL:
                    Point tempSizeRect = new Point(Location2X - LocationX, Location2Y - LocationY);
                    LocationX = point.X - offset.X;
                    LocationY = point.Y - offset.Y;
                    Location2X = LocationX + tempSizeRect.X;
                    Location2Y = LocationY + tempSizeRect.Y;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
        /// <param name="pDC">The p dc.</param>
        /// <param name="nFontNum">The n font number.</param>
        public int GetFontSize(IntPtr pDC, long nFontNum)
        {
            // Heights are measured once per slot and cached in FontSize; recreating fonts alone
            // does not refresh the cache, only a new Initialize does. A slot index outside the
            // array throws before the switch, and an in-range slot that is not one of the three
            // constants throws ArgumentException.
            if (FontSize[nFontNum] == 0)
            {
                IntPtr hOldFont = IntPtr.Zero;
                switch (nFontNum)
                {
                    case DynamicDocumentConstants.FONTINDENT_OBJECT:
                        hOldFont = GDI32.SelectObject(pDC, ObjectFont);
                        break;
                    case DynamicDocumentConstants.FONTINDENT_COLUMNHEADING:
                        hOldFont = GDI32.SelectObject(pDC, ColHeadingFont);
                        break;
                    case DynamicDocumentConstants.FONTINDENT_OBJECTHEADING:
                        hOldFont = GDI32.SelectObject(pDC, ObjHeadingFont);
                        break;

                    default:
                        throw new ArgumentException();
                }

                IntPtr unmanagedPointer = IntPtr.Zero;
                unmanagedPointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                                   System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                // "Jj" spans both cap height and descender, giving a full line height; if the call
                // fails the slot stays 0 and the next call measures again.
                if (GDI32.GetTextExtentPoint32(pDC, "Jj", 2, unmanagedPointer))
                {
                    Size sizeRect = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(unmanagedPointer, typeof(Size));
                    FontSize[nFontNum] = sizeRect.Height;
                }

                System.Runtime.InteropServices.Marshal.FreeHGlobal(unmanagedPointer);
                // The previous font is reselected, so the caller's DC keeps its selection.
                GDI32.SelectObject(pDC, hOldFont);
            }

            return FontSize[nFontNum];
        }

        /// <summary>
        /// Draws the bounding rectangle for an iteration
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="startY">The value to start at on the Y axis.</param>
        /// <param name="endY">The value to end at on the Y axis.</param>
        public void DrawBoundingRect(IntPtr hDC, int startY, int endY)
        {
            // Only code 37 draws, and only when endY is below startY; the rectangle spans the
            // layout X range between the two Y values, outlined with ObjectPen and filled with
            // nothing because the stock null brush is selected.
            if (ObjectType == 37 && endY < startY)
            {
                RECT r = new RECT(LocationX, startY, Location2X, endY);
                IntPtr hObjPen = GDI32.SelectObject(hDC, ObjectPen);
                IntPtr hOldBrush = GDI32.GetStockObject(DynamicDocumentConstants.NULLBRUSH);
                GDI32.SelectObject(hDC, hOldBrush);
                GDI32.RoundRect(hDC, r.Left, r.Top, r.Right, r.Bottom, PointRoundRect.X, PointRoundRect.Y);
                GDI32.SelectObject(hDC, hObjPen);
            }
        }

        /// <summary>
        /// Draws an object that flows with a repeating section: tables stream their rows through
        /// DrawDataStream, codes 0 and 50 draw nothing, and every other type is drawn once at
        /// currentY and then reports remaining = 0. In pass one only chart tables are drawn, so
        /// measuring passes leave other objects undrawn.
        /// </summary>
        public void DrawSpecialAt(IntPtr hDC, bool supportColor, bool passOne, ref int currentY, int bottomMargin, bool startOfTable, ref long remaining, int currentPage, int totalPages, StatementRenderingEngine renderEngine, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            switch (ObjectType)
            {
                case 0:
                case 50:
                    break;
                case DynamicDocumentConstants.STMTOBJ_TABLE:
                    DrawDataStream(
                        hDC,
                        supportColor,
                        passOne,
                        ref currentY,
                        bottomMargin,
                        startOfTable,
                        ref remaining,
                        currentPage,
                        totalPages,
                        renderEngine,
                        ref crossRef,
                        ref textSearch);
                    break;
                default:
                    // Render the object in place to keep the table flowing
                    if (!passOne || ObjectType == DynamicDocumentConstants.STMTOBJ_CDTABLE)
                    {
                        // We need to preserve orginal parameters, we don't want to change coordinates
                        Point tempLocation = new Point(LocationX, LocationY);
                        Point temp2Location = new Point(Location2X, Location2Y);
                        // RepositionObject moves the object to the current flow Y at its own X;
                        // the saved corners are put back after DrawObject so the stored layout
                        // position is unchanged for the next iteration.
                        RepositionObject(
                            new Point(LocationX, currentY),
                            new Point(0, 0));
                        DrawObject(
                            hDC,
                            supportColor ? 1 : 0,
                            currentPage,
                            totalPages,
                            renderEngine,
                            ref crossRef,
                            ref textSearch);
                        LocationX = tempLocation.X;
                        LocationY = tempLocation.Y;
                        Location2X = temp2Location.X;
                        Location2Y = temp2Location.Y;
                    }

                    // Zero tells the caller this object has nothing to carry onto a later page,
                    // and currentY is not moved by it.
                    remaining = 0;
                    break;
            }
        }

        /// <summary>
        /// supportColor 1 selects 24-bit, 2 selects 8-bit and any other value 1-bit depth for
        /// images and shading; page, date and chart drawing only see whether the value is positive.
        /// </summary>
        public void DrawObject(IntPtr hDC, long supportColor, int currentPage, int totalPages, StatementRenderingEngine renderEngine, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            int iBitDepth = 1;
            if (supportColor == 1)
            {
                iBitDepth = 24;
            }
            else if (supportColor == 2)
            {
                iBitDepth = 8;
            }

            switch (ObjectType)
            {
                case DynamicDocumentConstants.STMTOBJ_TEXT:
                case DynamicDocumentConstants.STMTOBJ_BARCODE:
                    // DrawBarcode returns false when no barcode attribute is set, and the object
                    // is then drawn as text through DrawExternText.
                    if (!DrawBarcode(hDC))
                    {
                        DrawExternText(
                            hDC,
                            supportColor,
                            currentPage,
                            totalPages,
                            ref crossRef,
                            ref textSearch);
                    }

                    break;
                case DynamicDocumentConstants.STMTOBJ_LINE:
                    // ObjectPen from CreateObjectFont draws the line and the previous pen is
                    // restored afterwards.
                    IntPtr objPen = GDI32.SelectObject(hDC, ObjectPen);
                    GDI32.MoveToEx(hDC, LocationX, LocationY, IntPtr.Zero);
                    GDI32.LineTo(hDC, Location2X, Location2Y);
                    GDI32.SelectObject(hDC, objPen);
                    break;
                case DynamicDocumentConstants.STMTOBJ_ROUNDRECT:
                    IntPtr objPenRounRect = GDI32.SelectObject(hDC, ObjectPen);
                    // The stock null brush keeps the round rectangle's inside unpainted.
                    IntPtr hOldBrush = GDI32.GetStockObject(DynamicDocumentConstants.NULLBRUSH);
                    GDI32.SelectObject(hDC, hOldBrush);
                    RECT r = new RECT(LocationX, LocationY, Location2X, Location2Y);
                    GDI32.RoundRect(hDC, r.Left, r.Top, r.Right, r.Bottom, PointRoundRect.X, PointRoundRect.Y);
                    GDI32.SelectObject(hDC, objPenRounRect);
                    break;
                case DynamicDocumentConstants.STMTOBJ_STATICIMAGE:
                    DrawStaticImage(hDC, iBitDepth);
                    break;
                case DynamicDocumentConstants.STMTOBJ_DATEINFO:
                    DrawDateInfo(
                        hDC,
                        supportColor > 0 ? true : false,
                        currentPage,
                        totalPages,
                        ref crossRef,
                        ref textSearch);
                    break;
                case DynamicDocumentConstants.STMTOBJ_PAGEINFO:
                    DrawPageInfo(
                        hDC,
                        supportColor > 0 ? true : false,
                        currentPage,
                        totalPages,
                        ref crossRef,
                        ref textSearch);
                    break;
                case DynamicDocumentConstants.STMTOBJ_SHADING_RECTANGLE:
                    DrawShading(hDC, iBitDepth);
                    break;
                case DynamicDocumentConstants.STMTOBJ_CDTABLE:
                    DrawChartObject(hDC, supportColor > 0 ? true : false, renderEngine, ref crossRef);
                    break;
                case DynamicDocumentConstants.STMTOBJ_LITERAL:
                    {
                        // A literal sets its background mode from bit 0x10 of ObjectFontAttrib,
                        // copies ListOfConditions into TemporaryEvaluatedConditionsList the first
                        // time, then draws each formula of each condition that evaluates true, one
                        // parsed line per text height starting at the first corner.
                        POINT nPoints = new POINT(LocationX, LocationY);
                        GDI32.SetBkMode(hDC, FlagUtility.IsFlagSet(ObjectFontAttrib, 0x00000010) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
                        StatementConditionEvaluator evaluator = new StatementConditionEvaluator();
                        // The copy is made only while the temporary list is empty; Array.Copy
                        // gives a new array holding the same condition items. A null
                        // TemporaryEvaluatedConditionsList makes the Length test throw.
                        if (ListOfConditions != null && ListOfConditions.Length > 0 && TemporaryEvaluatedConditionsList.Length == 0)
                        {
                            TemporaryEvaluatedConditionsList = new ConditionListItem[ListOfConditions.Length];
                            Array.Copy(ListOfConditions, TemporaryEvaluatedConditionsList, ListOfConditions.Length);
                        }

                        if (TemporaryEvaluatedConditionsList.Length > 0)
                        {
                            foreach (ConditionListItem condition in TemporaryEvaluatedConditionsList)
                            {
                                bool shouldEvaluate = true;
                                // A condition counts only when Evaluate both succeeds and leaves
                                // shouldEvaluate true; a failed evaluation skips the condition
                                // instead of drawing it.
                                if (!evaluator.Evaluate(condition.Condition, ref shouldEvaluate))
                                {
                                    shouldEvaluate = false;
                                }

                                if (shouldEvaluate)
                                {
                                    foreach(FormulaListItem formula in condition.ListOfFormulas)
                                    {
                                        // Each formula gets its own font built from its size,
                                        // attribute bits and face name; it is deleted after the
                                        // formula's lines are drawn.
                                        IntPtr handle1 = GDI32.CreateFont((int)(-formula.FontSize), 0, 0, 0, FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_BOLD) ? FontWeight.Bold : FontWeight.Normal, FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_ITALICS), FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_UNDERLINED), FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_STRIKEOUT), FontCharSet.Default, FontOutPrecision.TTOnly, FontClipPrecision.Default, FontQuality.ProofQuality, FontPitch.Default, formula.FontName);
                                        IntPtr oldHandle = GDI32.SelectObject(hDC, handle1);
                                        // FontColor is a hex OLE colour string parsed the same way
                                        // as the ColorAttribute values.
                                        GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(formula.FontColor, 16))));
                                        StringParser stringParser1 = new StringParser(formula.FormulaValue);
                                        for (int i = 0; i < stringParser1.GetSize(); i++)
                                        {
                                            List<InternalField> listfields = new List<InternalField>();
                                            Size sizeRect2 = new Size(0, 0);
                                            sizeRect2 = GDI32.GetOutputTextExtent(hDC, stringParser1.GetAt(i), stringParser1.GetAt(i).Length);
                                            // Each line is split at its [tab markers into fields
                                            // spanning from the current X to Location2X as a
                                            // single column.
                                            GetInternalColumnFields(stringParser1.GetAt(i), ref listfields, nPoints.X, 0, 0, Location2X, 1, true, 0);
                                            for (int j = 0; j < listfields.Count; j++)
                                            {
                                                InternalField nField = listfields[j];
                                                // The right edge is widened by ColumnGutter, and
                                                // DT_NOPREFIX keeps '&' as a literal character
                                                // instead of an underline prefix.
                                                RECT rectOutput2 = new RECT() { Left = nField.FirstColumn, Top = nPoints.Y, Right = nField.EndFirstColumn + (int)ColumnGutter, Bottom = nPoints.Y - sizeRect2.Height };
                                                User32.DrawTextW(hDC, nField.Text, nField.Text.Length, ref rectOutput2, (DTTextFormat)(nField.Justify | (int)DTTextFormat.NoPrefix));
                                            }

                                            nPoints.Y -= sizeRect2.Height;
                                        }

                                        GDI32.SelectObject(hDC, oldHandle);
                                        GDI32.DeleteObject(handle1);
                                    } // foreach formula in condition's listOfFormula
                                } // true = shouldEvaluate
                            }
                        }

                        // The background mode is left opaque afterwards, whatever bit 0x10
                        // selected for the drawing.
                        GDI32.SetBkMode(hDC, DynamicDocumentConstants.OPAQUE);
                        break;
                    }
            }
        }

        /// <summary>
        /// Asks the render engine to compute the chart data. With no records and the
        /// suppress-if-no-targets attribute it suppresses linked objects and draws nothing;
        /// otherwise it draws an optional frame and centred title, shrinks the working area below
        /// the title and passes it to the pie or bar routine chosen by the chart bits of
        /// CustomData.
        /// </summary>
        public void DrawChartObject(IntPtr hDC, bool supportColor, StatementRenderingEngine renderEngine, ref DYNCROSSREFINFO crossRef)
        {
            bool recordsExist = renderEngine.CalculateChart(this);
            if (!recordsExist && (Attributes & DynamicDocumentConstants.STATEMENTOBJECT_SUPPRESSIFNOTARGETS) > 0)
            {
                renderEngine.RecurseSuppressionLinks(this);
                return;
            }

            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_FRAMED))
            {
                IntPtr objPen = GDI32.SelectObject(hDC, ObjectPen);
                IntPtr hOldBrush = GDI32.GetStockObject(DynamicDocumentConstants.NULLBRUSH);
                GDI32.SelectObject(hDC, hOldBrush);
                // The frame is inset by half the thickness less one, so a thick pen stays inside
                // the layout box. Example: FrameThickness 6 insets by 2.
                int frame = (int)Math.Max((FrameThickness / 2) - 1, 0);
                GDI32.Rectangle(
                    hDC,
                    LocationX + frame,
                    LocationY - frame,
                    Location2X - frame,
                    Location2Y + frame);
                GDI32.SelectObject(hDC, objPen);
            }

            // The content area is inset by the frame thickness less two, and its top is dropped a
            // further 3 units. Example: FrameThickness 4 insets by 2, so the working top is 5
            // below LocationY.
            int frameAdjust = (int)Math.Max(FrameThickness - 2, 0);
            RECT tempWorkArea = new RECT
            {
                Left = LocationX + frameAdjust,
                Top = LocationY - frameAdjust,
                Right = Location2X - frameAdjust,
                Bottom = Location2Y + frameAdjust
            };
            RECT rectWorkingArea = tempWorkArea;
            rectWorkingArea.Top -= 3;

            // ObjectText is trimmed in place, so the stored title loses surrounding spaces, and a
            // title of only spaces draws nothing.
            ObjectText = ObjectText.Trim();
            if (StringUtils.IsNotNullOrEmpty(ObjectText))
            {
                IntPtr handle1 = GDI32.CreateFont(
                    (int)(-ObjectFontSize),
                    0,
                    0,
                    0,
                    FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_BOLD) ? FontWeight.Bold : FontWeight.Normal,
                    FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_ITALICS),
                    FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_UNDERLINED),
                    FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_STRIKEOUT),
                    FontCharSet.Default,
                    FontOutPrecision.TTOnly,
                    FontClipPrecision.Default,
                    FontQuality.ProofQuality,
                    FontPitch.Default,
                    ObjectFontName);
                IntPtr OldHandle = GDI32.SelectObject(hDC, handle1);
                GDI32.SetTextColor(
                    hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
                GDI32.SetBkMode(
                    hDC,
                    FlagUtility.IsFlagSet(this.ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
                Size sizeRect = GDI32.GetOutputTextExtent(hDC, ObjectText, ObjectText.Length);
                RECT tempChartTitle = new RECT
                {
                    Left = rectWorkingArea.Left,
                    Top = rectWorkingArea.Top,
                    Right = rectWorkingArea.Right,
                    Bottom = rectWorkingArea.Top - sizeRect.Height
                };
                RECT chartTitle = tempChartTitle;

                CRDrawText(
                    hDC,
                    ObjectText,
                    ref chartTitle,
                    Convert.ToUInt32(DTTextFormat.Center | DTTextFormat.NoClip),
                    ref crossRef);
                GDI32.SelectObject(hDC, OldHandle);
                // The chart body starts 4 units below the title box, so the title never overlaps
                // wedges or axes.
                rectWorkingArea.Top = chartTitle.Bottom - 4;
                GDI32.DeleteObject(handle1);
            }

            // Transparent mode keeps labels from painting boxes over wedges and bars; opaque mode
            // is set again at the end.
            GDI32.SetBkMode(hDC, DynamicDocumentConstants.TRANSPARENT);
            switch (this.CustomData & DynamicDocumentConstants.STATEMENTOBJECT_CHARTMASK)
            {
                case DynamicDocumentConstants.STATEMENTOBJECT_PIECHART:
                    DrawPieChart(hDC, ref rectWorkingArea, recordsExist, supportColor, ref crossRef);
                    break;
                case DynamicDocumentConstants.STATEMENTOBJECT_BARCHART:
                    DrawBarGraph(hDC, ref rectWorkingArea, recordsExist, supportColor, ref crossRef);
                    break;
                default:
                    break;
            }

            GDI32.SetBkMode(hDC, DynamicDocumentConstants.OPAQUE);
        }

        /// <summary>
        /// Squares the working area around its centre, uses the leftover space to the left and
        /// right as label columns, then draws each positive wedge with a hatch brush and places its
        /// label on the side its mid-angle faces, or in a legend when horizontal chart labels are
        /// set.
        /// </summary>
        public void DrawPieChart(IntPtr hDC, ref RECT rectWorkingArea, bool recordsExist, bool supportColor, ref DYNCROSSREFINFO crossRef)
        {
            int allowedWidth = Math.Abs(rectWorkingArea.Right - rectWorkingArea.Left);
            int allowedHeight = Math.Abs(rectWorkingArea.Top - rectWorkingArea.Bottom);
            // The centre is taken before squaring; Y is subtracted because tops are larger than
            // bottoms here.
            Point center = new Point(rectWorkingArea.Left + (allowedWidth / 2), rectWorkingArea.Top - (allowedHeight / 2));

            // Pie chart must be proportional with Width equals Height.
            if (allowedWidth > allowedHeight)
            {
                // Wider than tall: the width is cut to the height around the centre. Example: 200
                // by 120 with centre X 300 becomes 240 to 360.
                rectWorkingArea.Left = center.X - (allowedHeight / 2);
                rectWorkingArea.Right = center.X + (allowedHeight / 2);
            }
            else if (allowedHeight > allowedWidth)
            {
                rectWorkingArea.Top = center.Y + (allowedWidth / 2);
                rectWorkingArea.Bottom = center.Y - (allowedWidth / 2);
            }

            // We also need to make sure it is centered as best as possible.
            // Basically, equal spacing between the left and the right edge
            // as up and down. If not, it will look unaligned on the final
            // document.
            int delta = rectWorkingArea.Left - LocationX;
            // When the pie sits less than 50 units from the object's left edge, it shrinks by that
            // distance on all four sides. Example: a distance of 30 turns a 120-unit square into a
            // 60-unit square.
            if (delta < 50)
            {
                rectWorkingArea.Left += delta;
                rectWorkingArea.Right -= delta;
                rectWorkingArea.Top -= delta;
                rectWorkingArea.Bottom += delta;
            }

            // The area left of the pie is built as tempRight and the area right of it as tempLeft;
            // the assignments below swap them by name, so left ends up as the left label column
            // and right as the right one.
            RECT tempRight = new RECT
            {
                Left = LocationX,
                Top = rectWorkingArea.Top,
                Right = rectWorkingArea.Left,
                Bottom = rectWorkingArea.Bottom
            };

            RECT tempLeft = new RECT
            {
                Left = rectWorkingArea.Right,
                Top = rectWorkingArea.Top,
                Right = Location2X,
                Bottom = rectWorkingArea.Bottom
            };
            RECT left = tempRight;
            RECT right = tempLeft;
            int iLeftCount = 0;
            int iRightCount = 0;
            // The pie keeps a 5-unit margin inside its square, while the label columns keep the
            // unshrunk bounds.
            rectWorkingArea.Left += 5;
            rectWorkingArea.Right -= 5;
            rectWorkingArea.Top -= 5;
            rectWorkingArea.Bottom += 5;

            // Labels use 8-unit Arial; one label row is the height of "I" plus 1.
            IntPtr handle1 = GDI32.CreateFont(
            -8,
            0,
            0,
            0,
            FontWeight.Normal,
            false,
            false,
            false,
            FontCharSet.Default,
            FontOutPrecision.TTOnly,
            FontClipPrecision.Default,
            FontQuality.ProofQuality,
            FontPitch.Default,
            "Arial");

            IntPtr OldHandle = GDI32.SelectObject(hDC, handle1);
            Size sizeRect1 = GDI32.GetOutputTextExtent(hDC, "I", 1);
            int iLineHeight = sizeRect1.Height + 1;
            int nVertSeperationDelta = 0;
            int nNumberWedges = ChartData.Length;
            bool showChartLabel = FlagUtility.IsFlagSet(this.Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_HORIZONTALCHARTLABELS);
            // Horizontal labels shift the pie left by the width of the left column and start the
            // legend 10 units right of it; each legend row gets an equal share of the pie height.
            // Example: a pie 200 tall with 5 entries gives rows of 40.
            if (showChartLabel)
            {
                rectWorkingArea.Left += (left.Right - left.Left) * -1;
                rectWorkingArea.Right += (left.Right - left.Left) * -1;
                right.Left = rectWorkingArea.Right + 10;
                nVertSeperationDelta = (int)((float)Math.Abs(rectWorkingArea.Top - rectWorkingArea.Bottom) / (float)nNumberWedges);
            }

            // The non-short-circuit & evaluates both sides; wedges are drawn only with at least
            // one ChartData entry and records present, otherwise only the label font is created
            // and released.
            if (nNumberWedges > 0 & recordsExist)
            {
                IntPtr ObjPen = System.IntPtr.Zero;

                // Angles accumulate in degrees from -90; xChord, yChord is the pie's centre and
                // the radius is half its height.
                float accumAngle = -90;
                int yChord = rectWorkingArea.Top - ((rectWorkingArea.Top - rectWorkingArea.Bottom) / 2);
                int xChord = rectWorkingArea.Left + ((rectWorkingArea.Right - rectWorkingArea.Left) / 2);
                int radius = Math.Abs(yChord - rectWorkingArea.Top);

                // Hatch-brush colors and styles to be used for the pie, in
                // order.
                int[] arrHatchSty = {
                    DynamicDocumentConstants.HS_BDIAGONAL, DynamicDocumentConstants.HS_CROSS, DynamicDocumentConstants.HS_DIAGCROSS,
                    DynamicDocumentConstants.HS_FDIAGONAL, DynamicDocumentConstants.HS_HORIZONTAL, DynamicDocumentConstants.HS_VERTICAL,
                    DynamicDocumentConstants.HS_DIAGCROSS, DynamicDocumentConstants.HS_HORIZONTAL, DynamicDocumentConstants.HS_VERTICAL,
                    DynamicDocumentConstants.HS_BDIAGONAL, DynamicDocumentConstants.HS_FDIAGONAL, DynamicDocumentConstants.HS_CROSS
                };

                // Color map for Pie chart.
                int[] arrColor = {
                    ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_BLUE), ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_RED),
                    ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_GREEN), ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_DARKMAGENTA),
                    ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_CYAN)
                };

                int currentPosition = 0;
                ObjPen = GDI32.CreatePen(
                    Convert.ToInt32(DynamicDocumentConstants.PS_SOLID), 1, Convert.ToUInt32(ColorTranslator.ToWin32((DynamicDocumentConstants.COLOR_BLACK))));
                IntPtr hOldPen = GDI32.SelectObject(hDC, ObjPen);
                Point ptFrom = new Point(xChord, rectWorkingArea.Top);
                GDI32.SetArcDirection(hDC, 2); // AD_CLOCKWISE
                for (int i = 0; i < nNumberWedges; i++)
                {
                    // Wedges with zero or negative angle are skipped entirely, including their
                    // label and leader line.
                    float fWedgeAngle = (float)GetWedgeAngle(i);
                    if (fWedgeAngle > 0)
                    {
                        IntPtr handle2 = IntPtr.Zero;

                        if (supportColor)
                        {
                            // Colour output cycles 12 hatch styles and 5 colours by wedge index;
                            // monochrome output keeps the hatch cycle in black, so neighbouring
                            // wedges still differ by pattern.
                            handle2 = GDI32.CreateHatchBrush(
                                arrHatchSty[i % 12],
                                Convert.ToUInt32(arrColor[i % 5]));
                        }
                        else
                        {
                            handle2 = GDI32.CreateHatchBrush(
                                arrHatchSty[i % 12],
                                Convert.ToUInt32(ColorTranslator.ToWin32(Color.Black)));
                        }

                        IntPtr hOldBrush = GDI32.SelectObject(hDC, handle2);

                        // The first AngleArc, drawn with the null pen, only moves the current
                        // position to the wedge's mid-angle point on the rim, which becomes the
                        // anchor pt for the label's leader line.
                        GDI32.MoveToEx(hDC, xChord, yChord, IntPtr.Zero);
                        GDI32.SelectObject(
                            hDC, GDI32.GetStockObject(DynamicDocumentConstants.NULLPEN));
                        float fWedgeHalf = fWedgeAngle / 2; // Draw wedge outline then pie itself to avoid Black line.
                        GDI32.AngleArc(
                            hDC, xChord, yChord, Convert.ToUInt32(radius), accumAngle, fWedgeHalf);
                        POINT pt;
                        pt = default(POINT);

                        GDI32.GetCurrentPositionEx(hDC, out pt);
                        // The mid-angle shifted by 90 and taken modulo 360 picks the label side:
                        // under 180 gives 0, the right column, otherwise 1, the left. Example:
                        // accumAngle -90 and half-angle 30 give 30, so the label goes right.
                        currentPosition = ((int)((accumAngle + fWedgeHalf) + 90)%360) < 180 ? 0 : 1;
                        GDI32.MoveToEx(hDC, xChord, yChord, IntPtr.Zero);
                        // The second AngleArc, still with the null pen, moves the current position
                        // to the wedge's end point, which is read as pt1 for Pie.
                        GDI32.AngleArc(hDC, xChord, yChord, Convert.ToUInt32(radius), accumAngle, fWedgeAngle);
                        accumAngle += fWedgeAngle;
                        GDI32.SelectObject(hDC, ObjPen);
                        POINT pt1;
                        pt1 = default(POINT);

                        GDI32.GetCurrentPositionEx(hDC, out pt1);
                        // Pie draws from the previous end point to this one with the black pen and
                        // the hatch brush; ptFrom carries the end forward so consecutive wedges
                        // meet without gaps.
                        GDI32.Pie(
                            hDC, rectWorkingArea.Left, rectWorkingArea.Top, rectWorkingArea.Right, rectWorkingArea.Bottom, ptFrom.X, ptFrom.Y, pt1.X, pt1.Y);
                        ptFrom = new Point(pt1.X, pt1.Y);

                        GDI32.SetTextColor(
                            hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute2, 16))));
                        // A label is drawn when a PieLabels entry exists for this index or
                        // percentages are requested, so surplus wedges can still show just a
                        // percentage.
                        if (i < PieLabels.Length || FlagUtility.IsFlagSet(CustomData, DynamicDocumentConstants.STATEMENTOBJECT_PIELABELDISPLAYPERCENTAGES))
                        {
                            string chartLabel = string.Empty;
                            if (i < PieLabels.Length)
                            {
                                chartLabel = PieLabels[i].Value;
                            }

                            chartLabel = chartLabel.Trim();
                            if (FlagUtility.IsFlagSet(CustomData, DynamicDocumentConstants.STATEMENTOBJECT_PIELABELDISPLAYPERCENTAGES))
                            {
                                string strLabelLast = String.Empty;
                                // The percentage is the wedge angle divided by 3.6. Example: 90
                                // degrees appends " (25.0%)".
                                strLabelLast = string.Format(" ({0:.0}%)", fWedgeAngle / 3.6f);
                                chartLabel += strLabelLast;
                            }

                            if (chartLabel.Length > 0)
                            {
                                if (showChartLabel)
                                {
                                    // Legend rows stack down from the right column's top: a
                                    // 25-unit key box, then the label from 2 units right of it to
                                    // the column's right edge.
                                    RECT tempLegendKey = new RECT
                                    {
                                        Left = right.Left,
                                        Top = right.Top - (iRightCount * nVertSeperationDelta),
                                        Right = right.Left + 25,
                                        Bottom = right.Top - ((iRightCount + 1) * nVertSeperationDelta)
                                    };

                                    RECT rectLegendKey = tempLegendKey;

                                    RECT tempLegendLabel = new RECT
                                    {
                                        Left = rectLegendKey.Right + 2,
                                        Top = right.Top - (iRightCount * nVertSeperationDelta),
                                        // Increase this to give a little space between key and text.
                                        Right = right.Right,
                                        Bottom = right.Top - ((iRightCount + 1) * nVertSeperationDelta)
                                    };
                                    RECT rectLegendLabel = tempLegendLabel;

                                    iRightCount++;
                                    // A legend row is drawn only while its key box stays above
                                    // Location2Y, so rows past the object's bottom are dropped;
                                    // the counter still advances.
                                    if (rectLegendKey.Bottom > Location2Y)
                                    {
                                        rectLegendKey.Top -= 2;
                                        rectLegendKey.Bottom += 2;
                                        // Select the stock black pen
                                        GDI32.SelectObject(
                                            hDC, GDI32.GetStockObject(7));
                                        GDI32.Rectangle(
                                            hDC, rectLegendKey.Left, rectLegendKey.Top, rectLegendKey.Right, rectLegendKey.Bottom);
                                        CRDrawText(
                                            hDC,
                                            chartLabel,
                                            ref rectLegendLabel,
                                            Convert.ToUInt32(DTTextFormat.WordBreak),
                                            ref crossRef);
                                    }
                                }
                                else if (currentPosition == 0)
                                {
                                    // Right-side labels start at the next free row and step down
                                    // until the row's middle is no higher than the anchor point,
                                    // so each label sits level with or below its wedge and never
                                    // overlaps an earlier one.
                                    RECT tempRect = new RECT
                                    {
                                        Left = right.Left,
                                        Top = right.Top - (iRightCount * iLineHeight),
                                        Right = right.Right,
                                        Bottom = right.Top - ((iRightCount + 1) * iLineHeight)
                                    };
                                    RECT rectOutput = tempRect;
                                    int offSet = rectOutput.Top - ((rectOutput.Top - rectOutput.Bottom) / 2);
                                    while (offSet > pt.Y)
                                    {
                                        iRightCount++;
                                        rectOutput.Left = right.Left;
                                        rectOutput.Top = right.Top - (iRightCount * iLineHeight);
                                        rectOutput.Right = right.Right;
                                        rectOutput.Bottom = right.Top - ((iRightCount + 1) * iLineHeight);
                                        offSet = rectOutput.Top - ((rectOutput.Top - rectOutput.Bottom) / 2);
                                    }

                                    // The label is drawn, with a leader line from the anchor to 2
                                    // units left of it, only if the row still lies within the
                                    // right column; otherwise it is dropped.
                                    if (rectOutput.Bottom >= right.Bottom)
                                    {
                                        CRDrawText(
                                            hDC,
                                            chartLabel,
                                            ref rectOutput,
                                            Convert.ToUInt32(DynamicDocumentConstants.DT_TOP | DynamicDocumentConstants.DT_LEFT),
                                            ref crossRef);
                                        GDI32.MoveToEx(hDC, pt.X, pt.Y, IntPtr.Zero);
                                        GDI32.LineTo(
                                            hDC, rectOutput.Left - 2, offSet);
                                        iRightCount++;
                                    }
                                }
                                else
                                {
                                    // Left-side labels fill upward from the column's bottom,
                                    // stepping until the row's middle reaches the anchor height,
                                    // and are right-aligned against the pie.
                                    RECT tempRect = new RECT
                                    {
                                        Left = left.Left,
                                        Top = left.Bottom + ((iLeftCount + 1) * iLineHeight),
                                        Right = left.Right,
                                        Bottom = left.Bottom + (iLeftCount * iLineHeight)
                                    };
                                    RECT rectOutput2 = tempRect;
                                    int offSet = rectOutput2.Top - ((rectOutput2.Top - rectOutput2.Bottom) / 2);
                                    while (offSet < pt.Y)
                                    {
                                        iLeftCount++;
                                        rectOutput2.Left = left.Left;
                                        rectOutput2.Top = left.Bottom + ((iLeftCount + 1) * iLineHeight);
                                        rectOutput2.Right = left.Right;
                                        rectOutput2.Bottom = left.Bottom + (iLeftCount * iLineHeight);
                                        offSet = rectOutput2.Top - ((rectOutput2.Top - rectOutput2.Bottom) / 2);
                                    }

                                    // Drawn with a leader line to 2 units right of the label only
                                    // while the row stays within the left column's top.
                                    if (rectOutput2.Top <= left.Top)
                                    {
                                        CRDrawText(
                                            hDC,
                                            chartLabel,
                                            ref rectOutput2,
                                            Convert.ToUInt32(DynamicDocumentConstants.DT_TOP | DynamicDocumentConstants.DT_RIGHT),
                                            ref crossRef);
                                        GDI32.MoveToEx(hDC, pt.X, pt.Y, IntPtr.Zero);
                                        GDI32.LineTo(
                                            hDC, rectOutput2.Right + 2, offSet);
                                        iLeftCount++;
                                    }
                                }
                            }
                        }

                        // Each wedge's brush is deselected and deleted before the next wedge
                        // creates its own.
                        GDI32.SelectObject(hDC, hOldBrush);
                        GDI32.DeleteObject(handle2);
                    }
                }

                GDI32.SelectObject(hDC, hOldPen);
                GDI32.DeleteObject(ObjPen);
            }

            GDI32.SelectObject(hDC, OldHandle);
            GDI32.DeleteObject(handle1);
        }
        /// <summary>
        /// Draws the axes, a rotated Y-axis title from TableHeader and an X-axis title from
        /// ColumnHeader, then, when data exists, the scale labels, quarter ticks or grid lines, and
        /// one thick pen stroke per bar scaled between the low and high marks.
        /// </summary>
        public void DrawBarGraph(IntPtr hDC, ref RECT rectWorkingArea, bool recordsExist, bool supportColor, ref DYNCROSSREFINFO crossRef)
        {
            int LeftColumn = rectWorkingArea.Left + 25;

            // Rotated bar labels need 45 units under the X axis, plain axes 20.
            int yStart = (CustomData & DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTLABELS) > 0 ? 45 : 20;
            int yBase = rectWorkingArea.Bottom + yStart; // Buffer for axis label string

            Point ptFromY = new Point(LeftColumn, rectWorkingArea.Top - 5);
            Point ptToY = new Point(LeftColumn, yBase);
            Point ptToX = new Point(rectWorkingArea.Right - 15, yBase);

            Color[] arrBarColor = {
                DynamicDocumentConstants.COLOR_BLUE, DynamicDocumentConstants.COLOR_BLACK
            };

            Color[] arrBarMultiColor = {
                DynamicDocumentConstants.COLOR_BLUE, DynamicDocumentConstants.COLOR_RED, DynamicDocumentConstants.COLOR_GREEN, DynamicDocumentConstants.COLOR_DARKMAGENTA,
                DynamicDocumentConstants.COLOR_CYAN
            };

            IntPtr handle1 = IntPtr.Zero;
            IntPtr handle2 = IntPtr.Zero;
            IntPtr handle3 = IntPtr.Zero;

            IntPtr OldHandle = GDI32.SelectObject(
                hDC,
                GDI32.GetStockObject(7));
            GDI32.MoveToEx(hDC, ptFromY.X, ptFromY.Y, IntPtr.Zero);
            GDI32.LineTo(hDC, ptToY.X, ptToY.Y);
            GDI32.LineTo(hDC, ptToX.X, ptToX.Y);

            GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(this.ColorAttribute3, 16))));
            // Escapement and orientation of -900 rotate the Y-axis title a quarter turn, since
            // LOGFONT angles are in tenths of a degree.
            handle3 = GDI32.CreateFont(
                -8,
                0,
                -900,	// Escapement, -900
                -900,	// Orientation, -900
                FontWeight.Normal,
                false,
                false,
                false,
                FontCharSet.Default,
                FontOutPrecision.TTOnly,
                FontClipPrecision.Default,
                FontQuality.ProofQuality,
                FontPitch.Default,
                "Arial");
            IntPtr SelectObject = GDI32.SelectObject(hDC, handle3);
            Size sizeRect = GDI32.GetOutputTextExtent(hDC, TableHeader, TableHeader.Length);
            // The title is centred on the Y axis using its measured width, because the rotated
            // text runs along Y.
            int yVertical = ptFromY.Y + ((ptToY.Y - ptFromY.Y) / 2) - (sizeRect.Width / 2);
            int xHorizontal = rectWorkingArea.Left + 2;
            if (StringUtils.IsNotNullOrEmpty(TableHeader))
            {
                CRTextOut(
                    hDC,
                    xHorizontal,
                    yVertical,
                    TableHeader,
                    ref crossRef);
            }

            handle2 = GDI32.CreateFont(
                -8,
                0,
                0,
                0,
                FontWeight.Normal,
                false,
                false,
                false,
                FontCharSet.Default,
                FontOutPrecision.TTOnly,
                FontClipPrecision.Default,
                FontQuality.ProofQuality,
                FontPitch.Default,
                "Arial");
            // The X-axis title sits in the band from 2 to 15 units above the working area's
            // bottom, centred between the axis ends.
            RECT tempRect = new RECT
            {
                Left = ptToY.X,
                Top = rectWorkingArea.Bottom + 15,
                Right = ptToX.X,
                Bottom = rectWorkingArea.Bottom + 2
            };
            RECT rectOutput = tempRect;
            GDI32.SelectObject(hDC, handle2);
            if (StringUtils.IsNotNullOrEmpty(ColumnHeader))
            {
                CRDrawText(
                    hDC,
                    ColumnHeader,
                    ref rectOutput,
                    Convert.ToUInt32(DTTextFormat.Center | DTTextFormat.Bottom | DTTextFormat.SingleLine | DTTextFormat.NoClip),
                    ref crossRef);
            }

            if (ChartData.Length > 0 & recordsExist)
            {
                int minWater = 0, maxWater = 0;
                int nNumBars = this.GetChartInformation(ref minWater, ref maxWater);
                // Bars span from 7 units right of the axis to 1 unit before the X axis end; each
                // bar is half a slot wide, at least 1, and the gaps share the rest. Example: width
                // 400 and 4 bars give bar width 50 and step (400 - 200)/3 + 50 = 116.
                int nFirstBarLeft = 7 + LeftColumn;
                int nChartRight = ptToX.X - 1;
                int xScreen = Math.Abs(nChartRight - nFirstBarLeft);
                int nBarWidth = Math.Max((xScreen / (nNumBars * 2)), 1);
                int nBarDelta = (int)(((float)(xScreen - (nBarWidth * nNumBars)) / (float)(nNumBars - 1)) + nBarWidth);
                int nLeftBar = nFirstBarLeft + (int)(nBarWidth / 2);
                int nChartHeight = Math.Abs(ptToY.Y - ptFromY.Y);

                String strMax = String.Empty;
                String strMin = String.Empty;

                // The low mark is printed beside the axis foot and the high mark beside its top,
                // each right-aligned 2 units left of the axis.
                strMax = Convert.ToString(minWater);
                strMin = Convert.ToString(maxWater);

                GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32((System.Drawing.Color.Black)));
                Size sizeRect1 = GDI32.GetOutputTextExtent(hDC, strMax, strMax.Length);
                GDI32.TextOutW(hDC, ptToY.X - sizeRect1.Width - 2, ptToY.Y + (sizeRect1.Height / 2), strMax, strMax.Length);
                Size sizeRect2 = GDI32.GetOutputTextExtent(hDC, strMin, strMin.Length);
                GDI32.TextOutW(
                    hDC, ptFromY.X - sizeRect2.Width - 2, ptFromY.Y + (sizeRect2.Height / 2), strMin, strMin.Length);

                // 25%
                GDI32.MoveToEx(hDC, LeftColumn - 2, ptFromY.Y + ((ptToY.Y - ptFromY.Y) / 4), IntPtr.Zero);
                // Ticks at a quarter, half and three quarters of the axis reach 2 units either
                // side of it; with the grid attribute they run across to the chart's right edge
                // instead.
                GDI32.LineTo(
                    hDC,
                    FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTGRID) ? nChartRight : LeftColumn + 2,
                    ptFromY.Y + ((ptToY.Y - ptFromY.Y) / 4));
                // 50%
                GDI32.MoveToEx(hDC, LeftColumn - 2, ptFromY.Y + ((ptToY.Y - ptFromY.Y) / 2), IntPtr.Zero);
                GDI32.LineTo(
                    hDC,
                    FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTGRID) ? nChartRight : LeftColumn + 2,
                    ptFromY.Y + ((ptToY.Y - ptFromY.Y) / 2));
                // 75%
                GDI32.MoveToEx(hDC, LeftColumn - 2, ptFromY.Y + (3 * ((ptToY.Y - ptFromY.Y) / 4)), IntPtr.Zero);
                GDI32.LineTo(
                    hDC,
                    FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTGRID) ? nChartRight : LeftColumn + 2,
                    ptFromY.Y + (3 * ((ptToY.Y - ptFromY.Y) / 4)));

                // Top grid line
                if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTGRID))
                {
                    GDI32.MoveToEx(hDC, ptFromY.X, ptFromY.Y, IntPtr.Zero);
                    GDI32.LineTo(hDC, nChartRight, ptFromY.Y);
                }

                if (FlagUtility.IsFlagSet(CustomData, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTLABELS))
                {
                    // Bar labels use a 6-unit font rotated 45 degrees; a positive height here asks
                    // GDI for cell height rather than character height.
                    handle1 = GDI32.CreateFont(
                    6,
                    0,
                    450,	// Escapement, 450
                    450,	// Orientation, 450
                    FontWeight.Normal,
                    false,
                    false,
                    false,
                    FontCharSet.Default,
                    FontOutPrecision.TTOnly,
                    FontClipPrecision.Default,
                    FontQuality.ProofQuality,
                    FontPitch.Default,
                    "Arial");
                    GDI32.SelectObject(hDC, handle1);
                    GDI32.SetTextColor(
                        hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute2, 16))));
                }

                for (int i = 0; i < nNumBars; i++)
                {
                    IntPtr handle4 = IntPtr.Zero;
                    LOGBRUSH defLogBrush;
                    defLogBrush = default(LOGBRUSH);
                    defLogBrush.lbStyle = GDIBrushStyle.Solid;
                    // Scheme 0 uses BarDataColor directly as a COLORREF, 1 alternates two colours,
                    // 2 cycles five; any other value leaves lbColor at 0.
                    long lBarDataColorScheme = BarDataColorScheme;
                    switch (lBarDataColorScheme)
                    {
                        case 0:
                            defLogBrush.lbColor = Convert.ToUInt32(BarDataColor);
                            break;

                        case 1:
                            defLogBrush.lbColor = (uint)ColorTranslator.ToWin32(arrBarColor[i % 2]);
                            break;

                        case 2:
                            defLogBrush.lbColor = (uint)ColorTranslator.ToWin32(arrBarMultiColor[i % 5]);
                            break;
                    }

                    // A geometric, flat-capped pen as wide as the bar draws each bar as one
                    // vertical line up from the axis, so the bar's ends are square.
                    handle4 = GDI32.ExtCreatePen(
                        0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
                        Convert.ToUInt32(nBarWidth),
                        ref defLogBrush,
                        0,
                        null);

                    IntPtr objPen = GDI32.SelectObject(hDC, handle4);
                    GDI32.MoveToEx(hDC, nLeftBar, ptToY.Y, IntPtr.Zero);

                    // The height is the value's fraction of the low-to-high span times the chart
                    // height, added upward from the base. Example: low 0, high 200, value 50 and
                    // chart height 160 give 40.
                    float dHeight = (((float)GetBarLength(i) - minWater) / (maxWater - minWater)) * nChartHeight;
                    GDI32.LineTo(hDC, nLeftBar, (ptToY.Y + (int)dHeight));
                    if (FlagUtility.IsFlagSet(CustomData, DynamicDocumentConstants.STATEMENTOBJECT_BARCHARTLABELS))
                    {
                        string cszTemp = GetBarLabel(i);
                        GDI32.TextOutW(hDC, nLeftBar + 1, ptToY.Y - 1, cszTemp, cszTemp.Length);
                    }

                    nLeftBar += nBarDelta;
                    GDI32.SelectObject(hDC, objPen);
                    GDI32.DeleteObject(handle4);
                }
            }

            // Restores the font and pen selections and deletes the three fonts; handle1 is still
            // zero when bar labels were off.
            GDI32.SelectObject(hDC, SelectObject);
            GDI32.SelectObject(hDC, OldHandle);
            GDI32.DeleteObject(handle1);
            GDI32.DeleteObject(handle2);
            GDI32.DeleteObject(handle3);
        }

        /// <summary>
        /// Outputs text at the given position and records it when the cross reference point falls inside.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="xPos">The value at the X axis.</param>
        /// <param name="yPos">The value at the Y axis.</param>
        /// <param name="outText">Text to display,</param>
        /// <param name="crossRef">The structure holding the cross reference information.</param>
        /// <returns>True if extent max been reached, otherwise false.</returns>
        public bool CRTextOut(IntPtr hDC, int xPos, int yPos, string outText, ref DYNCROSSREFINFO crossRef)
        {
            // The text is drawn first; the hit test only runs when a cross-reference point is set,
            // using a box from the output point down by the measured text height.
            bool bExtent = false;
            int Len1 = outText.Length;
            GDI32.TextOutW(hDC, xPos, yPos, outText, Len1);
            if (!crossRef.IsEmpty())
            {
                Size sizeRect = GDI32.GetOutputTextExtent(hDC, outText, outText.Length);
                RECT tempRect = new RECT
                {
                    Left = xPos,
                    Top = yPos,
                    Right = xPos + sizeRect.Width,
                    Bottom = yPos - sizeRect.Height
                };
                RECT rect = tempRect;
                if (PtInRect(rect, crossRef.Point))
                {
                    crossRef.CrossReferenceText = outText;
                    bExtent = true;
                }
            }

            return bExtent;
        }

        /// <summary>
        /// Draw Page Information.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="supportColor">If true, show the page information text in color.</param>
        /// <param name="currentPage">The current page being rendered.</param>
        /// <param name="totalPages">The total number of pages being rendered.</param>
        /// <param name="crossRef">The struct that holds the cross reference information.</param>
        /// <param name="textSearch">The struct that holds the text search information.</param>
        public void DrawPageInfo(IntPtr hDC, bool supportColor, int currentPage, int totalPages, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            // ObjectFont is selected for the whole call and the previous font reselected at the
            // end.
            IntPtr handle1 = GDI32.SelectObject(hDC, ObjectFont);
            GDI32.SetTextColor(
                hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
            GDI32.SetBkMode(
                hDC,
                FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
            // With one '%' the "%ld" token becomes {0} and the first three characters of
            // ObjectText are dropped before formatting with the page number. Example: "abcPage
            // %ld" on page 2 gives "Page 2".
            if (GetPageInfoCount(ObjectText) == 1)
            {
                ObjectText = ObjectText.Replace("%ld", "{0}");
                SubstitutionText = String.Format(ObjectText.Substring(3), currentPage);
            }
            else
            {
                // With two tokens the first "%ld" becomes {0} and the rest {1}; a token at index 0
                // is not replaced. ObjectText is rewritten in place, so later calls find no '%'
                // and take this branch with placeholders ready. Example: "abcPage %ld of %ld" on
                // page 3 of 10 gives "Page 3 of 10".
                int token = ObjectText.IndexOf("%ld");
                if (token > 0)
                {
                    ObjectText = ObjectText.Remove(token, 3);
                    ObjectText = ObjectText.Insert(token, "{0}");
                    ObjectText = ObjectText.Replace("%ld", "{1}");
                }

                SubstitutionText = String.Format(ObjectText.Substring(3), currentPage, totalPages);
            }

            RECT tempInternal;
            // When the layout box has no width, a 10 by 10 box below the first corner is used;
            // CRDrawText's auto-expand then widens it to fit the text.
            if (Location2X > LocationX)
            {
                tempInternal = RECT.FromRectangle(new System.Drawing.Rectangle(
                LocationX,
                LocationY,
                Location2X - LocationX,
                Location2Y - LocationY));
            }
            else
            {
                tempInternal = RECT.FromRectangle(new System.Drawing.Rectangle(
                LocationX,
                LocationY,
                LocationX + 10 - LocationX,
                LocationY - 10 - LocationY));
            }

            RECT rectOutput = tempInternal;

            // TableSize holds the DrawText format flags for page and date info, and the same flags
            // give the justify offset used to place search hits.
            CRDrawText(
                hDC,
                SubstitutionText,
                ref rectOutput,
                Convert.ToUInt32(TableSize),
                ref crossRef, true);

            int deltaForJusitfy = CalcJustifyDelta(hDC, SubstitutionText, ref rectOutput, (int)TableSize);
            Point location = new Point(LocationX, LocationY);
            TextSearchArea(hDC, SubstitutionText, ref textSearch, location, currentPage, deltaForJusitfy);
            GDI32.SelectObject(hDC, handle1);
        }

        /// <summary>
        /// Get how many percent symboles are on the string.
        /// </summary>
        /// <param name="testStr">The string to analyze.</param>
        /// <returns>Return the number of percent symbols.</returns>
        public int GetPageInfoCount(string testStr)
        {
            // Counts every '%' character, not only "%ld" tokens, so DrawPageInfo's one-token
            // branch applies only when exactly one '%' appears anywhere in the text.
            int count = 0;
            int len = testStr.Length;
            for (int i = 0; i < len; i++)
            {
                if (testStr[i] == '%')
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Draws the date information.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="supportColor">If true, show the page information text in color.</param>
        /// <param name="currentPage">The current page being rendered.</param>
        /// <param name="totalPages">The total number of pages being rendered.</param>
        /// <param name="crossRef">The struct that holds the cross reference information.</param>
        /// <param name="textSearch">The struct that holds the text search information.</param>
        public void DrawDateInfo(IntPtr hDC, bool supportColor, int currentPage, int totalPages, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            // Draws SubstitutionText as already filled in, with the same box rule, TableSize
            // format flags and search handling as DrawPageInfo but no placeholder formatting.
            IntPtr handle1 = GDI32.SelectObject(hDC, ObjectFont);
            GDI32.SetTextColor(
                hDC,
                (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
            GDI32.SetBkMode(
                hDC,
                FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
            RECT rectOutput;
            if (Location2X > LocationX)
            {
                rectOutput = RECT.FromRectangle(new System.Drawing.Rectangle(
                LocationX,
                LocationY,
                Location2X - LocationX,
                Location2Y - LocationY));
            }
            else
            {
                rectOutput = RECT.FromRectangle(new System.Drawing.Rectangle(
                LocationX,
                LocationY,
                LocationX + 10 - LocationX,
                LocationY - 10 - LocationY));
            }

            CRDrawText(
                hDC,
                SubstitutionText,
                ref rectOutput,
                Convert.ToUInt32(TableSize),
                ref crossRef, true);

            int justifyDelta = this.CalcJustifyDelta(hDC, SubstitutionText, ref rectOutput, (int)this.TableSize);
            this.TextSearchArea(hDC, SubstitutionText, ref textSearch, new Point(LocationX, LocationY), currentPage, justifyDelta);
            GDI32.SelectObject(hDC, handle1);
        }

        /// <summary>
        /// Draws the shading object, so its pattern.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="bitDepth">The bit depth to follow.</param>
        public void DrawShading(IntPtr hDC, int bitDepth)
        {
            // Builds a brush from CustomData's pattern kind: solid or hatch in ColorAttribute1, or
            // an 8 by 8 monochrome bitmap chosen by Attributes. It then fills the layout rectangle
            // without an outline and deletes the brush and any bitmap.
            IntPtr hBrush = IntPtr.Zero, hBitmap = IntPtr.Zero;
            unsafe
            {
                switch (CustomData)
                {
                    case (int)DynamicDocumentConstants.DD_PAT_SOLID:
                        {
                            // Create a brush that is the solid color of the object.
                            hBrush = GDI32.CreateSolidBrush(
                                Convert.ToUInt32(ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16)))));
                            break;
                        }

                    case (int)DynamicDocumentConstants.DD_PAT_HATCH:
                        {
                            // For hatches Attributes is passed straight through as the hatch
                            // style.
                            hBrush = GDI32.CreateHatchBrush(
                                (int)Attributes,
                                Convert.ToUInt32(ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16)))));
                            break;
                        }

                    case (int)DynamicDocumentConstants.DD_PAT_PATTERN:
                        {
                            switch (Attributes)
                            {
                                case DynamicDocumentConstants.DD_PAT_GRAY75:
                                    // The pattern rows are pinned with fixed only for the
                                    // CreateBitmap call; each ushort holds one word-aligned row of
                                    // the 8 by 8 monochrome bitmap.
                                    fixed (ushort* nBitArray = new ushort[] {
                                        0xaa, 0x55, 0xaa, 0x55, 0xaa, 0x55, 0xaa, 0x55 })
                                    {
                                        hBitmap = GDI32.CreateBitmap(8, 8, 1, 1, (IntPtr)nBitArray);
                                    }

                                    break;

                                case DynamicDocumentConstants.DD_PAT_GRAY50:
                                    fixed (ushort* hpShareDib = new ushort[] {
                                        0x92, 0x49, 0x92, 0x49, 0x92, 0x49, 0x92, 0x49 })
                                    {
                                        hBitmap = GDI32.CreateBitmap(8, 8, 1, 1, (IntPtr)hpShareDib);
                                    }

                                    break;

                                case DynamicDocumentConstants.DD_PAT_GRAY25:
                                    fixed (ushort* pWin30BitArray = new ushort[] {
                                        0x6d, 0xb6, 0x6d, 0xb6, 0x6d, 0xb6, 0x6d, 0xb6 })
                                    {
                                        hBitmap = GDI32.CreateBitmap(8, 8, 1, 1, (IntPtr)pWin30BitArray);
                                    }

                                    break;
                            }

                            hBrush = GDI32.CreatePatternBrush(hBitmap);
                            break;
                        }
                }

                IntPtr hOldBrush = GDI32.SelectObject(hDC, hBrush);
                // A monochrome pattern brush paints with the DC's text and background colours, so
                // the pattern appears in ColorAttribute1 on white.
                GDI32.SetBkColor(hDC, (uint)ColorTranslator.ToWin32(Color.White));
                GDI32.SetTextColor(
                    hDC,
                    (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
                // The null pen keeps the fill from being outlined, so shading meets neighbouring
                // objects edge to edge.
                IntPtr hOldPen = GDI32.SelectObject(
                    hDC,
                    GDI32.GetStockObject(DynamicDocumentConstants.NULLPEN));
                GDI32.Rectangle(
                    hDC,
                    LocationX,
                    LocationY,
                    Location2X,
                    Location2Y);
                GDI32.SelectObject(hDC, hOldBrush);
                GDI32.SelectObject(hDC, hOldPen);
                GDI32.DeleteObject(hBrush);
                if (hBitmap != IntPtr.Zero)
                {
                    GDI32.DeleteObject(hBitmap);
                }
            }
        }

        /// <summary>
        /// Draws the table object and extends the flow of the page as necessary.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="supportColor">When true, render the data with color.</param>
        /// <param name="passOne">When true, the function is used for moving the cursor.</param>
        /// <param name="currentY">Y value for the cursor.</param>
        /// <param name="bottomMargin">The value of the buttom margin.</param>
        /// <param name="startOfTable">Indicates that the render is at the start of a table.</param>
        /// <param name="remaining">Set to 1 when items remain to be drawn, otherwise -1.</param>
        /// <param name="currentPage">Indicates the current page of the document.</param>
        /// <param name="totalPages">Indicates the total pages in the document.</param>
        /// <param name="renderEngine">The render engine that called this method.</param>
        /// <param name="crossRef">A refernece to the cross reference structure.</param>
        /// <param name="textSearch">A reference to the text search structure.</param>
        public void DrawDataStream(IntPtr hDC, bool supportColor, bool passOne, ref int currentY, int bottomMargin, bool startOfTable, ref long remaining, int currentPage, int totalPages, StatementRenderingEngine renderEngine, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            // Bit 4 of Attributes selects the layout that fills each column top to bottom before
            // moving to the next; without it items are placed across the columns row by row.
            bool bFramed = FlagUtility.IsFlagSet(Attributes, 4);
            // At the table start the engine initializes the repeating list and reports whether any
            // item exists; on a continuation it is reinitialized with different flags and the item
            // is assumed valid.
            bool bValidItem = startOfTable ? renderEngine.InitializeRepeatingObject(this, false, true, false) : true;

            if (!startOfTable)
            {
                renderEngine.InitializeRepeatingObject(this, false, false, true);
            }

            // The whole table is skipped, leaving currentY and remaining unchanged, when it has no
            // items and suppress-if-no-targets is set.
            if (bValidItem || !FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_SUPPRESSIFNOTARGETS))
            {
                // The heading prints only at the table start, never on continuation pages, and not
                // at all when the blanked attribute is set.
                if (!FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_BLANKED) && startOfTable)
                {
                    DrawTableHeading(
                        hDC,
                        ref currentY,
                        passOne,
                        currentPage,
                        ref crossRef,
                        ref textSearch);
                }

                // The corners are pulled in by the frame inset for the body and restored before
                // the frame is drawn. Example: FrameThickness 5 insets each side by 3.
                long frameAdjust = Math.Max(FrameThickness - 2, 0);
                Point savedOriginalLocation = new Point(LocationX, LocationY);
                LocationX += (int)frameAdjust;
                LocationY -= (int)frameAdjust;
                Point savedOriginalLocation2 = new Point(Location2X, Location2Y);
                Location2X -= (int)frameAdjust;
                Location2Y += (int)frameAdjust;

                // The low two bits of Attributes give the column count; with GetReduceColumns, a
                // table with fewer items than columns uses one column per item.
                int nNumColumns = (int)(Attributes & 0x0003);
                if (renderEngine.GetReduceColumns())
                {
                    if (renderEngine.RepeatingListSize() > 0)
                    {
                        if (renderEngine.RepeatingListSize() < nNumColumns)
                        {
                            nNumColumns = renderEngine.RepeatingListSize();
                        }
                    }
                }

                // Columns share the width left after both lead/trail gutters. Example: a box from
                // 0 to 620, gutter 10 and three columns give width 200 and columns at 10, 210 and
                // 410.
                int nColumnWidth = (int)(Location2X - LocationX - (LeadTrailGutter * 2)) / nNumColumns;
                int firstColumnPos = (int)(LocationX + LeadTrailGutter);
                int secondColumnPos = 0;
                int thirdColumnPos = 0;
                switch (nNumColumns)
                {
                    case 2:
                        secondColumnPos = firstColumnPos + nColumnWidth;
                        break;

                    case 3:
                        secondColumnPos = firstColumnPos + nColumnWidth;
                        thirdColumnPos = secondColumnPos + nColumnWidth;
                        break;
                }

                int startingY = currentY;
                int yFrameEnd = 0;

                // Five units plus the frame inset separate the top edge from the first row.
                currentY -= (int)(5 + frameAdjust);
                // Column headings are skipped at the table start when
                // STATEMENTTABLE_COLHEADINGWILLPRINT is set and drawn on every other call,
                // including continuation pages.
                if (!(FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_COLHEADINGWILLPRINT) && startOfTable))
                {
                    DrawColumnHeadings(
                        hDC,
                        ref currentY,
                        passOne,
                        firstColumnPos,
                        secondColumnPos,
                        thirdColumnPos,
                        nNumColumns,
                        currentPage,
                        ref crossRef,
                        ref textSearch);
                }

                IntPtr hOldHandle = GDI32.SelectObject(hDC, ObjectFont);
                GDI32.SetBkMode(
                     hDC,
                     FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
                // The row height is the cached body-font height and drives every space check
                // below.
                int nRowHeight = GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_OBJECT);
                bool p = false;
                // With no items at the table start, the empty text is used if there is any;
                // startOfTable is cleared so no first substitution callback is made, and otherwise
                // a single row is drawn from FillDefaultValues.
                if (!bValidItem & startOfTable)
                {
                    p = EmptyText.Length > 0 ? true : false;
                    startOfTable = false;
                }

                // At the table start the first StreamSubstitutionCallback loads the first item;
                // false means there is nothing to draw.
                bool contRender = startOfTable ? renderEngine.StreamSubstitutionCallback() : true;
                // A first item is attempted only if all its rows, as counted by GetTableItemRows,
                // fit above the bottom margin.
                bool bContinueCount = currentY - (nRowHeight * GetTableItemRows()) > bottomMargin;
                bool bWasDrawn = false;
                int nTopOfText = currentY;
                // Items per column, rounding up with one extra counted. Example: 7 items in 3
                // columns give ceiling(8/3) = 3.
                int totalItems = (int)Math.Ceiling((renderEngine.RepeatingListSize() + 1f) / nNumColumns);
                // Empty-text path: DT_CALCRECT measures the word-wrapped height to advance
                // currentY, and the text is drawn only outside pass one.
                if (p == true)
                {
                    bWasDrawn = true;
                    contRender = false;
                    RECT textRect = new RECT
                    {
                        Left = LocationX + 3,
                        Top = nTopOfText,
                        Right = Location2X - 3,
                        Bottom = bottomMargin
                    };
                    currentY -= Math.Abs(
                        User32.DrawTextW(
                            hDC,
                            EmptyText,
                            EmptyText.Length,
                            ref textRect,
                            DTTextFormat.Top | DTTextFormat.Left | DTTextFormat.WordBreak | DTTextFormat.CalcRect | DTTextFormat.NoPrefix));
                    if (!passOne)
                    {
                        User32.DrawTextW(
                            hDC,
                            EmptyText,
                            EmptyText.Length,
                            ref textRect,
                            DTTextFormat.Top | DTTextFormat.Left | DTTextFormat.WordBreak | DTTextFormat.NoPrefix);
                    }
                }
                else if (bFramed)
                {
                    int nSpecialMin = 0;
                    int loopCounter;
                    // First column: items go down until space, data or the per-column count runs
                    // out, each followed by the callback that loads the next item.
                    for (loopCounter = 0; loopCounter < totalItems && bContinueCount && contRender; loopCounter++)
                    {
                        if (!bValidItem)
                        {
                            renderEngine.FillDefaultValues(this);
                        }

                        currentY -= DrawTableItem(
                            hDC,
                            passOne,
                            ref currentY,
                            SubstitutionText,
                            TableSubLine2,
                            TableSubLine3,
                            firstColumnPos,
                            secondColumnPos,
                            thirdColumnPos,
                            nNumColumns,
                            nRowHeight,
                            currentPage,
                            ColumnOrd.firstcol,
                            ref crossRef,
                            ref textSearch);

                        contRender = renderEngine.StreamSubstitutionCallback();
                        int nNiceToHaveSpace = 0;
                        int nSpaceWillUse = 0;
                        if (contRender)
                        {
                            // When another item follows, the inter-item spacing is consumed and
                            // the next item's rows must fit; after the last item the totals rows
                            // plus one spacing row must fit instead.
                            nSpaceWillUse = CheckInterItemSpace(ref currentY);
                            nNiceToHaveSpace = (int)(nRowHeight * GetTableItemRows());
                        }
                        else if (TableTotals.Length > 0 && contRender == false)
                        {
                            nNiceToHaveSpace = (int)(nRowHeight * (GetTableTotalRows() + 1));
                        }

                        nSpecialMin = Math.Min(currentY, nSpecialMin);

                        int nMsgSpace = 0;
                        // Room is also kept for the skip message when the engine used a skip
                        // indicator and ChartData holds its text.
                        if (renderEngine.UsedSkipIndicator)
                        {
                            if (ChartData.Length > 0)
                            {
                                nMsgSpace = (int)(nRowHeight * GetSkipMessageLines());
                            }
                        }

                        // An invalid item never continues, so default values produce exactly one
                        // row.
                        bContinueCount = bValidItem ? (currentY - nNiceToHaveSpace - nMsgSpace - frameAdjust - 5 > bottomMargin) : false;
                        // Separators are drawn only between items, never after the last one in a
                        // column, and not in pass one.
                        if (bContinueCount && nSpaceWillUse > 0 && loopCounter + 1 < totalItems && !passOne)
                        {
                            DrawLineItemSeparator(hDC, nSpaceWillUse, firstColumnPos, secondColumnPos, thirdColumnPos, nNumColumns, ColumnOrd.firstcol);
                        }

                        bWasDrawn = true;
                        // yFrameEnd tracks the lowest Y reached in any column for the frame and
                        // column dividers; it starts at 0, so it only moves once Y goes below 0.
                        yFrameEnd = Math.Min(currentY, yFrameEnd);
                    }

                    // Check if we need to reset the render
                    if (nNumColumns > 1 && bValidItem)
                    {
                        // The second and third columns restart at the top of the text and keep
                        // reading the same item stream, so items flow down column one, then column
                        // two, then column three.
                        bContinueCount = true;
                        currentY = nTopOfText;
                        for (loopCounter = 0; loopCounter < totalItems && bContinueCount && contRender; loopCounter++)
                        {
                            currentY -= DrawTableItem(
                                hDC,
                                passOne,
                                ref currentY,
                                SubstitutionText,
                                TableSubLine2,
                                TableSubLine3,
                                firstColumnPos,
                                secondColumnPos,
                                thirdColumnPos,
                                nNumColumns,
                                nRowHeight,
                                currentPage,
                                ColumnOrd.secondcol,
                                ref crossRef,
                                ref textSearch);

                            contRender = renderEngine.StreamSubstitutionCallback();
                            int nNiceToHaveSpace = 0;
                            int nSpaceWillUse = 0;
                            if (contRender)
                            {
                                nSpaceWillUse = CheckInterItemSpace(ref currentY);
                                nNiceToHaveSpace = (int)(nRowHeight * GetTableItemRows());
                            }
                            else if (TableTotals.Length > 0 && contRender == false)
                            {
                                nNiceToHaveSpace = (int)(nRowHeight * (GetTableTotalRows() + 1));
                            }

                            nSpecialMin = Math.Min(currentY, nSpecialMin);

                            int nMsgSpace = 0;
                            if (renderEngine.UsedSkipIndicator)
                            {
                                if (ChartData.Length > 0)
                                {
                                    nMsgSpace = (int)(nRowHeight * GetSkipMessageLines());
                                }
                            }

                            bContinueCount = bValidItem ? (currentY - nNiceToHaveSpace - nMsgSpace - frameAdjust - 5 > bottomMargin) : false;
                            if (bContinueCount && nSpaceWillUse > 0 && loopCounter + 1 < totalItems && !passOne)
                            {
                                DrawLineItemSeparator(hDC, nSpaceWillUse, firstColumnPos, secondColumnPos, thirdColumnPos, nNumColumns, ColumnOrd.secondcol);
                            }

                            yFrameEnd = Math.Min(currentY, yFrameEnd);
                        }

                        if (nNumColumns > 2)
                        {
                            bContinueCount = true;
                            currentY = nTopOfText;
                            for (loopCounter = 0; loopCounter < totalItems && bContinueCount && contRender; loopCounter++)
                            {
                                currentY -= DrawTableItem(
                                    hDC,
                                    passOne,
                                    ref currentY,
                                    SubstitutionText,
                                    TableSubLine2,
                                    TableSubLine3,
                                    firstColumnPos,
                                    secondColumnPos,
                                    thirdColumnPos,
                                    nNumColumns,
                                    nRowHeight,
                                    currentPage,
                                    ColumnOrd.thirdcol,
                                    ref crossRef,
                                    ref textSearch);

                                contRender = renderEngine.StreamSubstitutionCallback();
                                int nNiceToHaveSpace = 0;
                                int nSpaceWillUse = 0;
                                if (contRender)
                                {
                                    nSpaceWillUse = CheckInterItemSpace(ref currentY);
                                    nNiceToHaveSpace = (int)(nRowHeight * GetTableItemRows());
                                }
                                else if (TableTotals.Length > 0 && contRender == false)
                                {
                                    nNiceToHaveSpace = (int)(nRowHeight * (GetTableTotalRows() + 1));
                                }

                                nSpecialMin = Math.Min(currentY, nSpecialMin);

                                int nMsgSpace = 0;
                                if (renderEngine.UsedSkipIndicator)
                                {
                                    if (ChartData.Length > 0)
                                    {
                                        nMsgSpace = (int)(nRowHeight * GetSkipMessageLines());
                                    }
                                }

                                bContinueCount = bValidItem ? (currentY - nNiceToHaveSpace - nMsgSpace - frameAdjust - 5 > bottomMargin) : false;
                                if (bContinueCount && nSpaceWillUse > 0 && loopCounter + 1 < totalItems && !passOne)
                                {
                                    DrawLineItemSeparator(hDC, nSpaceWillUse, firstColumnPos, secondColumnPos, thirdColumnPos, nNumColumns, ColumnOrd.thirdcol);
                                }

                                yFrameEnd = Math.Min(currentY, yFrameEnd);
                            }
                        }
                    }

                    // currentY ends at the lowest point any column reached, which is where totals
                    // and the skip message continue.
                    currentY = yFrameEnd;
                }
                else
                {
                    // Row-by-row layout: each pass draws up to one item per column, all starting
                    // at the same Y, then drops to the lowest of them.
                    while (bContinueCount & contRender)
                    {
                        int nTextStart = currentY;
                        if (!bValidItem)
                        {
                            renderEngine.FillDefaultValues(this);
                        }

                        // DrawTableItem returns the height it used without changing currentY, so
                        // every column in the row starts at the same Y.
                        int nTextOffset = DrawTableItem(
                            hDC,
                            passOne,
                            ref currentY,
                            SubstitutionText,
                            TableSubLine2,
                            TableSubLine3,
                            firstColumnPos,
                            secondColumnPos,
                            thirdColumnPos,
                            nNumColumns,
                            nRowHeight,
                            currentPage,
                            ColumnOrd.firstcol,
                            ref crossRef,
                            ref textSearch);

                        // nTextStart keeps the lowest bottom among the row's columns, so a wrapped
                        // cell pushes the whole row down.
                        nTextStart = Math.Min(nTextStart, currentY - nTextOffset);
                        contRender = renderEngine.StreamSubstitutionCallback();
                        if (nNumColumns > 1 && contRender)
                        {
                            nTextOffset = DrawTableItem(
                                hDC,
                                passOne,
                                ref currentY,
                                SubstitutionText,
                                TableSubLine2,
                                TableSubLine3,
                                firstColumnPos,
                                secondColumnPos,
                                thirdColumnPos,
                                nNumColumns,
                                nRowHeight,
                                currentPage,
                                ColumnOrd.secondcol,
                                ref crossRef,
                                ref textSearch);

                            nTextStart = Math.Min(nTextStart, currentY - nTextOffset);
                            contRender = renderEngine.StreamSubstitutionCallback();
                            if (nNumColumns > 2 && contRender)
                            {
                                nTextOffset = DrawTableItem(
                                    hDC,
                                    passOne,
                                    ref currentY,
                                    SubstitutionText,
                                    TableSubLine2,
                                    TableSubLine3,
                                    firstColumnPos,
                                    secondColumnPos,
                                    thirdColumnPos,
                                    nNumColumns,
                                    nRowHeight,
                                    currentPage,
                                    ColumnOrd.thirdcol,
                                    ref crossRef,
                                    ref textSearch);

                                nTextStart = Math.Min(nTextStart, currentY - nTextOffset);
                                contRender = renderEngine.StreamSubstitutionCallback();
                            }
                        }

                        // The next row starts below the tallest cell of this one.
                        currentY = nTextStart;
                        int nNiceToHaveSpace = 0;
                        int nSpaceWillUse = 0;
                        if (contRender)
                        {
                            nSpaceWillUse = CheckInterItemSpace(ref currentY);
                            nNiceToHaveSpace = (int)(nRowHeight * GetTableItemRows());
                        }
                        else if (TableTotals.Length > 0 && contRender == false)
                        {
                            nNiceToHaveSpace = (int)(nRowHeight * (GetTableTotalRows() + 1));
                        }

                        yFrameEnd = Math.Min(currentY, yFrameEnd);
                        int nMsgSpace = 0;
                        if (renderEngine.UsedSkipIndicator)
                        {
                            if (ChartData.Length > 0)
                            {
                                nMsgSpace = (int)(nRowHeight * GetSkipMessageLines());
                            }
                        }

                        bContinueCount = bValidItem ? (currentY - nNiceToHaveSpace - nMsgSpace - frameAdjust - 5 > bottomMargin) : false;
                        if (bContinueCount & nSpaceWillUse > 0 && !passOne)
                        {
                            DrawLineItemSeparator(hDC, nSpaceWillUse, firstColumnPos, secondColumnPos, thirdColumnPos, nNumColumns, ColumnOrd.allcolumns);
                        }

                        bWasDrawn = true;
                    }
                }

                // Totals print only after the data ran out and totals text exists; with the
                // dashed-separator attribute a one-unit line is drawn half a row above them.
                if (TableTotals.Length > 0 && contRender == false)
                {
                    ColumnOrd eColumnOrd;
                    if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_DASHEDSEP))
                    {
                        int middle = currentY - (nRowHeight / 2);
                        IntPtr objPen = GDI32.CreatePen(0, 1, 0);
                        IntPtr hOldPen = GDI32.SelectObject(hDC, objPen);
                        GDI32.MoveToEx(hDC, LocationX + 3, middle, IntPtr.Zero);
                        GDI32.LineTo(hDC, Location2X - 3, middle);
                        GDI32.SelectObject(hDC, hOldPen);
                        GDI32.DeleteObject(objPen);
                    }

                    currentY -= nRowHeight;
                    renderEngine.ResolveTableTotals(this);
                    eColumnOrd = ColumnOrd.firstcol;
                    // With the always-create-second-column-totals attribute, totals go into the
                    // last column of a two- or three-column table instead of the first.
                    if (nNumColumns == 2 && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_ALWAYSCREATE_SECONDCOLUMNTOTALS))
                    {
                        eColumnOrd = ColumnOrd.secondcol;
                    }
                    else if (nNumColumns == 3 && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_ALWAYSCREATE_SECONDCOLUMNTOTALS))
                    {
                        eColumnOrd = ColumnOrd.thirdcol;
                    }

                    // Totals use TableSubstitution and its two extra lines, with totals set so
                    // DrawTableItem takes its wrap bits from TotalsTextWrap.
                    currentY -= DrawTableItem(
                        hDC,
                        passOne,
                        ref currentY,
                        TableSubstitution,
                        TableSubTotal2,
                        TableSubTotal3,
                        firstColumnPos,
                        secondColumnPos,
                        thirdColumnPos,
                        nNumColumns,
                        nRowHeight,
                        currentPage,
                        eColumnOrd,
                        ref crossRef,
                        ref textSearch, true);
                    yFrameEnd = Math.Min(currentY, yFrameEnd);
                }

                // The skip message is drawn below the items or totals whether or not data remains.
                DrawSkipMessage(
                    hDC,
                    ref currentY,
                    passOne,
                    nRowHeight,
                    currentPage,
                    renderEngine,
                    ref crossRef,
                    ref textSearch);

                // Bottom padding mirrors the top, 5 plus the frame inset; the original corners are
                // then restored.
                currentY -= (int)(5 + frameAdjust);
                LocationX = savedOriginalLocation.X;
                LocationY = savedOriginalLocation.Y;
                Location2X = savedOriginalLocation2.X;
                Location2Y = savedOriginalLocation2.Y;

                // The frame spans from the Y where this call started to the final currentY, inset
                // by half the pen width less one, and is drawn only if something was drawn outside
                // pass one.
                if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_FRAMED) && bWasDrawn && !passOne)
                {
                    IntPtr objPen = GDI32.SelectObject(hDC, ObjectPen);
                    IntPtr hOldBrush = GDI32.GetStockObject(DynamicDocumentConstants.NULLBRUSH);
                    GDI32.SelectObject(hDC, hOldBrush);
                    int frame = (int)Math.Max((FrameThickness / 2) - 1, 0);
                    GDI32.Rectangle(
                        hDC,
                        LocationX + frame,
                        startingY - frame,
                        Location2X - frame,
                        currentY + frame);
                    GDI32.SelectObject(hDC, objPen);
                }

                // Column dividers sit half a gutter left of the second and third columns, running
                // from the start Y to the lowest Y reached, and only when that lowest Y is below 0
                // and no empty text was shown.
                if (!p && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_SEPARATECOLUMNS) && bWasDrawn && !passOne && nNumColumns > 1 && yFrameEnd < 0)
                {
                    IntPtr objPen = GDI32.CreatePen(0, 1, 0);
                    IntPtr hOldPen = GDI32.SelectObject(hDC, objPen);

                    switch (nNumColumns)
                    {
                        case 2:
                            GDI32.MoveToEx(hDC, secondColumnPos - (int)(ColumnGutter / 2), startingY, IntPtr.Zero);
                            GDI32.LineTo(hDC, secondColumnPos - (int)(ColumnGutter / 2), yFrameEnd);
                            break;
                        case 3:
                            GDI32.MoveToEx(hDC, secondColumnPos - (int)(ColumnGutter / 2), startingY, IntPtr.Zero);
                            GDI32.LineTo(hDC, secondColumnPos - (int)(ColumnGutter / 2), yFrameEnd);
                            GDI32.MoveToEx(hDC, thirdColumnPos - (int)(ColumnGutter / 2), startingY, IntPtr.Zero);
                            GDI32.LineTo(hDC, thirdColumnPos - (int)(ColumnGutter / 2), yFrameEnd);
                            break;
                    }

                    GDI32.SelectObject(hDC, hOldPen);
                    GDI32.DeleteObject(objPen);
                }

                // 1 asks the caller to continue the table on the next page; -1 means the item
                // stream is exhausted.
                remaining = contRender ? 1 : -1;
                GDI32.SelectObject(hDC, hOldHandle);
            }
        }

        /// <summary>
        /// Line count of the first ChartData entry, which tables use as their skip message text; 0
        /// when ChartData is empty.
        /// </summary>
        public long GetSkipMessageLines()
        {
            long lines = 0;
            if (ChartData.Length > 0)
            {
                StringParser parser = new StringParser(ChartData[0].Value);
                lines = parser.GetSize();
            }

            return lines;
        }

        /// <summary>
        /// Consumes StreamItemSpacing from currentY and, with separate-data-lines set, returns the
        /// Y for a separator midway through that gap, using at least 3 units; otherwise returns 0,
        /// meaning no separator. Example: currentY 400 and spacing 6 give a separator at 397 and
        /// currentY 394.
        /// </summary>
        private int CheckInterItemSpace(ref int currentY)
        {
            int nSpaceWillUse = 0;
            int nSpaceNeeded = (int)this.StreamItemSpacing;
            if (FlagUtility.IsFlagSet(this.Attributes, (long)DynamicDocumentConstants.STATEMENTOBJECT_SEPARATEDATALINES))
            {
                if (nSpaceNeeded < 3)
                {
                    nSpaceNeeded = 3;
                }

                nSpaceWillUse = currentY - Math.Abs(nSpaceNeeded / 2);
            }

            currentY -= nSpaceNeeded;
            return nSpaceWillUse;
        }

        /// <summary>
        /// When the engine used a skip indicator, reserves one row per message line below currentY
        /// and, outside pass one, draws ChartData[0] there in ColorAttribute3.
        /// </summary>
        public void DrawSkipMessage(IntPtr hDC, ref int currentY, bool passOne, int ySize, int currentPage, StatementRenderingEngine renderEngine, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            if (renderEngine.UsedSkipIndicator)
            {
                if (ChartData.Length > 0)
                {
                    int nLines = (int)(ySize * GetSkipMessageLines());
                    if (nLines > 0)
                    {
                        if (!passOne)
                        {
                            string cszEntireMSG = ChartData[0].Value;
                            RECT tempSkipMsg = new RECT
                            {
                                Left = LocationX + 2,
                                Top = currentY,
                                Right = Location2X - 2,
                                Bottom = currentY - nLines
                            };
                            RECT rectSuppressMsg = tempSkipMsg;
                            // Bits 13 and 14 of Attributes choose the justification: 0 left, 1
                            // centre, 2 right, and 3 falls back to centre.
                            int nJustifyTechnic = (int)((Attributes & 0x6000) >> 13);
                            int nJustGoHere = (int)DTTextFormat.NoPrefix;
                            switch (nJustifyTechnic)
                            {
                                case 0:
                                    nJustGoHere |= DynamicDocumentConstants.DT_LEFT;
                                    break;

                                case 2:
                                    nJustGoHere |= DynamicDocumentConstants.DT_RIGHT;
                                    break;

                                case 1:
                                    nJustGoHere |= DynamicDocumentConstants.DT_CENTER;
                                    break;

                                default:
                                    nJustGoHere |= DynamicDocumentConstants.DT_CENTER;
                                    break;
                            }

                            GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute3, 16))));
                            GDI32.SetBkMode(
                                hDC,
                                FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);

                            CRDrawText(hDC, cszEntireMSG, ref rectSuppressMsg, Convert.ToUInt32(nJustGoHere), ref crossRef);

                            int deltaToMove = CalcJustifyDelta(hDC, cszEntireMSG, ref rectSuppressMsg, nJustGoHere);
                            TextSearchArea(hDC, cszEntireMSG, ref textSearch, new Point(LocationX + 2, currentY), currentPage, deltaToMove);
                        }

                        currentY -= nLines;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a one-unit horizontal line at separatorPos from the chosen column's start to the
        /// gutter before the next column, or to the right lead/trail gutter for the last column and
        /// for allcolumns.
        /// </summary>
        private void DrawLineItemSeparator(IntPtr hDC, int separatorPos, int firstColumn, int secondColumn, int thirdColumn, int columns, ColumnOrd eColumnPos)
        {
            IntPtr objPen = GDI32.CreatePen(0, 1, 0);
            IntPtr hOldPen = GDI32.SelectObject(hDC, objPen);

            int beginX = firstColumn;
            int endX = (int)(Location2X - LeadTrailGutter);
            switch (eColumnPos)
            {
                case ColumnOrd.secondcol:
                    beginX = secondColumn;
                    break;

                case ColumnOrd.thirdcol:
                    beginX = thirdColumn;
                    break;
            }

            switch (columns)
            {
                case 2:
                    if (eColumnPos == ColumnOrd.firstcol)
                    {
                        endX = (int)(secondColumn - ColumnGutter);
                    }

                    break;

                case 3:
                    if (eColumnPos == ColumnOrd.firstcol)
                    {
                        endX = (int)(secondColumn - ColumnGutter);
                    }
                    else if (eColumnPos == ColumnOrd.secondcol)
                    {
                        endX = (int)(thirdColumn - ColumnGutter);
                    }
                    break;
            }

            GDI32.MoveToEx(hDC, beginX, separatorPos, IntPtr.Zero);
            GDI32.LineTo(hDC, endX, separatorPos);
            GDI32.SelectObject(hDC, hOldPen);
            GDI32.DeleteObject(objPen);
        }

        /// <summary>
        /// Draws the column heading.
        /// </summary>
        /// <param name="hDC">Hardware device controller.</param>
        /// <param name="currentY">The current y value.</param>
        /// <param name="passOne">The flag to indicate one pass only.</param>
        /// <param name="xFirstColumn">The x value to start for the first column.</param>
        /// <param name="xSecondColumn">The x value to start for the second column.</param>
        /// <param name="xThirdColumn">The x value to start for the third column.</param>
        /// <param name="columns">The number of columns in the header.</param>
        /// <param name="currentPage">The current page being rendered.</param>
        /// <param name="crossRef">The struct that holds the cross reference information.</param>
        /// <param name="textSearch">The struct that holds the text search information.</param>
        public void DrawColumnHeadings(IntPtr hDC, ref int currentY, bool passOne, int xFirstColumn, int xSecondColumn, int xThirdColumn, int columns, int currentPage, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            // Nothing happens, and currentY does not move, unless the table has column headings.
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_COLHEADING))
            {
                IntPtr hOldHandle = GDI32.SelectObject(hDC, ColHeadingFont);
                GDI32.SetBkMode(
                    hDC,
                    FlagUtility.IsFlagSet(ColumnFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
                GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute2, 16))));
                Size sizeRect;
                sizeRect = default(Size);
                // Only the height is used; every heading row is as tall as the cached
                // column-heading font measurement.
                sizeRect.Height = GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_COLUMNHEADING);
                int lines = 1;
                int originalY = currentY;
                // The row count follows the substituted heading lines: a third line alone still
                // counts as three rows.
                if (ColumnHeaderSub2.Length > 0)
                {
                    lines = 2;
                }

                if (ColumnHeaderSub3.Length > 0)
                {
                    lines = 3;
                }

                // In pass one nothing is drawn, but currentY still moves by the rows plus 5 below.
                if (!passOne)
                {
                    int indent = 0;
                    for (int hit = 0; hit < lines; hit++)
                    {
                        string subText = string.Empty;
                        switch (hit)
                        {
                            case 0:
                                subText = SubColumnHeader;
                                break;
                            case 1:
                                subText = ColumnHeaderSub2;
                                indent = (int)(ColumnIndent & 0xFFFF);
                                break;
                            case 2:
                                subText = ColumnHeaderSub3;
                                indent = (int)((ColumnIndent >> 16) & 0xFFFF);
                                break;
                        }

                        List<InternalField> listFields = new List<InternalField>();
                        GetInternalColumnFields(subText, ref listFields, xFirstColumn, xSecondColumn, xThirdColumn, Location2X, columns, false, indent);

                        for (int i = 0; i < listFields.Count; i++)
                        {
                            InternalField field = listFields[i];
                            // The same heading fields are repeated in each table column, third
                            // first, so every column gets its own copy of the header.
                            if (columns == 3)
                            {
                                RECT rectOutput = new RECT
                                {
                                    Left = field.ThirdColumn,
                                    Top = originalY,
                                    Right = field.EndThirdColumn,
                                    Bottom = originalY - sizeRect.Height
                                };

                                CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);

                                int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                                TextSearchArea(hDC, field.Text, ref textSearch, new Point(field.ThirdColumn, originalY), currentPage, deltaForJustify);
                            }

                            if (columns == 2 || columns == 3)
                            {
                                RECT rectOutput = new RECT
                                {
                                    Left = field.SecondColumn,
                                    Top = originalY,
                                    Right = field.EndSecondColumn,
                                    Bottom = originalY - sizeRect.Height
                                };

                                CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);

                                int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                                TextSearchArea(hDC, field.Text, ref textSearch, new Point(field.SecondColumn, originalY), currentPage, deltaForJustify);
                            }

                            if (columns >= 1 && columns <= 3)
                            {
                                RECT rectOutput = new RECT
                                {
                                    Left = field.FirstColumn,
                                    Top = originalY,
                                    Right = field.EndFirstColumn,
                                    Bottom = originalY - sizeRect.Height
                                };

                                CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);

                                int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                                TextSearchArea(hDC, field.Text, ref textSearch, new Point(field.FirstColumn, originalY), currentPage, deltaForJustify);
                            }
                        }

                        originalY -= sizeRect.Height;
                    }
                }

                currentY -= ((sizeRect.Height * lines) + 5);
                GDI32.SelectObject(hDC, hOldHandle);
            }
        }

        private int DrawTableItem(IntPtr hDC, bool passOne, ref int currentY, string subText, string subtext2, string subText3, int xFirstColumn, int xSecondColumn, int xThirdColumn, int columns, int ySize, int currentPage, ColumnOrd eColumnOrd, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch, bool totals = false)
        {
            int retval = 0;
            RECT rectOutput;
            rectOutput = new RECT();
            List<InternalField> listFields = new List<InternalField>();

            // Pull information from the table information.
            int columns1Wrap = 0;
            int columns2Wrap = 0;
            bool wrappedText1 = false;
            bool wrappedText2 = false;
            if (!totals && !DebitFlag)
            {
                columns1Wrap = (int)(ItemTextWrap & 0xFFFF);
                columns2Wrap = (int)((ItemTextWrap >> 16) & 0xFFFF);
            }
            else if (!totals)
            {
                columns1Wrap = (int)(DebitTextWrap & 0xFFFF);
                columns2Wrap = (int)((DebitTextWrap >> 16) & 0xFFFF);
            }
            else
            {
                columns1Wrap = (int)(TotalsTextWrap & 0xFFFF);
                columns2Wrap = (int)((TotalsTextWrap >> 16) & 0xFFFF);
            }

            // A field set in both masks may wrap twice. Example: both masks holding 0b10 give
            // field 1 a wrap count of 2, allowing a third row.
            int columnsBothWrap = columns1Wrap & columns2Wrap;

            // Interpret the first line, break it down into fields.
            GetInternalColumnFields(subText, ref listFields, xFirstColumn, xSecondColumn, xThirdColumn, Location2X, columns);
            GDI32.SetBkMode(
                hDC,
                FlagUtility.IsFlagSet(this.ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);

            // Move through the fields we just created to make sure they'll fit.
            for (int i = 0; i < listFields.Count; i++)
            {
                int wrapCounter = 0;
                int compVal = 1 << i;
                if ((compVal & columns1Wrap) > 0)
                {
                    wrapCounter++;
                }

                if ((compVal & columnsBothWrap) > 0)
                {
                    wrapCounter++;
                }

                InternalField field = listFields[i];
                switch (eColumnOrd)
                {
                    case ColumnOrd.firstcol:
                        rectOutput.Left = field.FirstColumn;
                        rectOutput.Right = field.EndFirstColumn;
                        rectOutput.Top = currentY;
                        rectOutput.Bottom = currentY - ySize;
                        break;

                    case ColumnOrd.secondcol:
                        rectOutput.Left = field.SecondColumn;
                        rectOutput.Right = field.EndSecondColumn;
                        rectOutput.Top = currentY;
                        rectOutput.Bottom = currentY - ySize;
                        break;

                    case ColumnOrd.thirdcol:
                        rectOutput.Left = field.ThirdColumn;
                        rectOutput.Right = field.EndThirdColumn;
                        rectOutput.Top = currentY;
                        rectOutput.Bottom = currentY - ySize;
                        break;
                }

                // TabColors is indexed by field position, one hex OLE colour per field, so a line
                // with more fields than entries throws.
                GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(TabColors[i].Value, 16))));
                if (wrapCounter > 0)
                {
                    // Note: This routine does not support underlining.
                    DrawIndentedWrappedColumn(
                        hDC,
                        passOne,
                        ref field,
                        ref rectOutput,
                        ref wrappedText1,
                        ref wrappedText2,
                        true,
                        ySize,
                        wrapCounter,
                        ref crossRef,
                        ref textSearch,
                        currentPage);
                }
                else
                {
                    if (!passOne)
                    {
                        // Draw the first line.
                        CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);
                        int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                        TextSearchArea(hDC, field.Text, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
                    }
                }
            }

            // Clear out the first table information.
            listFields.Clear();
            retval += ySize;

            // Check and see if we have a second line to process.
            if (subtext2.Length > 0)
            {
                // Process the second line of table information.
                GetInternalColumnFields(subtext2, ref listFields, xFirstColumn, xSecondColumn, xThirdColumn, Location2X, columns, false, (int)(ColumnIndent & 0xFFFF));

                // Move through the fields we just created to print them.
                for (int i = 0; i < listFields.Count; i++)
                {
                    int wrapCounter = 0;
                    if (((1 << i) & columns2Wrap) > 0)
                    {
                        wrapCounter++;
                    }

                    InternalField field = listFields[i];
                    switch (eColumnOrd)
                    {
                        case ColumnOrd.firstcol:
                            rectOutput.Left = field.FirstColumn;
                            rectOutput.Right = field.EndFirstColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;

                        case ColumnOrd.secondcol:
                            rectOutput.Left = field.SecondColumn;
                            rectOutput.Right = field.EndSecondColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;

                        case ColumnOrd.thirdcol:
                            rectOutput.Left = field.ThirdColumn;
                            rectOutput.Right = field.EndThirdColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;
                    }

                    // Trailing whitespace is trimmed, and fields left empty are not drawn.
                    field.Text = field.Text.TrimEnd(Array.Empty<char>());
                    GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(TabColors[i].Value, 16))));
                    if (field.Text.Length > 0)
                    {
                        if (wrapCounter > 0)
                        {
                            // Note: This routine does not support underlining.
                            DrawIndentedWrappedColumn(
                                hDC,
                                passOne,
                                ref field,
                                ref rectOutput,
                                ref wrappedText1,
                                ref wrappedText2,
                                false,
                                ySize,
                                wrapCounter,
                                ref crossRef,
                                ref textSearch,
                                currentPage);
                        }
                        else
                        {
                            if (!passOne)
                            {
                                // Draw the first line.
                                CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);
                                int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                                TextSearchArea(hDC, field.Text, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
                            }
                        }
                    }
                }

                // Clear out the second table information.
                listFields.Clear();
                retval += ySize;
            }
            else if (wrappedText1)
            {
                // Create space for second level item wrap.
                retval += ySize;
            }

            // Check and see if we have a third line to process.
            if (subText3.Length > 0)
            {
                // Process the third line of table information.
                GetInternalColumnFields(subText3, ref listFields, xFirstColumn, xSecondColumn, xThirdColumn, Location2X, columns, false, (int)((ColumnIndent >> 16) & 0xFFFF));

                // Move through the fields we just created to print them.
                for (int i = 0; i < listFields.Count; i++)
                {
                    InternalField field = listFields[i];
                    switch (eColumnOrd)
                    {
                        case ColumnOrd.firstcol:
                            rectOutput.Left = field.FirstColumn;
                            rectOutput.Right = field.EndFirstColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;

                        case ColumnOrd.secondcol:
                            rectOutput.Left = field.SecondColumn;
                            rectOutput.Right = field.EndSecondColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;

                        case ColumnOrd.thirdcol:
                            rectOutput.Left = field.ThirdColumn;
                            rectOutput.Right = field.EndThirdColumn;
                            rectOutput.Top = currentY - retval;
                            rectOutput.Bottom = currentY - retval - ySize;
                            break;
                    }

                    field.Text = field.Text.TrimEnd(Array.Empty<char>());
                    if (!passOne && field.Text.Length > 0)
                    {
                        GDI32.SetTextColor(hDC, (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(TabColors[i].Value, 16))));

                        // Draw the first line.
                        CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef);
                        int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify);
                        TextSearchArea(hDC, field.Text, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
                    }
                }

                // Clear out the third table information.
                listFields.Clear();
                retval += ySize;
            }
            else if (wrappedText2)
            {
                // Create space for third level item wrap.
                retval += ySize;
            }

            return retval;
        }

        /// <summary>
        /// Draws the part of a field that fits the cell, then the remainder one row down with the
        /// wrap indent, and, for a line-1 field with a double wrap, a third part indented further.
        /// The wrapped flags tell DrawTableItem which following rows were used, and
        /// rectOutput.Bottom moves to the last row drawn.
        /// </summary>
        private void DrawIndentedWrappedColumn(IntPtr hDC, bool passOne, ref InternalField field, ref RECT rectOutput, ref bool wrapped1, ref bool wrapped2, bool firstLine, int ySize, int wrapColumn, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch, int currentPage)
        {
            RECT rectLocal = rectOutput;
            string firstOutput = String.Empty;
            string remainOutput = String.Empty;
            firstOutput = field.Text;
            bool remains = SplitTextWidth(hDC, rectLocal.Right - rectLocal.Left, ref firstOutput, ref remainOutput);
            if (!passOne)
            {
                CRDrawText(
                    hDC,
                    firstOutput,
                    ref rectLocal,
                    Convert.ToUInt32(field.Justify),
                    ref crossRef);
                int deltaForJustify = CalcJustifyDelta(hDC, firstOutput, ref rectLocal, field.Justify);
                TextSearchArea(hDC, firstOutput, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
            }

            if (remains)
            {
                int indentPixels = 0;
                if (firstLine)
                {
                    wrapped1 = true;
                    indentPixels = (int)(ColumnIndent & 0xFFFF);
                }
                else
                {
                    wrapped2 = true;
                    // Second-line wraps add the difference of the two ColumnIndent halves, because
                    // a line-2 cell already starts at the low-half indent. Example: low 8 and high
                    // 20 add 12.
                    indentPixels = (int)((ColumnIndent >> 16) & 0xFFFF) - (int)(ColumnIndent & 0xFFFF);
                }

                rectLocal.Top = rectLocal.Top - ySize;
                rectLocal.Bottom = rectLocal.Bottom - ySize;
                rectLocal.Left = rectLocal.Left + indentPixels;
                firstOutput = remainOutput;
                remainOutput = string.Empty;
                bool remains2 = SplitTextWidth(hDC, rectLocal.Right - rectLocal.Left, ref firstOutput, ref remainOutput);
                if (!passOne)
                {
                    CRDrawText(
                        hDC,
                        firstOutput,
                        ref rectLocal,
                        Convert.ToUInt32(field.Justify),
                        ref crossRef);
                    int deltaForJustify = CalcJustifyDelta(hDC, firstOutput, ref rectLocal, field.Justify);
                    TextSearchArea(hDC, firstOutput, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
                }

                // A third part is drawn only for line-1 fields with a wrap count above 1; any text
                // still left after it is not drawn.
                if (remains2 && firstLine && wrapColumn > 1)
                {
                    wrapped2 = true;
                    indentPixels = (int)((ColumnIndent >> 16) & 0xFFFF) - (int)(ColumnIndent & 0xFFFF);
                    rectLocal.Top = rectLocal.Top - ySize;
                    rectLocal.Bottom = rectLocal.Bottom - ySize;
                    rectLocal.Left = rectLocal.Left + indentPixels;
                    firstOutput = remainOutput;
                    remainOutput = string.Empty;
                    SplitTextWidth(hDC, rectLocal.Right - rectLocal.Left, ref firstOutput, ref remainOutput);
                    if (!passOne)
                    {
                        CRDrawText(
                            hDC,
                            firstOutput,
                            ref rectLocal,
                            Convert.ToUInt32(field.Justify),
                            ref crossRef);
                        int deltaForJustify = CalcJustifyDelta(hDC, firstOutput, ref rectLocal, field.Justify);
                        TextSearchArea(hDC, firstOutput, ref textSearch, new Point(rectOutput.Left, rectOutput.Top), currentPage, deltaForJustify);
                    }
                }

                rectOutput.Bottom = rectLocal.Bottom;
            }
        }

        /// <summary>
        /// Grows the text one character at a time, measuring each prefix, and at the first overflow
        /// cuts back to the last whitespace. Returns true with text holding the fitting part and
        /// remain the trimmed rest; when everything fits, or no whitespace is found after position
        /// 0, text is unchanged and false is returned.
        /// </summary>
        private bool SplitTextWidth(IntPtr hDC, int workingWidth, ref string text, ref string remain)
        {
            bool hasRemainder = false;
            int len = text.Length;
            if (len > 0)
            {
                char[] newChar = new char[len + 1];

                int splitPos = -1;
                int newLen = -1;
                for (int i = 0; i < len; i++)
                {
                    char[] sentChars = new char[2];
                    sentChars[0] = text[i];
                    sentChars[1] = '\0';
                    newChar[i] = sentChars[0];
                    // newChar starts zeroed, so the first '\0' marks the end of the prefix built
                    // so far.
                    int position = Array.IndexOf(newChar, '\0');
                    string textCompare = new string(
                        newChar,
                        0,
                        position < 0
                            ? newChar.Length
                            : position);
                    IntPtr unmanagedPointer = IntPtr.Zero;
                    unmanagedPointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                                       System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                    GDI32.GetTextExtentPoint32(hDC, textCompare, textCompare.Length, unmanagedPointer);
                    Size sizeRect1 = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(unmanagedPointer, typeof(Size));
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(unmanagedPointer);
                    if (sizeRect1.Width > workingWidth)
                    {
                        newChar[i] = '\0';
                        newLen = i - 1;
                        splitPos = newLen;
                        if (Char.IsWhiteSpace(sentChars[0]))
                        {
                            break;
                        }

                        while (splitPos > -1 && !Char.IsWhiteSpace(newChar[splitPos]))
                        {
                            newChar[splitPos] = '\0';
                            splitPos--;
                        }

                        break;
                    }
                }

                // Example: if "pay n" fits but "pay no" does not, the cut backs up to the space,
                // leaving text "pay" and remain "now".
                if (splitPos > 0)
                {
                    remain = text.Substring(splitPos + 1);
                    remain = remain.TrimStart(Array.Empty<char>());
                    int position = Array.IndexOf(newChar, '\0');
                    text = new string(
                        newChar,
                        0,
                        position < 0
                            ? newChar.Length
                            : position);
                    text = text.TrimEnd(Array.Empty<char>());

                    hasRemainder = remain.Length > 0 ? true : false;
                }
            }

            return hasRemainder;
        }

        private long GetTableItemRows()
        {
            long rows = 1;
            if (TableSubLine2.Length > 0 || (ItemTextWrap & 0xFFFF) > 0 || (DebitTextWrap & 0xFFFF) > 0)
            {
                rows++;
            }

            if (TableSubLine3.Length > 0 || ((ItemTextWrap >> 16) & 0xFFFF) > 0 || ((DebitTextWrap >> 16) & 0xFFFF) > 0)
            {
                rows++;
            }

            return rows;
        }

        /// <summary>
        /// Rows the totals may need, counted the same way from TableSubTotal2, TableSubTotal3 and
        /// TotalsTextWrap.
        /// </summary>
        private long GetTableTotalRows()
        {
            long rows = 1;
            if (TableSubTotal2.Length > 0 || (TotalsTextWrap & 0xFFFF) > 0)
            {
                rows++;
            }

            if (TableSubTotal3.Length > 0 || ((TotalsTextWrap >> 16) & 0xFFFF) > 0)
            {
                rows++;
            }

            return rows;
        }

        /// <summary>
        /// Draws SubTableHeader across the full layout width, then moves currentY down by the
        /// heading height plus 5, even in pass one; without a heading nothing moves.
        /// </summary>
        public void DrawTableHeading(IntPtr hDC, ref int currentY, bool passOne, int currentPage, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTTABLE_HAS_HEADING))
            {
                IntPtr handle1 = GDI32.SelectObject(hDC, ObjHeadingFont);
                GDI32.SetBkMode(
                    hDC,
                    FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);
                GDI32.SetTextColor(
                    hDC,
                    (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
                if (!passOne)
                {
                    int nJustifyType = 0;
                    // Bits 10 and 11 of Attributes choose the justification: 1 centre, 2 right,
                    // anything else left.
                    int nJustifyAttrib = (int)((Attributes >> 10) & 0x0003);
                    RECT textOutject = new RECT
                    {
                        Left = LocationX,
                        Top = currentY,
                        Right = Location2X,
                        Bottom = currentY - GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_OBJECTHEADING)
                    };

                    switch (nJustifyAttrib)
                    {
                        case 1:
                            nJustifyType = DynamicDocumentConstants.DT_CENTER;
                            break;
                        case 2:
                            nJustifyType = DynamicDocumentConstants.DT_RIGHT;
                            break;
                    }

                    CRDrawText(hDC, this.SubTableHeader, ref textOutject, Convert.ToUInt32(nJustifyType | (int)DTTextFormat.NoClip), ref crossRef);
                    int deltaToMove = CalcJustifyDelta(hDC, this.SubTableHeader, ref textOutject, nJustifyType);
                    TextSearchArea(hDC, this.SubTableHeader, ref textSearch, new Point(LocationX, currentY), currentPage, deltaToMove);
                }

                GDI32.SelectObject(hDC, handle1);
                currentY -= (GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_OBJECTHEADING) + 5);
            }
        }

        /// <summary>
        /// POSTNET takes priority when both barcode attributes are set; false means no barcode, so
        /// the caller draws text instead.
        /// </summary>
        public bool DrawBarcode(IntPtr hDC)
        {
            bool fBarcode = true;
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_POSTNET))
            {
                DrawPostnetBarcode(hDC);
            }
            else if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_3OF9))
            {
                DrawCode39Barcode(hDC);
            }
            else
            {
                fBarcode = false;
            }

            return fBarcode;
        }
        /// <summary>
        /// Draws a POSTNET bar sequence from the digits of SubstitutionText with a 2-unit black
        /// pen: a frame bar at each end and five bars per digit, looked up in digitCodes by digit
        /// value, with a check digit for 5, 9 or 11 digits.
        /// </summary>
        public void DrawPostnetBarcode(IntPtr hDC)
        {
            string[] digitCodes =
            {
                "11...", "...11", "..1.1", "..11.", ".1..1",
                ".1.1.", ".11..", "1...1", "1..1.", "1.1.."
            };

            string substitutionText = SubstitutionText;
            for (int iii = substitutionText.Length - 1; iii > -1; iii--)
            {
                if (!Char.IsDigit(substitutionText[iii]))
                {
                    substitutionText = substitutionText.Remove(iii, 1);
                }
            }

            /* Number of digits in barcode	Postnet Barcode	Add Correction Digit */
            bool correctionDigit = false;

            // Lengths 5, 9 and 11 get a computed check digit, 6, 10 and 12 are drawn as given, and
            // every other length draws nothing.
            int len = substitutionText.Length;

            switch (len)
            {
                case 5:
                case 9:
                case 11:
                    {
                        correctionDigit = true;
                    }

                    break;

                case 6:
                case 10:
                case 12:
                    {
                        correctionDigit = false;
                    }

                    break;

                /* This barcode code type only supports 5, 6, 9, 10, 11 and 12 digit barcodes */
                default:
                    {
                        return;
                    }
            }

            // Create a 2 pixel thick solid pen.
            LOGBRUSH defLogBrush;
            defLogBrush = default(LOGBRUSH);
            defLogBrush.lbStyle = GDIBrushStyle.Solid;
            defLogBrush.lbColor = Convert.ToUInt32(ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_BLACK));
            defLogBrush.lbHatch = GDIHatchStyle.HorizontalHatch;
            IntPtr objPen = GDI32.ExtCreatePen(
                0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
                2,
                ref defLogBrush,
                0,
                null);

            IntPtr hOldPen = GDI32.SelectObject(hDC, objPen);

            // Bars rise from 15 units below LocationY: 12 units for a '1' element and 5 for any
            // other, spaced 5 apart.
            int shortLines = 12;
            int longLines = 5;
            int lineSeperation = 5;
            int y = LocationY - 15;
            int x = LocationX + 5;
            int dd = 0;

            // Always place bars at left and right ends.
            GDI32.MoveToEx(hDC, x, y, IntPtr.Zero);
            GDI32.LineTo(hDC, x, y + shortLines);

            x += lineSeperation;

            string digit = null;
            for (int i = 0; i < len; i++)
            {
                // The digit value is the character code minus '0'; dd sums the digits for the
                // check digit.
                int tempAscii = ((int)substitutionText[i]) - 48;

                dd += tempAscii;

                digit = digitCodes[tempAscii];

                for (int iii = 0; iii < 5; iii++)
                {
                    char c = digit[iii];

                    GDI32.MoveToEx(hDC, x, y, IntPtr.Zero);
                    if (c == '1')
                    {
                        GDI32.LineTo(hDC, x, y + shortLines);
                    }
                    else
                    {
                        GDI32.LineTo(hDC, x, y + longLines);
                    }

                    x += lineSeperation;
                }
            }

            if (correctionDigit)
            {
                int tempDD = 0;

                // The check digit brings the digit sum up to the next multiple of 10. Example:
                // 1+2+3+4+5 = 15 gives check digit 5.
                while ((dd % 10) != 0)
                {
                    dd += 1;
                    tempDD += 1;
                }

                digit = digitCodes[tempDD];

                for (int i = 0; i < 5; i++)
                {
                    char c = digit[i];

                    GDI32.MoveToEx(hDC, x, y, IntPtr.Zero);
                    if (c == '1')
                    {
                        GDI32.LineTo(hDC, x, y + shortLines);
                    }
                    else
                    {
                        GDI32.LineTo(hDC, x, y + longLines);
                    }

                    x += lineSeperation;
                }
            }

            GDI32.MoveToEx(hDC, x, y, IntPtr.Zero);
            GDI32.LineTo(hDC, x, y + shortLines);
            GDI32.SelectObject(hDC, hOldPen);
            GDI32.DeleteObject(objPen);
        }

        /// <summary>
        /// Filters SubstitutionText to the characters GetCode39CharCode maps, other than the '*'
        /// delimiter, upper-cases it and draws vertically or horizontally; an empty result draws
        /// nothing.
        /// </summary>
        public void DrawCode39Barcode(IntPtr hDC)
        {
            string[] digitCodes =
            {
                "nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw",
                "wnnwwnnnn", "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn",
                "wnnnnwnnw", "nnwnnwnnw", "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn",
                "nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn", "nnwnnwwnn", "nnnnwwwnn",
                "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww", "wnnnwnnwn",
                "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn",
                "wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn",
                "nwwnwnnnn", "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn",
                "nwnwnnnwn", "nwnnnwnwn", "nnnwnwnwn", "nwnnwnwnn"
            };

            string substitutionText = SubstitutionText;

            // Clean the string (in case we don't have the correct characters)
            for (int iii = substitutionText.Length - 1; iii > -1; iii--)
            {
                if (!Char.IsLetter(substitutionText[iii]) && !Char.IsDigit(substitutionText[iii]) && "-. $/+%".IndexOf(substitutionText[iii]) < 0)
                {
                    substitutionText = substitutionText.Remove(iii, 1);
                }
            }

            if (substitutionText.Length == 0)
            {
                return;
            }

            substitutionText = substitutionText.ToUpper();

            /* Rather check for DD_BAR_VERTICAL, but cross-component consistency is better */
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_VERTICAL))
            {
                DrawCode39Vertical(hDC, digitCodes, ref substitutionText);
            }
            else
            {
                DrawCode39Horizontal(hDC, digitCodes, ref substitutionText);
            }
        }

        /// <summary>
        /// Maps a character to its index in digitCodes: digits 0-9, letters from 10, the seven
        /// symbols at 36-42 and '*' at 43; anything else is -1, which the drawing loops skip.
        /// Example: 'C' gives 12.
        /// </summary>
        private int GetCode39CharCode(char chChar)
        {
            int lRetVal = -1;

            if (Char.IsDigit(chChar))
            {
                lRetVal = (int)chChar - 48;
            }
            else if (Char.IsLetter(chChar))
            {
                lRetVal = (int)chChar - 65 + 10; // 10 digit, offset is 65
            }
            else
            {
                switch (chChar)
                {
                    case '-':
                        {
                            lRetVal = 36;
                            break;
                        }

                    case '.':
                        {
                            lRetVal = 37;
                            break;
                        }

                    case ' ':
                        {
                            lRetVal = 38;
                            break;
                        }

                    case '$':
                        {
                            lRetVal = 39;
                            break;
                        }

                    case '/':
                        {
                            lRetVal = 40;
                            break;
                        }

                    case '+':
                        {
                            lRetVal = 41;
                            break;
                        }

                    case '%':
                        {
                            lRetVal = 42;
                            break;
                        }

                    case '*':
                        {
                            lRetVal = 43;
                            break;
                        }
                }
            }

            return lRetVal;
        }

        /// <summary>
        /// Lays the barcode out along Y: each bar is a horizontal stroke as wide as the bar area
        /// and the start moves down by each element's height. Optional text is drawn rotated beside
        /// the bars.
        /// </summary>
        public void DrawCode39Vertical(IntPtr hDC, string[] digitCodes, ref string data)
        {
            RECT rectOutput;
            rectOutput = new RECT();
            // GetBarcodeSize supplies the box and also rewrites Location2X and Location2Y.
            GetBarcodeSize(hDC, ref rectOutput);

            // Each barcode character consists of 9 elements numbered (starting at 1)
            // 1,3,5,7 and 9 are bars, 2,4,6 and 8 are spaces

            string strData = data;

            IntPtr hOldHandle = IntPtr.Zero;
            int nTextHeight = 0;
            int nTextWidth = 0;
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT))
            {
                hOldHandle = GDI32.SelectObject(hDC, ObjectFont);
                IntPtr Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                GDI32.GetTextExtentPoint32(
                    hDC,
                    strData,
                    strData.Length,
                    Lp);
                Size tSize = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(Lp, typeof(Size));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);

                nTextHeight = Math.Abs(tSize.Height);
                nTextWidth = Math.Abs(tSize.Width);
                GDI32.SelectObject(hDC, hOldHandle);
            }

            // Bars start 5 units in, or after the text height plus 5 when bar text is shown, and
            // leave room on the far side.
            int barLeftPos = rectOutput.Left + ((FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT) ? nTextHeight + 5 : 5));
            int barWidth = Math.Abs(rectOutput.Right - rectOutput.Left) - (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT) ? (nTextHeight + 10) : 10); // space on both sides
            int barBottomPos = rectOutput.Top - 10; // Space on top
            POINT[] tempStartPoint = { new POINT(barLeftPos, barBottomPos) };
            // Positions are converted to device units before MM_TEXT is set, so the pixel-based
            // loop starts at the right place.
            GDI32.LPtoDP(hDC, tempStartPoint, 1);
            POINT[] tempBarSize = { new POINT(barWidth, 0) };
            GDI32.LPtoDP(hDC, tempBarSize, 1);
            POINT startPoint = tempStartPoint[0];
            POINT barSize = tempBarSize[0];

            // In MM_TEXT one logical unit is one device pixel, so element sizes computed from dots
            // per inch apply directly.
            GDI32.SetMapMode(hDC, (int)DynamicDocumentConstants.MapMode.MM_TEXT);
            float ydpi = GDI32.GetDeviceCaps(hDC, DynamicDocumentConstants.LOGPIXELSY);
            LOGBRUSH defLogBrush;
            defLogBrush = default(LOGBRUSH);
            defLogBrush.lbStyle = GDIBrushStyle.Solid;
            defLogBrush.lbColor = Convert.ToUInt32(ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_BLACK));
            defLogBrush.lbHatch = GDIHatchStyle.HorizontalHatch;

            // The pen named big has the narrow width, YDimension times dpi, and small the wide
            // width multiplied by WideMultiple.
            IntPtr big = GDI32.ExtCreatePen(
            0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
            Convert.ToUInt32(Math.Ceiling((float)YDimension * ydpi)),
            ref defLogBrush,
            0,
            null);

            IntPtr small = GDI32.ExtCreatePen(
            0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
            Convert.ToUInt32(Math.Ceiling((float)YDimension * (float)WideMultiple * ydpi)),
            ref defLogBrush,
            0,
            null);

            IntPtr hOldPen = GDI32.SelectObject(hDC, big);

            // Start and stop asterisks are added to data, and the caller's string changes through
            // ref.
            data = data.Insert(0, "*"); // Begin and... 
            data += "*"; // end character.

            for (int i = 0; i < data.Length; i++)
            {
                int charCode = GetCode39CharCode(data[i]);

                if (charCode > -1 && charCode < 44)
                {
                    string digit = digitCodes[charCode];

                    for (int j = 0; j < 9; j++)
                    {
                        char c = digit[j];
                        // Each element is narrow unless its code is 'w'; odd positions are gaps
                        // that only advance.
                        int jHeight = (int)Math.Ceiling((float)YDimension * ydpi);

                        if (j % 2 == 1) /* Spaces only advance the position. */
                        {
                            if (c == 'w')
                            {
                                jHeight = (int)Math.Ceiling((float)YDimension * (float)WideMultiple * ydpi);
                            }
                        }
                        else
                        {
                            if (c == 'w')
                            {
                                jHeight = (int)Math.Ceiling((float)YDimension * (float)WideMultiple * ydpi);
                                GDI32.SelectObject(hDC, small);
                            }
                            else
                            {
                                GDI32.SelectObject(hDC, big);
                            }

                            POINT globalStart = new POINT(startPoint.X, startPoint.Y);
                            // The stroke runs through the middle of its element, so the pen's
                            // width fills the element.
                            globalStart.Y += (int)Math.Ceiling(jHeight / 2f);
                            GDI32.MoveToEx(hDC, globalStart.X, globalStart.Y, IntPtr.Zero);
                            GDI32.LineTo(hDC, globalStart.X + barSize.X, globalStart.Y);
                        }

                        startPoint.Y += jHeight;
                    }

                    // An inter-character gap follows every character, including the stop
                    // character.
                    startPoint.Y += (int)Math.Ceiling((float)InterGap * ydpi);
                }
            }

            GDI32.SelectObject(hDC, hOldPen);
            GDI32.DeleteObject(small);
            GDI32.DeleteObject(big);
            GDI32.SetMapMode(hDC, 4); // MM_LOENGLISH
            // Bar text uses a copy of the object font rotated 90 degrees, placed left of the bars
            // and centred along the barcode's length.
            if (strData.Length > 0 && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT))
            {
                LOGFONT lf = default(LOGFONT);
                lf.Height = 0 - (int)ObjectFontSize;
                lf.Width = 0;
                lf.Escapement = 900;
                lf.Orientation = 900;
                lf.Weight = DynamicDocumentConstants.NORMALFONT;
                lf.Italic = Convert.ToByte(0);
                lf.Underline = Convert.ToByte(0);
                lf.StrikeOut = Convert.ToByte(0);
                lf.CharSet = Convert.ToByte(DynamicDocumentConstants.FontCharSet.DEFAULT_CHARSET);
                lf.OutPrecision = Convert.ToByte(DynamicDocumentConstants.FontOutPrecision.OUT_TT_PRECIS);
                lf.ClipPrecision = Convert.ToByte(DynamicDocumentConstants.FontClipPrecision.CLIP_DEFAULT_PRECIS);
                lf.Quality = Convert.ToByte(DynamicDocumentConstants.FontQuality.PROOF_QUALITY);
                lf.PitchAndFamily = Convert.ToByte(DynamicDocumentConstants.FontPitch.DEFAULT_PITCH);
                lf.FaceName = ObjectFontName;
                IntPtr Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                System.Runtime.InteropServices.Marshal.SizeOf(lf));
                System.Runtime.InteropServices.Marshal.StructureToPtr(lf, Lp, true);
                IntPtr handle1 = GDI32.CreateFontIndirect(Lp);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);

                hOldHandle = GDI32.SelectObject(hDC, handle1);
                int barTextLeft = rectOutput.Left + nTextHeight;
                int barTextBottom = rectOutput.Top - (int)((Math.Abs(rectOutput.Top - rectOutput.Bottom) - nTextWidth) / 2f);

                GDI32.SetTextColor(
                    hDC,
                    (uint)ColorTranslator.ToWin32(System.Drawing.Color.Black));
                GDI32.TextOutW(
                    hDC,
                    barTextLeft,
                    barTextBottom,
                    strData,
                    strData.Length);
                GDI32.SelectObject(hDC, hOldHandle);
                GDI32.DeleteObject(handle1);
            }
        }
        /// <summary>
        /// Horizontal counterpart: each bar is a vertical stroke of the bar height and the start
        /// advances along X; bar text in ObjectFont is centred under the bars.
        /// </summary>
        public void DrawCode39Horizontal(IntPtr hDC, string[] digitCodes, ref string data)
        {
            RECT rectOutput;
            rectOutput = new RECT();
            GetBarcodeSize(hDC, ref rectOutput);
            // Each barcode character consists of 9 elements numbered (starting at 1)
            // 1,3,5,7 and 9 are bars, 2,4,6 and 8 are spaces
            string strData = data;
            IntPtr hOldBrush = IntPtr.Zero;
            int nTextHeight = 0;
            int nTextWidth = 0;
            if (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT))
            {
                hOldBrush = GDI32.SelectObject(hDC, ObjectFont);
                IntPtr Lp = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));
                GDI32.GetTextExtentPoint32(
                    hDC,
                    strData,
                    strData.Length,
                    Lp);
                Size tSize = (Size)System.Runtime.InteropServices.Marshal.PtrToStructure(Lp, typeof(Size));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(Lp);

                nTextHeight = Math.Abs(tSize.Height);
                nTextWidth = Math.Abs(tSize.Width);
            }

            // Bars sit 5 units above the bottom, or above the text plus 5, with a 5-unit top
            // margin and 10 units on the left.
            int barBottomPos = rectOutput.Bottom + ((FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT)) ? (nTextHeight + 5) : 5);
            int barHeight = Math.Abs(rectOutput.Top - rectOutput.Bottom) - (FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT) ? (10 + nTextHeight) : 10); // space on both sides
            int barLeftPos = rectOutput.Left + 10; // Space on the left
            POINT[] tempStartPoint = { new POINT(barLeftPos, barBottomPos) };
            GDI32.LPtoDP(hDC, tempStartPoint, 1);
            POINT[] tempBarSize = { new POINT(0, barHeight) };
            GDI32.LPtoDP(hDC, tempBarSize, 1);
            POINT startPoint = tempStartPoint[0];
            POINT barSize = tempBarSize[0];

            // The DC is switched to MM_TEXT only after the logical-to-device conversions above,
            // and set back once the bars are drawn.
            GDI32.SetMapMode(hDC, (int)DynamicDocumentConstants.MapMode.MM_TEXT);
            float xdpi = GDI32.GetDeviceCaps(hDC, DynamicDocumentConstants.LOGPIXELSX);
            LOGBRUSH defLogBrush;
            defLogBrush = default(LOGBRUSH);
            defLogBrush.lbStyle = GDIBrushStyle.Solid;
            defLogBrush.lbColor = Convert.ToUInt32(ColorTranslator.ToWin32(DynamicDocumentConstants.COLOR_BLACK));
            defLogBrush.lbHatch = GDIHatchStyle.HorizontalHatch;

            IntPtr big = GDI32.ExtCreatePen(
            0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
            Convert.ToUInt32(Math.Ceiling((float)XDimension * xdpi)),
            ref defLogBrush,
            0,
            null);

            IntPtr small = GDI32.ExtCreatePen(
            0x00010200u, // PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_SOLID
            Convert.ToUInt32(Math.Ceiling((float)XDimension * (float)WideMultiple * xdpi)),
            ref defLogBrush,
            0,
            null);

            IntPtr hOldPen = GDI32.SelectObject(hDC, big);

            data = data.Insert(0, "*"); // Begin and... 
            data += "*"; // end character.

            for (int i = 0; i < data.Length; i++)
            {
                int charCode = GetCode39CharCode(data[i]);

                if (charCode > -1 && charCode < 44)
                {
                    string digit = digitCodes[charCode];

                    for (int j = 0; j < 9; j++)
                    {
                        char c = digit[j];
                        int jWidth = (int)Math.Ceiling((float)XDimension * xdpi);

                        if (j % 2 == 1) /* Spaces only advance the position. */
                        {
                            if (c == 'w')
                            {
                                jWidth = (int)Math.Ceiling((float)XDimension * (float)WideMultiple * xdpi);
                            }
                        }
                        else
                        {
                            if (c == 'w')
                            {
                                jWidth = (int)Math.Ceiling((float)XDimension * (float)WideMultiple * xdpi);
                                GDI32.SelectObject(hDC, small);
                            }
                            else
                            {
                                GDI32.SelectObject(hDC, big);
                            }

                            POINT globalStart = new POINT(startPoint.X, startPoint.Y);
                            globalStart.X += (int)Math.Ceiling(jWidth / 2f);
                            GDI32.MoveToEx(hDC, globalStart.X, globalStart.Y, IntPtr.Zero);
                            GDI32.LineTo(hDC, globalStart.X, globalStart.Y - barSize.Y);
                        }

                        startPoint.X += jWidth;
                    }

                    startPoint.X += (int)Math.Ceiling((float)InterGap * xdpi);
                }
            }

            GDI32.SelectObject(hDC, hOldPen);
            GDI32.DeleteObject(small);
            GDI32.DeleteObject(big);
            GDI32.SetMapMode(hDC, 4); // MM_LOENGLISH
            if (strData.Length > 0 && FlagUtility.IsFlagSet(Attributes, DynamicDocumentConstants.STATEMENTOBJECT_WITHBARTEXT))
            {
                int barTextLeft = rectOutput.Left + (int)(Math.Abs(rectOutput.Right - rectOutput.Left - nTextWidth) / 2f);
                int barTextBottom = rectOutput.Bottom + nTextHeight;

                GDI32.SetTextColor(
                    hDC,
                    (uint)ColorTranslator.ToWin32(System.Drawing.Color.Black));
                GDI32.TextOutW(
                    hDC,
                    barTextLeft,
                    barTextBottom,
                    strData,
                    strData.Length);
            }

            // ObjectFont is selected only when bar text is shown; the old font is restored here
            // after the text is drawn.
            if (hOldBrush != IntPtr.Zero)
            {
                GDI32.SelectObject(hDC, hOldBrush);
            }
        }

        /// <summary>
        /// Draws each parsed line of SubstitutionText in ObjectFont, split at [tab markers into
        /// fields between LocationX and Location2X, one font height per line, passing every field
        /// to cross-reference and search.
        /// </summary>
        public void DrawExternText(IntPtr hDC, long supportColor, int currentPage, int totalPages, ref DYNCROSSREFINFO crossRef, ref DYNTEXTSEARCHINFO textSearch)
        {
            Point posCurrent = new Point(LocationX, LocationY);
            int extentRight = Location2X;

            GDI32.SelectObject(hDC, ObjectFont);
            GDI32.SetTextColor(
                hDC,
                (uint)ColorTranslator.ToWin32(ColorTranslator.FromOle(Convert.ToInt32(ColorAttribute1, 16))));
            GDI32.SetBkMode(
                hDC,
                FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_TRANSPARENTTEXT) ? DynamicDocumentConstants.TRANSPARENT : DynamicDocumentConstants.OPAQUE);

            // With the bottom-up bit, fields also get word breaking, so CRDrawText's auto-expand
            // makes them taller; otherwise only their width expands. Lines still advance by one
            // font height either way.
            if (FlagUtility.IsFlagSet(ObjectFontAttrib, DynamicDocumentConstants.FONT_BOTTOMUP))
            {
                int nHeight = 0;
                StringParser parser = new StringParser(SubstitutionText);
                for (int i = 0; i < parser.GetSize(); i++)
                {
                    List<InternalField> listFields = new List<InternalField>();
                    nHeight = GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_OBJECT);
                    string tempString = parser.GetAt(i);
                    GetInternalColumnFields(tempString, ref listFields, posCurrent.X, 0, 0, extentRight, 1, true);
                    for (int j = 0; j < listFields.Count; j++)
                    {
                        InternalField field = listFields[j];
                        // The height argument reduces to -nHeight, a downward extent of one line.
                        var rectOutput = RECT.FromRectangle(new System.Drawing.Rectangle(
                            field.FirstColumn,
                            posCurrent.Y,
                            field.EndFirstColumn - field.FirstColumn,
                            posCurrent.Y - nHeight - posCurrent.Y));
                        CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify) | (uint)DTTextFormat.WordBreak, ref crossRef, true);
                        int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify | (int)DTTextFormat.WordBreak);
                        TextSearchArea(hDC, field.Text, ref textSearch, new Point(field.FirstColumn, posCurrent.Y), currentPage, deltaForJustify);
                    }

                    posCurrent.Y = posCurrent.Y - nHeight;
                }
            }
            else
            {
                int nHeight = 0;
                StringParser parser = new StringParser(SubstitutionText);
                for (int i = 0; i < parser.GetSize(); i++)
                {
                    List<InternalField> listFields = new List<InternalField>();
                    nHeight = GetFontSize(hDC, DynamicDocumentConstants.FONTINDENT_OBJECT);
                    string tempString = parser.GetAt(i);
                    GetInternalColumnFields(tempString, ref listFields, posCurrent.X, 0, 0, extentRight, 1, true);
                    for (int j = 0; j < listFields.Count; j++)
                    {
                        InternalField field = listFields[j];
                        var rectOutput = RECT.FromRectangle(new System.Drawing.Rectangle(
                            field.FirstColumn,
                            posCurrent.Y,
                            field.EndFirstColumn - field.FirstColumn,
                            posCurrent.Y - nHeight - posCurrent.Y));
                        CRDrawText(hDC, field.Text, ref rectOutput, Convert.ToUInt32(field.Justify), ref crossRef, true);
                        int deltaForJustify = CalcJustifyDelta(hDC, field.Text, ref rectOutput, field.Justify | (int)DTTextFormat.WordBreak);
                        TextSearchArea(hDC, field.Text, ref textSearch, new Point(field.FirstColumn, posCurrent.Y), currentPage, deltaForJustify);
                    }

                    posCurrent.Y = posCurrent.Y - nHeight;
                }
            }
        }

        /// <summary>
        /// Decodes ImageData from Base64 and renders it stretched to the layout box; one-bit images
        /// use SRCAND so their white areas leave the page showing, others SRCCOPY. Nothing is drawn
        /// when ImageDataSize is not positive.
        /// </summary>
        public void DrawStaticImage(IntPtr hDC, int bitDepth)
        {
            int nWidth = Math.Abs(Location2X - LocationX);
            int nHeight = Math.Abs(Location2Y - LocationY);

            if (ImageDataSize > 0)
            {
                byte[] aByte = System.Convert.FromBase64String(this.ImageData);

                if (aByte.Length > 0)
                {
                    using (var hyImage = Meldanix.Drawing.Image.FromMemory(aByte, 0))
                    {
                        if (hyImage != null)
                        {
                            if (hyImage.OriginalBitsPerPixel == Meldanix.Drawing.BitDepth.ONEBPP)
                            {
                                hyImage.SetRasterOp(GDIRasterOpCode.SRCAND);
                                hyImage.RenderToDevice(hDC, LocationX, LocationY, nWidth, nHeight);
                            }
                            else
                            {
                                hyImage.SetRasterOp(GDIRasterOpCode.SRCCOPY);
                                hyImage.RenderToDevice(hDC, LocationX, LocationY, nWidth, nHeight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For pinned objects, builds a mask of page conditions for this page and returns whether
        /// it shares any bit with ExtendedPinning; unpinned objects return false. Example: page 2
        /// of 5 sets 0x2, 0x4 and 0x10; page 1 of 1 sets 0x1, 0x8 and 0x20.
        /// </summary>
        public bool ExGetPinned(int nPage, int totalPages)
        {
            bool bRetVal = Pinned;
            if (bRetVal == true)
            {
                int nCalcExtendedValue = 0;
                if (nPage == 1)
                {
                    nCalcExtendedValue |= 0x00000001; /* First page rendered */
                    if (totalPages > 1)
                    {
                        nCalcExtendedValue |= 0x00000040; /* NOT First and the same as last page rendered */
                    }
                }

                if (nPage == 2 && nPage < totalPages)
                {
                    nCalcExtendedValue |= 0x00000002; /* Second page rendered */
                }

                if (nPage > 1 && nPage < totalPages)
                {
                    nCalcExtendedValue |= 0x00000004; /* Never the first page or the last */
                }

                if (nPage == totalPages)
                {
                    nCalcExtendedValue |= 0x00000008; /* Last page rendered */
                    if (nPage != 1)
                    {
                        nCalcExtendedValue |= 0x00000080; /* NOT first page and the same as the last */
                    }
                }

                if (nPage % 2 == 0)
                {
                    nCalcExtendedValue |= 0x00000010; /* Even page */
                }
                else
                {
                    nCalcExtendedValue |= 0x00000020; /* Odd page */
                }

                bRetVal = ((nCalcExtendedValue & ExtendedPinning) > 0) ? true : false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Draws text with DT_NOPREFIX and, when a cross-reference point is set, records the text
        /// if the point falls in the drawn text's justified extent. With autoExpand the output
        /// rectangle grows first: word-broken text gets more rows, other text a wider right edge.
        /// </summary>
        public bool CRDrawText(IntPtr hDC, string outText, ref RECT rectOutput, uint justify, ref DYNCROSSREFINFO crossRef, bool autoExpand = false)
        {
            bool bExtent = false;
            int Len1 = outText.Length;
            uint tempDx = Convert.ToUInt32(DTTextFormat.NoPrefix);
            Size sizeRect;
            sizeRect = default(Size);
            if (autoExpand)
            {
                RECT rectOut2;
                rectOut2 = default(RECT);
                // DT_CALCRECT into an empty rectangle measures the text without drawing it.
                User32.DrawTextW(hDC, outText, outText.Length, ref rectOut2, (DTTextFormat)(justify | tempDx | (uint)DynamicDocumentConstants.DT_CALCRECT));
                sizeRect = new Size(rectOut2.Right - rectOut2.Left, rectOut2.Top - rectOut2.Bottom);
                if (FlagUtility.IsFlagSet((long)justify, DTTextFormat.WordBreak))
                {
                    if (rectOutput.Right - rectOutput.Left < sizeRect.Width)
                    {
                        double taWidth = 1.0 * sizeRect.Width;
                        double renderWidth = 1.0 * (rectOutput.Right - rectOutput.Left);
                        double divRes = taWidth / renderWidth;
                        // Rows are the width ratio rounded up, each as tall as the original box.
                        // Example: text 250 wide in a box 100 wide and 12 tall needs 3 rows, so
                        // the bottom drops 36.
                        divRes = ((divRes - (int)divRes) > 0) ? ++divRes : divRes;
                        int addValue = (int)divRes * (rectOutput.Top - rectOutput.Bottom);
                        rectOutput.Bottom = rectOutput.Top - addValue;
                    }
                }
                else
                {
                    if (rectOutput.Right - rectOutput.Left < sizeRect.Width)
                    {
                        // The right edge moves to the text width plus 1.
                        rectOutput.Right = rectOutput.Left + sizeRect.Width + 1;
                    }
                }

                FlagUtility.SetFlag((long)tempDx, DTTextFormat.NoClip, true);
            }

            User32.DrawTextW(hDC, outText, Len1, ref rectOutput, (DTTextFormat)(justify | tempDx));
            if (!crossRef.IsEmpty())
            {
                RECT tempCRect = new RECT
                {
                    Left = rectOutput.Left,
                    Top = rectOutput.Top,
                    Right = rectOutput.Right,
                    Bottom = rectOutput.Bottom
                };
                RECT contentRect = tempCRect;
                if (!autoExpand)
                {
                    sizeRect = GDI32.GetOutputTextExtent(hDC, outText, outText.Length);
                }

                // The low two justification bits choose how the hit box is narrowed to the text:
                // centred shrinks both sides by half the slack, right keeps the right edge, left
                // and any other value keep the left edge.
                switch (justify & 0x00000003)
                {
                    case (int)DynamicDocumentConstants.DT_CENTER:
                        RECT nlesHeck = (contentRect);
                        if ((Math.Abs(nlesHeck.Right - nlesHeck.Left) - sizeRect.Width) > 0)
                        {
                            int nNetDeltaRect = (int)((Math.Abs(nlesHeck.Right - nlesHeck.Left) - sizeRect.Width) / 2f);
                            nlesHeck.Left = nlesHeck.Left + nNetDeltaRect;
                            nlesHeck.Right = nlesHeck.Right - nNetDeltaRect;
                        }

                        contentRect = nlesHeck;
                        break;

                    case (int)DynamicDocumentConstants.DT_RIGHT:
                        contentRect.Left = contentRect.Right - sizeRect.Width;
                        break;

                    case (int)DynamicDocumentConstants.DT_LEFT:
                    default:
                        contentRect.Right = contentRect.Left + sizeRect.Width;
                        break;
                }

                if (PtInRect(contentRect, crossRef.Point))
                {
                    crossRef.CrossReferenceText = outText;
                    bExtent = true;
                }
            }

            return bExtent;
        }

        /// <summary>
        /// Inclusive on every edge and expects Top to be the larger Y, as everywhere in this class.
        /// </summary>
        private bool PtInRect(RECT rect, POINT pt)
        {
            bool ret = false;
            if ((pt.X >= rect.Left) && (pt.X <= rect.Right) &&
                (pt.Y >= rect.Bottom) && (pt.Y <= rect.Top))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Calculates the offset for justify.
        /// </summary>
        /// <param name="hDC">The hardware device controller.</param>
        /// <param name="outText">The text that will be printed.</param>
        /// <param name="rectOutput">The structure with the rect to print.</param>
        /// <param name="justify">The justify to apply.</param>
        /// <returns>The number of pixels to apply for the justify.</returns>
        public int CalcJustifyDelta(IntPtr hDC, string outText, ref RECT rectOutput, int justify)
        {
            // The offset of the text's start from the box's left: 0 for left or when the text is
            // wider than the box, the full slack for right and half of it for centre. Example: a
            // box 200 wide, text 120 and centred give 40.
            int deltaForJustify = 0;
            justify &= 0x00000003; // Remove anything that is not left, right or centre justify.
            Size sizeRect = GDI32.GetOutputTextExtent(hDC, outText, outText.Length);
            int workingWidth = Math.Abs(rectOutput.Right - rectOutput.Left);
            if (justify != (int)DynamicDocumentConstants.DT_LEFT)
            {
                if (workingWidth > sizeRect.Width)
                {
                    int nNetDeltaRect = workingWidth - sizeRect.Width;
                    if (justify == (int)DynamicDocumentConstants.DT_CENTER)
                    {
                        nNetDeltaRect = (int)(nNetDeltaRect / 2f);
                    }

                    deltaForJustify = nNetDeltaRect;
                }
            }

            return deltaForJustify;
        }

        /// <summary>
        /// When a search is active, finds the search text in outText, lowercasing both unless
        /// case-sensitive, measures the match from posCurrent plus the justify offset, converts it
        /// to device units and records a scaled hit for the zero-based page. Only the first match
        /// in the text is recorded.
        /// </summary>
        public void TextSearchArea(IntPtr hDC, string outText, ref DYNTEXTSEARCHINFO textSearch, Point posCurrent, int currentPage, int justifyDelta = 0)
        {
            if (!textSearch.IsEmpty() && StringUtils.IsNotNullOrEmpty(textSearch.SearchText))
            {
                string strOrig = outText;
                string tempOut = outText;
                string searchText = textSearch.SearchText;
                if (!textSearch.CaseSensitive)
                {
                    tempOut = tempOut.ToLower();
                    searchText = searchText.ToLower();
                }

                if (textSearch.UseWildCards)
                {
                    // Leading wildcards are stripped: '*' widens the start back to the word start,
                    // each '?' moves the start one character earlier.
                    string strText = searchText;
                    strText = strText.Trim();
                    bool contLoop = true;
                    bool bLeftStarWC = false;
                    int nLeftChars = 0;
                    while (contLoop)
                    {
                        contLoop = false;
                        if (StringUtils.IsNotNullOrEmpty(strText) && strText[0] == '*')
                        { // Just trim off the star left wild card...
                            strText = strText.TrimStart(new char[] { '*' });
                            bLeftStarWC = true;
                            contLoop = true;
                        }
                        else
                        {
                            while (StringUtils.IsNotNullOrEmpty(strText) && strText[0] == '?')
                            { // Just trim and count off the single left wild card...
                                nLeftChars++;
                                strText = strText.Remove(0, 1);
                                contLoop = true;
                            }
                        }
                    }

                    // Trailing wildcards likewise: '*' extends the end to the next whitespace,
                    // each '?' adds one character.
                    bool wsRight = false;
                    int nRightChars = 0;
                    contLoop = true;
                    while (contLoop)
                    {
                        contLoop = false;
                        if (strText.Length > 0 && strText[strText.Length - 1] == '*')
                        { // Just trim off the star right wild card...
                            strText = strText.TrimEnd(new char[] { '*' });
                            wsRight = true;
                            contLoop = true;
                        }

                        if (strText.Length > 0 && strText[strText.Length - 1] == '?')
                        { // Just trim and count off the single right wild card...
                            nRightChars++;
                            strText = strText.Remove(strText.Length - 1, 1);
                            contLoop = true;
                        }
                    }

                    if (strText.Length > 0)
                    {
                        char[] chrRemove = { '?', '*' };
                        int nLen = strText.IndexOfAny(chrRemove);
                        // The literal part up to the first inner wildcard anchors the match; the
                        // rest is matched piece by piece after it.
                        string strFind = nLen > -1 ? strText.Substring(0, nLen) : strText;
                        int nStart = -1;
                        if ((nStart = tempOut.IndexOf(strFind)) > -1)
                        {
                            int nEnd = nStart + strFind.Length - 1;
                            nStart -= nLeftChars;
                            // The start is clamped at 0; with a leading '*' it walks back until a
                            // whitespace character, which stays in the match.
                            if (nStart > 0)
                            {
                                if (bLeftStarWC)
                                {
                                    while (nStart > 0 && !Char.IsWhiteSpace(tempOut[nStart]))
                                    {
                                        nStart--;
                                    }
                                }
                            }
                            else
                            {
                                nStart = 0;
                            }

                            strText = strText.Remove(0, strFind.Length);
                            bool bContinue = true;
                            bool bWCFound = false;
                            // An inner '*' lets the next piece appear anywhere later, '?' consumes
                            // one character, and a literal piece must follow immediately; any
                            // mismatch drops the hit.
                            while (strText.Length > 0 && nEnd < tempOut.Length - 1)
                            {
                                if (strText[0] == '*')
                                { // Need to make note that we now have a wild card from the left...
                                    strText = strText.TrimStart(new char[] { '*' });
                                    bWCFound = true;
                                }
                                else if (strText[0] == '?')
                                { // This means we just set the next expected character, no need to look for it...
                                    nEnd++;
                                    strText = strText.Remove(0, 1);
                                }
                                else
                                {
                                    chrRemove = new char[] { '?', '*' };
                                    nLen = strText.IndexOfAny(chrRemove);
                                    strFind = nLen > -1 ? strText.Substring(0, nLen) : strText;
                                    if (bWCFound)
                                    { // Locate the remainder string...
                                        int tempNToken = -1;
                                        if ((tempNToken = tempOut.IndexOf(strFind, nEnd)) > -1)
                                        {
                                            nEnd = tempNToken + strFind.Length - 1;
                                        }
                                        else
                                        {
                                            bContinue = false;
                                            break;
                                        }

                                        bWCFound = false;
                                    }
                                    else
                                    { // Make sure its the next part of the string...
                                        // IndexOf from nEnd returning nEnd + 1 means the piece
                                        // starts right after the text matched so far.
                                        if (tempOut.IndexOf(strFind, nEnd) == (nEnd + 1))
                                        {
                                            nEnd += strFind.Length;
                                        }
                                        else
                                        {
                                            bContinue = false;
                                            break;
                                        }
                                    }

                                    strText = strText.Remove(0, strFind.Length);
                                }
                            }

                            if (bContinue)
                            {
                                // Locate the last characters for right wild cards, single or star.
                                nEnd += nRightChars;
                                if (wsRight)
                                {
                                    while ((nEnd < tempOut.Length) && (!Char.IsWhiteSpace(tempOut[nEnd])))
                                    {
                                        nEnd++;
                                    }
                                }

                                // The end is clamped to the last character so Substring stays in
                                // range.
                                nEnd = Math.Min(nEnd, tempOut.Length - 1);

                                // Find the area we need to pull for the offset
                                Point tempPosition = new Point(posCurrent.X, posCurrent.Y);
                                // The hit's X offset is the width of the text before it, measured
                                // in the currently selected font.
                                if (nStart > 0)
                                {
                                    string found2 = strOrig.Substring(0, nStart);
                                    Size sizeRect1 = GDI32.GetOutputTextExtent(hDC, found2, found2.Length);
                                    tempPosition.X += sizeRect1.Width;
                                }

                                string found = strOrig.Substring(nStart, nEnd - nStart + 1);
                                Size tempSizeRect = GDI32.GetOutputTextExtent(hDC, found, found.Length);
                                RECT tempFound = new RECT
                                {
                                    Left = tempPosition.X + justifyDelta,
                                    Top = tempPosition.Y,
                                    Right = tempPosition.X + tempSizeRect.Width + justifyDelta,
                                    Bottom = tempPosition.Y - tempSizeRect.Height
                                };
                                RECT rectFound = tempFound;
                                POINT[] apt =
                                {
                                new POINT(rectFound.Left, rectFound.Top),
                                new POINT (rectFound.Right, rectFound.Bottom)
                                };
                                // Logical corners are converted to device units, then scaled by
                                // 1700/800 across and 2200/1000 down. Example: device X 400
                                // becomes 850 and device Y 500 becomes 1100.
                                GDI32.LPtoDP(hDC, apt, 2);
                                rectFound.Left = apt[0].X;
                                rectFound.Top = apt[0].Y;
                                rectFound.Right = apt[1].X;
                                rectFound.Bottom = apt[1].Y;

                                /* Hard-coded scaling to the renderer's 1700 x 2200 page grid */
                                RECT rectFoundSave = new RECT
                                {
                                    Left = (int)(rectFound.Left * 1700f / 800f),
                                    Right = (int)(rectFound.Right * 1700f / 800f),
                                    Top = (int)(rectFound.Top * 2200f / 1000f),
                                    Bottom = (int)(rectFound.Bottom * 2200f / 1000f),
                                };
                                // The page is passed zero-based, and the hit keeps the whole
                                // output text.
                                textSearch.DynamicDoc.AddSearchHit(currentPage - 1, rectFoundSave, outText);
                            }
                        }
                    }
                }
                else
                {
                    // Without wildcards a plain IndexOf locates the match.
                    int nStart = 0;
                    // Without wildcards only the first occurrence in this piece of text is
                    // recorded. The rendered text and the search text are both lowercased above
                    // when the search is not case-sensitive.
                    if ((nStart = tempOut.IndexOf(searchText)) > -1)
                    {
                        Point tempPosition = new Point(posCurrent.X, posCurrent.Y);
                        if (nStart > 0)
                        {
                            string found2 = strOrig.Substring(0, nStart);
                            Size sizeRect1 = GDI32.GetOutputTextExtent(hDC, found2, found2.Length);
                            tempPosition.X += sizeRect1.Width;
                        }

                        // The match length comes from SearchText, and the text is cut from the
                        // original string so the measured width uses the case actually drawn.
                        string found = strOrig.Substring(nStart, textSearch.SearchText.Length);
                        Size tempSizeRect = GDI32.GetOutputTextExtent(hDC, found, found.Length);
                        RECT tempFound = new RECT
                        {
                            Left = tempPosition.X + justifyDelta,
                            Top = tempPosition.Y,
                            Right = tempPosition.X + tempSizeRect.Width + justifyDelta,
                            Bottom = tempPosition.Y - tempSizeRect.Height
                        };
                        RECT rectFound = tempFound;
                        POINT[] apt =
                        {
                        new POINT(rectFound.Left, rectFound.Top),
                        new POINT (rectFound.Right, rectFound.Bottom)
                        };
                        GDI32.LPtoDP(hDC, apt, 2);
                        rectFound.Left = apt[0].X;
                        rectFound.Top = apt[0].Y;
                        rectFound.Right = apt[1].X;
                        rectFound.Bottom = apt[1].Y;

                        /* Hard-coded scaling to the renderer's 1700 x 2200 page grid */
                        RECT rectFoundSave = new RECT
                        {
                            Left = (int)(rectFound.Left * 1700f / 800f),
                            Right = (int)(rectFound.Right * 1700f / 800f),
                            Top = (int)(rectFound.Top * 2200f / 1000f),
                            Bottom = (int)(rectFound.Bottom * 2200f / 1000f),
                        };
                        textSearch.DynamicDoc.AddSearchHit(currentPage - 1, rectFoundSave, outText);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the text into the columns.
        /// </summary>
        /// <param name="originalText">The text to break down.</param>
        /// <param name="listFields">The list to take the final values.</param>
        /// <param name="xFirstColumn">The position of the first column.</param>
        /// <param name="xSecondColumn">The position of the second column.</param>
        /// <param name="xThirdColumn">The position of the third column.</param>
        /// <param name="rightEdge">The right edge for the area.</param>
        /// <param name="columns">The number of columns that the object has.</param>
        /// <param name="overrideBuffer">Flag to override the buffer.</param>
        /// <param name="bumpIndent">Number of pixels to add to compose the indent value.</param>
        public void GetInternalColumnFields(string originalText, ref List<InternalField> listFields, int xFirstColumn, int xSecondColumn, int xThirdColumn, int rightEdge, int columns, bool overrideBuffer = false, int bumpIndent = 0)
        {
            // Splits originalText at "[tab" markers into fields. A marker "[tabN.N", optionally
            // with "/x", starts the next field at each column origin plus N.N times 100, and an x
            // of C or R centres or right-aligns it. Each field ends where the next begins, the
            // last one at the next column's gutter or the right edge less LeadTrailGutter.
            listFields.Clear();
            int i = 0;
            int j = 0;
            bool isDone = false;
            bool newFirstColumn = true;
            int columnOneLocation = 0;
            int columnTwoLocation = 0;
            int columnThreeLocation = 0;
            // Fields are built in a fixed 3000-character buffer, so one field must stay under 3000
            // characters.
            char[] sentChars = new char[3000];
            int len = originalText.Length;
            while (!isDone)
            {
                j = 0;
                sentChars[0] = '\0';

                // Par 11553. When DDStatement point justification tabbing (Example 3) is added to an object, the 
                // last justification tag affects the rest of the line. While DDStatement has been changed to 
                // support justification points, the preceeding tag needs to affect the rest of the line.
                int onlyOneJustifyTagPerLine = 0;
                bool hitJustifyChange = false;
                if (newFirstColumn == true)
                {
                    columnOneLocation = xFirstColumn;
                    columnTwoLocation = xSecondColumn;
                    columnThreeLocation = xThirdColumn;
                    newFirstColumn = false;
                }

                bool done2 = false;
                while (!done2 && i < len)
                {
                    sentChars[j++] = originalText[i];
                    sentChars[j] = '\0';
                    int position = Array.IndexOf(sentChars, '\0');
                    string textCompare = new string(
                        sentChars,
                        0,
                        position < 0
                            ? sentChars.Length
                            : position);
                    // A marker is parsed only at the start of a field and only once per field; its
                    // number may contain digits and '.', and a '/' is followed by one letter.
                    if (!hitJustifyChange && textCompare.ToLower().CompareTo("[tab") == 0)
                    {
                        int digit = 0;
                        bool done = false;
                        char[] textDigit = new char[20];
                        char letter = '\0';
                        while (!done)
                        {
                            i++;
                            char tempChar = originalText[i];
                            if (Char.IsDigit(tempChar) || tempChar == '.')
                            {
                                textDigit[digit++] = tempChar;
                                textDigit[digit] = '\0';
                            }
                            else if (tempChar == '/')
                            { // We ignore the print quality thus we just increment the pointer so we pass the '/'...
                                i++;
                                letter = originalText[i];
                            }
                            else
                            {
                                done = true;
                            }
                        }

                        // Bump the digit to a number we can work with...
                        j = 0;
                        Array.Clear(sentChars, 0, sentChars.Length);
                        sentChars[0] = '\0';
                        position = Array.IndexOf(textDigit, '\0');
                        // Parsed with the invariant culture so '.' is always the decimal point.
                        // Example: "[tab2.25" gives an offset of 225.
                        double textValue = Convert.ToDouble(new string(
                            textDigit,
                            0,
                            position < 0
                                ? textDigit.Length
                                : position), CultureInfo.InvariantCulture);

                        // Sets the three locations for wherever we're supposed to be setting up shop...
                        columnOneLocation = xFirstColumn + (int)(textValue * 100);
                        columnTwoLocation = xSecondColumn + (int)(textValue * 100);
                        columnThreeLocation = xThirdColumn + (int)(textValue * 100);
                        // The justify letter applies to the field that follows the marker; other
                        // fields keep 0.
                        if (letter == 'C' || letter == 'c')
                        {
                            onlyOneJustifyTagPerLine = DynamicDocumentConstants.DT_CENTER;
                        }
                        else if (letter == 'R' || letter == 'r')
                        {
                            onlyOneJustifyTagPerLine = DynamicDocumentConstants.DT_RIGHT;
                        }

                        hitJustifyChange = true; // Hit the TAB though...
                    }
                    else if (textCompare.Contains("[tab") || textCompare.Contains("[TAB"))
                    { // Need to back up def. one character to get '[' character...
                        // A marker later in the buffer ends the current field: the reader backs up
                        // to its '[' and the buffer is cut there, so the marker starts the next
                        // field.
                        while (originalText[i] != '[')
                        {
                            i--;
                        }

                        int indexTab1 = textCompare.LastIndexOf('[');
                        if (indexTab1 > -1)
                        {
                            sentChars[indexTab1] = '\0';
                        }

                        done2 = true;
                        i--; // Back up, we'll catch the TAB next column or end.
                    }

                    i++;
                }

                if (i >= len)
                {
                    isDone = true;
                }

                // Remove any whitespace at the end of the output field
                int fieldEnd = Array.IndexOf(sentChars, '\0');
                string _nlessHeck = new string(
                    sentChars,
                    0,
                    fieldEnd < 0
                        ? sentChars.Length
                        : fieldEnd);
                // Trailing spaces, CR and LF are removed from each field; other whitespace such as
                // tabs stays.
                for (int iii = _nlessHeck.Length - 1; iii > -1; iii--)
                {
                    if (sentChars[iii] != ' ' && sentChars[iii] != '\r' && sentChars[iii] != '\n')
                    {
                        break;
                    }

                    sentChars[iii] = '\0';
                }

                fieldEnd = Array.IndexOf(sentChars, '\0');
                listFields.Add(new InternalField(new string(
                    sentChars,
                    0,
                    fieldEnd < 0
                        ? sentChars.Length
                        : fieldEnd), columnOneLocation, columnTwoLocation, columnThreeLocation, onlyOneJustifyTagPerLine));
            }

            sentChars = null;

            i = listFields.Count - 1;
            // Each field's column ends are set to the next field's starts.
            for (int aloha = 0; aloha < i; aloha++)
            {
                InternalField field1 = listFields[aloha];
                InternalField field2 = listFields[aloha + 1];
                field1.EndFirstColumn = field2.FirstColumn;
                field1.EndSecondColumn = field2.SecondColumn;
                field1.EndThirdColumn = field2.ThirdColumn;
            }

            // The loop above always adds at least one field, so empty input yields one empty field
            // and this block runs.
            if (i > -1)
            {
                InternalField field = listFields[i];
                // Only the last field's ends depend on the column count; a count outside 1-3
                // leaves them as the constructor set them.
                switch (columns)
                {
                    case 1:
                        field.EndFirstColumn = rightEdge - Convert.ToInt32(LeadTrailGutter);
                        break;
                    case 2:
                        field.EndFirstColumn = xSecondColumn - Convert.ToInt32(ColumnGutter);
                        field.EndSecondColumn = rightEdge - Convert.ToInt32(LeadTrailGutter);
                        break;
                    case 3:
                        field.EndFirstColumn = xSecondColumn - Convert.ToInt32(ColumnGutter);
                        field.EndSecondColumn = xThirdColumn - Convert.ToInt32(ColumnGutter);
                        field.EndThirdColumn = rightEdge - Convert.ToInt32(LeadTrailGutter);
                        break;
                }

                // bumpIndent is added to the start positions after the ends were set; the second
                // and third column starts move only when those columns exist.
                for (int towilla = 0; towilla < listFields.Count; towilla++)
                {
                    field = listFields[towilla];
                    field.FirstColumn = field.FirstColumn + bumpIndent;
                    field.SecondColumn = field.SecondColumn + (columns > 1 ? bumpIndent : 0);
                    field.ThirdColumn = field.ThirdColumn + (columns > 2 ? bumpIndent : 0);
                }
            }
        }

        /// <summary>
        /// For literal objects only, measures the formulas whose conditions now evaluate true and
        /// moves currentY by the full GetPerfectExtents height minus that measured height. Example:
        /// a full height of 60 and visible lines of 36 move currentY up by 24, giving back the
        /// space of formulas not drawn.
        /// </summary>
        public void Update_CarretVerticalPos(IntPtr hDC, ref int currentY)
        {
            if (ObjectType == DynamicDocumentConstants.STMTOBJ_LITERAL)
            {
                RECT tempLocation = new RECT
                {
                    Left = 0,
                    Right = 0,
                    Top = 0,
                    Bottom = 0
                };
                RECT trueRectangle = tempLocation;
                bool firstLine = true;
                Point nPoints = new Point(LocationX, LocationY);

                StatementConditionEvaluator evaluator = new StatementConditionEvaluator();
                // A null TemporaryEvaluatedConditionsList makes this test throw, so DrawObject or
                // a caller must have filled it.
                if (TemporaryEvaluatedConditionsList.Length > 0)
                {
                    foreach (ConditionListItem condition in TemporaryEvaluatedConditionsList)
                    {
                        bool shouldEvaluate = true;
                        if (!evaluator.Evaluate(condition.Condition, ref shouldEvaluate))
                        {
                            shouldEvaluate = false;
                        }

                        if (shouldEvaluate)
                        {
                            foreach (FormulaListItem formula in condition.ListOfFormulas)
                            {
                                IntPtr handle1 = GDI32.CreateFont((int)(-formula.FontSize), 0, 0, 0, FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_BOLD) ? FontWeight.Bold : FontWeight.Normal, FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_ITALICS), FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_UNDERLINED), FlagUtility.IsFlagSet(formula.FontAttrib, DynamicDocumentConstants.FONT_STRIKEOUT), FontCharSet.Default, FontOutPrecision.TTOnly, FontClipPrecision.Default, FontQuality.ProofQuality, FontPitch.Default, formula.FontName);
                                IntPtr oldHandle = GDI32.SelectObject(hDC, handle1);
                                StringParser parser = new StringParser(formula.FormulaValue);
                                for (int w = 0; w < parser.GetSize(); w++)
                                {
                                    Size sizeRect = new Size(0, 0);
                                    if (string.IsNullOrEmpty(parser.GetAt(w)))
                                    {
                                        sizeRect = GDI32.GetOutputTextExtent(hDC, "J", 1);
                                    }
                                    else
                                    {
                                        sizeRect = GDI32.GetOutputTextExtent(hDC, parser.GetAt(w), parser.GetAt(w).Length);
                                    }

                                    tempLocation = new RECT
                                    {
                                        Left = nPoints.X,
                                        Top = nPoints.Y,
                                        Right = nPoints.X + sizeRect.Width,
                                        Bottom = nPoints.Y - sizeRect.Height
                                    };
                                    RECT rectTemp = tempLocation;
                                    // System.Windows.Rect normalizes its corners, so the union is
                                    // rebuilt as a RECT with Top taken from rect.Bottom, the
                                    // larger Y, and Bottom from rect.Top.
                                    Rect rect = Rect.Union(
                                        new Rect(
                                            new System.Windows.Point(rectTemp.Left, rectTemp.Top),
                                            new System.Windows.Point(rectTemp.Right, rectTemp.Bottom)),
                                        firstLine ? Rect.Empty : new Rect(
                                            new System.Windows.Point(trueRectangle.Left, trueRectangle.Top),
                                            new System.Windows.Point(trueRectangle.Right, trueRectangle.Bottom)));
                                    tempLocation = new RECT
                                    {
                                        Left = (int)rect.Left,
                                        Top = (int)rect.Bottom,
                                        Right = (int)rect.Right,
                                        Bottom = (int)rect.Top
                                    };
                                    trueRectangle = tempLocation;
                                    firstLine = false;

                                    nPoints.Y -= sizeRect.Height;
                                }

                                GDI32.SelectObject(hDC, oldHandle);
                                GDI32.DeleteObject(handle1);
                            } // foreach formula in condition's listOfFormula
                        } // true = shouldEvaluate
                    }
                }

                // GetPerfectExtents also rewrites RectPerfect and may widen Location2X.
                currentY = (currentY + ((int)this.GetPerfectExtents(hDC).Height - (trueRectangle.Top - trueRectangle.Bottom)));
            }
        }

        /// <summary>
        /// Deletes the handles once and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only non-zero handles are deleted; _disposed is set in finally, so a delete that throws
        /// still marks the object disposed and a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                try
                {
                    if (ObjectFont != IntPtr.Zero)
                    {
                        GDI32.DeleteObject(ObjectFont);
                    }

                    if (ColHeadingFont != IntPtr.Zero)
                    {
                        GDI32.DeleteObject(ColHeadingFont);
                    }

                    if (ObjHeadingFont != IntPtr.Zero)
                    {
                        GDI32.DeleteObject(ObjHeadingFont);
                    }

                    if (ObjectPen != IntPtr.Zero)
                    {
                        GDI32.DeleteObject(ObjectPen);
                    }
                }
                finally
                {
                    _disposed = true;
                }
            }
        }
    }
}

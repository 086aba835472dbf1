/*
 * Wraps one stored printformat record and exposes its columns as typed properties. Many on/off
 * options are packed into three long bit fields (printformatflag, printformatflag2 and
 * noteprintflag) and read or written through FlagUtility. Setters change only the wrapped record
 * in memory, and no member here writes it back. The two static GetPrintFormats overloads return
 * cached lists. The datasource overload loads every format through the registered data-access
 * service. The session overload starts from that list and either sorts it by localized name or,
 * when the system property ApplyPrintFormatUserGroupSecurity is on, hands it to
 * User.LoadAndGetUserPrintFormats. Barcode merge keys are looked up on first use and kept per
 * instance.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// ID and Name satisfy the ID and name indexing interfaces; the generic base supplies
	/// dataObject and DataSourceName, which every property here reads.
	/// </summary>
	public class PrintFormat : CoreDataObjectContainerDataSourceBased<printformat>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, INameLocalized
	{
		/// <summary>
		/// Bit masks within printformatflag. Several share values with PrintJob.PrintFlags, such as
		/// Border 65536, UseHeader and HeaderOnTop, but SingleJob is 1024 here and 2097152 there,
		/// so the two fields are not bit-for-bit interchangeable.
		/// </summary>
		[Flags]
		public enum PrintFormatFlags : long
		{
			UseFaxCompatible = 8L,
			PrintColor = 512L,
			SingleJob = 1024L,
			TimeInHeader = 32768L,
			Border = 65536L,
			ShowDocumentOverlays = 1048576L,
			UseHeader = 16777216L,
			CurrentPageInHeader = 33554432L,
			DateInHeader = 67108864L,
			HeaderOnTop = 268435456L
		}

		/// <summary>
		/// Bit masks within printformatflag2 (1, 4, 8, 65536, 131072). PrintRightToLeft also uses
		/// bit 512 of this field, which none of these members occupy.
		/// </summary>
		[Flags]
		public enum PrintFormatFlags2 : long
		{
			ScaleOneToOne = 1L,
			PageCountInHeader = 4L,
			UserNameInHeader = 8L,
			TitlesOnFirstPageOnly = 65536L,
			FixedContentPosition = 131072L
		}

		/// <summary>
		/// Bit masks within noteprintflag, except RighToLeft, which PrintRightToLeft applies to
		/// printformatflag2 instead.
		/// </summary>
		[Flags]
		public enum PrintFormatNoteFlags : long
		{
			NotesAfterDocument = 1L,
			AnnotationOnDocument = 2L,
			NoteWindowOnDocument = 4L,
			PrintKeywords = 16L,
			RighToLeft = 512L
		}

		/// <summary>
		/// Not a flags enum; the members take 0, 1 and 2 in declaration order.
		/// </summary>
		public enum PrintTitle : long
		{
			TITLE_NOTE,
			TITLE_TOP,
			TITLE_BOTTOM
		}

		/// <summary>
		/// Static delegates handed to CoreUtility as the loaders for the datasource-level and
		/// session-level cached lists.
		/// </summary>
		private static DatasourceLoader<PrintFormatList> _datasourceLoader = loadDatasource;

		private static SessionLoader<PrintFormatList> _sessionLoader = loadSession;

		/// <summary>
		/// Cached merge keys for this format, built on the first read of PrintBarcodes and never
		/// reset afterwards.
		/// </summary>
		private MergeKeyList _printBarCodes;

		/// <summary>
		/// Lock object guarding the one-time build of _printBarCodes.
		/// </summary>
		private object _syncBarcode = new object();

		public long ID => base.dataObject.printformatnum;

		public string Name => base.dataObject.printformatname;

		public string NameLocalized
		{
			get
			{
				// Looks up a translation by datasource, item type and ID on every read, with no
				// caching in this class.
				LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedName(base.DataSourceName, ConfigurationItemType.PrintFormat, ID);
				// A missing translation falls back to the stored name rather than returning null
				// from the lookup.
				if (localizedName == null)
				{
					return Name;
				}
				return localizedName.TranslatedValue;
			}
		}

		public bool Border
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.Border);
			}
			set
			{
				// Every flag property follows this pattern: IsFlagSet reads one bit, and SetFlag
				// rewrites the same field with that bit changed.
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.Border, value);
			}
		}

		public long BottomMargin
		{
			get
			{
				return base.dataObject.bottommargin;
			}
			set
			{
				base.dataObject.bottommargin = value;
			}
		}

		public long Duplex
		{
			get
			{
				return base.dataObject.duplex;
			}
			set
			{
				base.dataObject.duplex = value;
			}
		}

		public long FontID
		{
			get
			{
				return base.dataObject.fontnum;
			}
			set
			{
				base.dataObject.fontnum = value;
			}
		}

		public bool HeaderOnTop
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.HeaderOnTop);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.HeaderOnTop, value);
			}
		}

		public long HorizontalGutter
		{
			get
			{
				return base.dataObject.horzgutter;
			}
			set
			{
				base.dataObject.horzgutter = value;
			}
		}

		public long LeftMargin
		{
			get
			{
				return base.dataObject.leftmargin;
			}
			set
			{
				base.dataObject.leftmargin = value;
			}
		}

		public MergeKeyList PrintBarcodes
		{
			get
			{
				// When mergeitemnum is 0 and nothing has been cached, this returns null. Once a
				// list is cached, later changes to mergeitemnum are not picked up.
				if (base.dataObject.mergeitemnum != 0L && _printBarCodes == null)
				{
					// The unlocked null check skips the lock once the list exists, and the second
					// check inside stops two threads from both building it.
					lock (_syncBarcode)
					{
						if (_printBarCodes == null)
						{
							MergeKeyList printBarCodes = new MergeKeyList();
							// Fetches every merge key for the datasource, then keeps only those
							// whose MergeID equals this format's mergeitemnum.
							MergeKeyList mergeKeys = MergeKey.GetMergeKeys(base.DataSourceName);
							printBarCodes.AddRange(mergeKeys.FindAll((MergeKey x) => x.MergeID == base.dataObject.mergeitemnum));
							// The field is assigned only after the local list has been filled.
							_printBarCodes = printBarCodes;
						}
					}
				}
				return _printBarCodes;
			}
		}

		public long NumberOfPrintColumns
		{
			get
			{
				return base.dataObject.printcolumns;
			}
			set
			{
				base.dataObject.printcolumns = value;
			}
		}

		public long NumberOfPrintRows
		{
			get
			{
				return base.dataObject.printrows;
			}
			set
			{
				base.dataObject.printrows = value;
			}
		}

		public long Orientation
		{
			get
			{
				return base.dataObject.orientation;
			}
			set
			{
				base.dataObject.orientation = value;
			}
		}

		public bool OverlayFaxCompatible
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.UseFaxCompatible);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.UseFaxCompatible, value);
			}
		}

		public long OverlayID
		{
			get
			{
				return base.dataObject.overlayitemnum;
			}
			set
			{
				base.dataObject.overlayitemnum = value;
			}
		}

		/// <summary>
		/// Cast straight from the stored long, so a stored value outside Meldanix.PaperSize still
		/// yields an unnamed enum value.
		/// </summary>
		public Meldanix.PaperSize PaperSize
		{
			get
			{
				return (Meldanix.PaperSize)base.dataObject.papersize;
			}
			set
			{
				base.dataObject.papersize = (long)value;
			}
		}

		public long PaperSource
		{
			get
			{
				return base.dataObject.papersource;
			}
			set
			{
				base.dataObject.papersource = value;
			}
		}

		public bool PrintAnnotationOnDocument
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.noteprintflag, PrintFormatNoteFlags.AnnotationOnDocument);
			}
			set
			{
				base.dataObject.noteprintflag = FlagUtility.SetFlag(base.dataObject.noteprintflag, PrintFormatNoteFlags.AnnotationOnDocument, value);
			}
		}

		public bool PrintRightToLeft
		{
			get
			{
				// Uses mask 512 from PrintFormatNoteFlags against printformatflag2, so it touches
				// neither noteprintflag nor any PrintFormatFlags2 bit.
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag2, PrintFormatNoteFlags.RighToLeft);
			}
			set
			{
				base.dataObject.printformatflag2 = FlagUtility.SetFlag(base.dataObject.printformatflag2, PrintFormatNoteFlags.RighToLeft, value);
			}
		}

		public bool PrintCurrentPageInHeader
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.CurrentPageInHeader);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.CurrentPageInHeader, value);
			}
		}

		public bool PrintDateInHeader
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.DateInHeader);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.DateInHeader, value);
			}
		}

		public bool PrintInColor
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.PrintColor);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.PrintColor, value);
			}
		}

		public bool PrintTimeInHeader
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.TimeInHeader);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.TimeInHeader, value);
			}
		}

		public bool PrintTotalPagesInHeader
		{
			get
			{
				// Tests mask 4 by direct AND instead of FlagUtility.IsFlagSet; the setter still
				// goes through SetFlag.
				return (base.dataObject.printformatflag2 & Convert.ToInt64(PrintFormatFlags2.PageCountInHeader)) != 0;
			}
			set
			{
				base.dataObject.printformatflag2 = FlagUtility.SetFlag(base.dataObject.printformatflag2, PrintFormatFlags2.PageCountInHeader, value);
			}
		}

		public bool TitlesOnFirstPageOnly
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag2, PrintFormatFlags2.TitlesOnFirstPageOnly);
			}
			set
			{
				base.dataObject.printformatflag2 = FlagUtility.SetFlag(base.dataObject.printformatflag2, PrintFormatFlags2.TitlesOnFirstPageOnly, value);
			}
		}

		/// <summary>
		/// Read-only, so this bit can only come from the stored record.
		/// </summary>
		public bool FixedContentPosition => FlagUtility.IsFlagSet(base.dataObject.printformatflag2, PrintFormatFlags2.FixedContentPosition);

		public bool PrintUserNameInHeader
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag2, PrintFormatFlags2.UserNameInHeader);
			}
			set
			{
				base.dataObject.printformatflag2 = FlagUtility.SetFlag(base.dataObject.printformatflag2, PrintFormatFlags2.UserNameInHeader, value);
			}
		}

		public bool PrintKeywords
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.noteprintflag, PrintFormatNoteFlags.PrintKeywords);
			}
			set
			{
				base.dataObject.noteprintflag = FlagUtility.SetFlag(base.dataObject.noteprintflag, PrintFormatNoteFlags.PrintKeywords, value);
			}
		}

		public bool PrintNoteTextAfterDocument
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.noteprintflag, PrintFormatNoteFlags.NotesAfterDocument);
			}
			set
			{
				base.dataObject.noteprintflag = FlagUtility.SetFlag(base.dataObject.noteprintflag, PrintFormatNoteFlags.NotesAfterDocument, value);
			}
		}

		public bool PrintNoteWindowOnDocument
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.noteprintflag, PrintFormatNoteFlags.NoteWindowOnDocument);
			}
			set
			{
				base.dataObject.noteprintflag = FlagUtility.SetFlag(base.dataObject.noteprintflag, PrintFormatNoteFlags.NoteWindowOnDocument, value);
			}
		}

		public long PrintOrder
		{
			get
			{
				return base.dataObject.printorder;
			}
			set
			{
				base.dataObject.printorder = value;
			}
		}

		public long RightMargin
		{
			get
			{
				return base.dataObject.rightmargin;
			}
			set
			{
				base.dataObject.rightmargin = value;
			}
		}

		public bool ScaleOneToOne
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag2, PrintFormatFlags2.ScaleOneToOne);
			}
			set
			{
				base.dataObject.printformatflag2 = FlagUtility.SetFlag(base.dataObject.printformatflag2, PrintFormatFlags2.ScaleOneToOne, value);
			}
		}

		public bool ShowDocumentOverlay
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.ShowDocumentOverlays);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.ShowDocumentOverlays, value);
			}
		}

		public bool SingleJob
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.SingleJob);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.SingleJob, value);
			}
		}

		public long TextFontID
		{
			get
			{
				return base.dataObject.textfontnum;
			}
			set
			{
				base.dataObject.textfontnum = value;
			}
		}

		public long Titles
		{
			get
			{
				return base.dataObject.titles;
			}
			set
			{
				base.dataObject.titles = value;
			}
		}

		public long TopMargin
		{
			get
			{
				return base.dataObject.topmargin;
			}
			set
			{
				base.dataObject.topmargin = value;
			}
		}

		public bool UseHeader
		{
			get
			{
				return FlagUtility.IsFlagSet(base.dataObject.printformatflag, PrintFormatFlags.UseHeader);
			}
			set
			{
				base.dataObject.printformatflag = FlagUtility.SetFlag(base.dataObject.printformatflag, PrintFormatFlags.UseHeader, value);
			}
		}

		public long VerticalGutter
		{
			get
			{
				return base.dataObject.vertgutter;
			}
			set
			{
				base.dataObject.vertgutter = value;
			}
		}

		/// <summary>
		/// Obsolete with error set to true, so any call from source fails to compile; the lists
		/// returned by GetPrintFormats are where instances come from.
		/// </summary>
		[Obsolete("Do not use.", true)]
		public PrintFormat()
		{
		}

		public static PrintFormatList GetPrintFormats(string datasourceName)
		{
			// Cached per datasource under CacheKey.PrintFormatList, with loadDatasource as the
			// loader.
			return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.PrintFormatList);
		}

		private static PrintFormatList loadDatasource(string datasourceName)
		{
			// Resolves the registered data-access factory, creates an accessor bound to this
			// datasource and reads all print formats.
			return PrintFormatDataAccessRegistry.Instance.GetService().Create(datasourceName).GetPrintFormats();
		}

		public static PrintFormatList GetPrintFormats(Session session)
		{
			// Uses the same cache key through the session collection helper, with loadSession as
			// the loader.
			return CoreUtility.GetSessionCollection(session, _sessionLoader, CacheKey.PrintFormatList);
		}

		private static PrintFormatList loadSession(Session session)
		{
			PrintFormatList result;
			// The datasource's system properties decide whether user-group security applies to
			// print formats.
			if (!SystemProperties.GetSystemProperties(session.DataSourceName).ApplyPrintFormatUserGroupSecurity)
			{
				result = GetPrintFormats(session.DataSourceName);
				// Without security, the list returned by the datasource overload is sorted by
				// localized name and returned.
				result.SortByNameLocalized();
			}
			else
			{
				PrintFormatList printFormats = GetPrintFormats(session.DataSourceName);
				// With security, the full datasource list and the session go to
				// User.LoadAndGetUserPrintFormats, whose result is returned without the sort
				// above.
				result = User.LoadAndGetUserPrintFormats(session, printFormats);
			}
			return result;
		}
	}
}

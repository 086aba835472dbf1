/*
 * Creates and reads print jobs. Each job is one rrjob row plus requesttable rows that carry the
 * print options and document IDs. The private constructor, reached only through CreatePrintJob,
 * copies a PrintRequest into both records and packs its options into the setparam and setparam2
 * bit masks. It then calls Save at once, which inserts the job row and writes the document IDs in
 * rows of up to 30, filling the numbered key columns through setKeynumCol. Jobs loaded through
 * GetPrintJobs read their options from _dataObject2, which the RequestTable setter supplies.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	public class PrintJob : CoreDataObjectContainerDataSourceBased<rrjob>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
	{
		/// <summary>
		/// User = 1 matches the value the constructor stores in jobparams.
		/// </summary>
		[Flags]
		public enum JobParameters : long
		{
			User = 1L
		}

		/// <summary>
		/// Bit masks for requesttable.setparam; the read-only properties below test the same values
		/// as literals, for example 0x200000 = 2097152 for SingleJob. AnnotationOnDocument as a
		/// long sets bit 31 and every higher bit.
		/// </summary>
		[Flags]
		public enum PrintFlags : long
		{
			Overlay = 1L,
			SelectedText = 2L,
			SelectedPages = 4L,
			FaxCompatible = 8L,
			AllRevisions = 16L,
			SpecificRevision = 32L,
			Color = 512L,
			Landscape = 4096L,
			External = 8192L,
			SoftwareRotation = 16384L,
			Border = 65536L,
			DocMargins = 131072L,
			Statement = 262144L,
			EmulatedDuplex = 524288L,
			OverlayDocument = 1048576L,
			SingleJob = 2097152L,
			ReserveJob = 4194304L,
			ContinuousFlow = 8388608L,
			UseHeader = 16777216L,
			PageInHeader = 33554432L,
			DateInHeader = 67108864L,
			NoteWindowOnDocument = 134217728L,
			HeaderOnTop = 268435456L,
			NotesAfterDocument = 536870912L,
			IgnoreStoredRotation = 1073741824L,
			AnnotationOnDocument = -2147483648L
		}

		/// <summary>
		/// Bit masks for requesttable.setparam2. The constructor and setPageRange OR them in as the
		/// literals 1, 256, 2048, 4096 and 262144.
		/// </summary>
		[Flags]
		public enum PrintFlags2 : long
		{
			ScaleOneToOne = 1L,
			AutoOrient = 256L,
			OfficeSylePageRange = 2048L,
			PrintFirstRevision = 4096L,
			PrintNativePDF = 262144L
		}

		/// <summary>
		/// Same value as the 1L that the constructor writes into jobtype.
		/// </summary>
		private const long JOB_TYPE = 1L;

		/// <summary>
		/// The request row. A new job fills it in the constructor, and a loaded job gets it through
		/// RequestTable. Save reuses this one object for every request row it inserts.
		/// </summary>
		private requesttable _dataObject2 = new requesttable();

		/// <summary>
		/// Starts empty; only the request constructor replaces it.
		/// </summary>
		private List<long> _docIDs = new List<long>();

		public long ID
		{
			get
			{
				return base.dataObject.jobnum;
			}
			internal set
			{
				base.dataObject.jobnum = value;
			}
		}

		public string Name
		{
			get
			{
				return base.dataObject.jobdescription;
			}
			internal set
			{
				base.dataObject.jobdescription = value;
			}
		}

		public DateTime CompletedDate => base.dataObject.datecompleted;

		public long DocumentCount => base.dataObject.keycount;

		public long PrintFormatID => base.dataObject.printformatnum;

		public long PrintQueueID => base.dataObject.jobqueuenum;

		public long PrintQueue2ID => base.dataObject.jobqueuenum2;

		public long StatementTypeID => base.dataObject.statementnum;

		public DateTime RequestDate => base.dataObject.daterequested;

		public long NumberOfCopies => base.dataObject.numbercopies;

		public long RevisionID => base.dataObject.docrevnum;

		public long Status => base.dataObject.procstat;

		public long UserID => base.dataObject.usernum;

		public long JobType => base.dataObject.jobtype;

		public bool ContinuousFlow => (_dataObject2.setparam & 8388608) != 0L;

		public List<long> DocumentIDs => _docIDs;

		public bool FaxCompatible => (_dataObject2.setparam & 8) != 0L;

		/// <summary>
		/// As a long, -2147483648L covers bits 31 to 63, so any of those bits makes this true.
		/// </summary>
		public bool PrintAnnotationOnDocument => (_dataObject2.setparam & -2147483648L) != 0L;

		public bool PrintNoteWindowOnDocument => (_dataObject2.setparam & 0x8000000) != 0L;

		public bool PrintNoteTextAfterDocument => (_dataObject2.setparam & 0x20000000) != 0L;

		public requesttable RequestTable
		{
			set
			{
				_dataObject2 = value;
			}
		}

		public bool SingleJob => (_dataObject2.setparam & 0x200000) != 0L;

		public bool LandScapeOrientation => (_dataObject2.setparam & 0x1000) != 0L;

		public string PrintRange
		{
			get
			{
				string result = "all";
				// SelectedText (2) is checked before SelectedPages (4), so a row with both bits
				// reads as "selected". Requests with "range" and "officerange" both set
				// SelectedPages, so both read back as "range".
				if ((_dataObject2.setparam & 2) != 0L)
				{
					result = "selected";
				}
				else if ((_dataObject2.setparam & 4) != 0L)
				{
					result = "range";
				}
				return result;
			}
		}

		/// <summary>
		/// Start and end come from the request row; the constructor writes 0 into the rrjob row's
		/// fromcolumn and tocolumn.
		/// </summary>
		public long PageStart => _dataObject2.fromcolumn;

		public long PageEnd => _dataObject2.tocolumn;

		public bool PrintInColor => (_dataObject2.setparam & 0x200) != 0L;

		public bool PrintOverlay => (_dataObject2.setparam & 1) != 0L;

		public bool PrintRevisions => (_dataObject2.setparam & 0x10) != 0L;

		public bool ScaleOneToOne => (_dataObject2.setparam2 & 1) != 0L;

		public bool AutoOrient => (_dataObject2.setparam2 & 0x100) != 0L;

		[Obsolete("Do not use.", true)]
		public PrintJob()
		{
		}

		internal static PrintJob CreatePrintJob(PrintRequest printRequest)
		{
			PrintJob printJob = null;
			// Returns null instead of throwing when the request has no queue or no format;
			// otherwise the new job is saved before it is returned.
			if (printRequest.PrintQueue != null && printRequest.PrintFormat != null)
			{
				printJob = new PrintJob(printRequest);
			}
			return printJob;
		}

		public static PrintJobList GetPrintJobs(string datasourceName)
		{
			// Reads through a new data accessor on each call; no cache is used here, unlike the
			// PrintFormat lists.
			return PrintJobDataAccessRegistry.Instance.GetService().Create(datasourceName).GetPrintJobs();
		}

		internal static PrintJobList GetPrintJobs(long queueID, string datasourceName)
		{
			return PrintJobDataAccessRegistry.Instance.GetService().Create(datasourceName).GetPrintJobs(queueID);
		}

		private PrintJob(PrintRequest printRequest)
		{
			base.DataSourceName = printRequest.Session.DataSourceName;
			IPrintJobDataAccess printJobDataAccess = PrintJobDataAccessRegistry.Instance.GetService().Create(base.DataSourceName);
			// The job number is generated first so it can be copied into the request row below.
			base.dataObject.jobnum = printJobDataAccess.GeneratePrintJobNumber();
			// The request time comes from DataSource.GetDataSourceTime for this datasource.
			base.dataObject.daterequested = DataSource.GetDataSourceTime(base.DataSourceName);
			base.dataObject.jobdescription = printRequest.Name;
			base.dataObject.jobqueuenum = printRequest.PrintQueueID;
			base.dataObject.printformatnum = printRequest.PrintFormatID;
			base.dataObject.numbercopies = printRequest.NumberOfCopies;
			base.dataObject.usernum = printRequest.Session.User.ID;
			base.dataObject.jobtype = 1L;
			base.dataObject.jobparams = 1L;
			base.dataObject.fromcolumn = 0L;
			base.dataObject.tocolumn = 0L;
			base.dataObject.docrevnum = printRequest.RevisionID;
			base.dataObject.filetypenum = printRequest.RenditionID;
			base.dataObject.procstat = 0L;
			base.dataObject.keycount = printRequest.DocumentIDs.Count;
			_dataObject2.jobqueuenum = printRequest.PrintQueueID;
			_dataObject2.jobnum = base.dataObject.jobnum;
			// A reference assignment: the job holds the request's own List, so later changes to
			// that list are seen by Save.
			_docIDs = printRequest.DocumentIDs;
			// Options build up in this local and are written to setparam only once all of them
			// have been combined.
			long setParamFlags = 0L;
			if (printRequest.SingleJob)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.SingleJob, add: true);
			}
			if (printRequest.ContinuousFlow)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.ContinuousFlow, add: true);
			}
			if (printRequest.PrintAnnotationOnDocument)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.AnnotationOnDocument, add: true);
			}
			if (printRequest.PrintNoteWindowOnDocument)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.NoteWindowOnDocument, add: true);
			}
			if (printRequest.PrintNoteTextAfterDocument)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.NotesAfterDocument, add: true);
			}
			// Orientation 1 sets Landscape in setparam, while Orientation 2 sets AutoOrient in
			// setparam2 further down; any other value sets neither.
			if (printRequest.Orientation == 1)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.Landscape, add: true);
			}
			// ToLower makes the match case-insensitive, so "Range" takes the range case, and a
			// null PrintRange throws here. Case order does not matter in a C# switch: "all" adds
			// nothing, and any other text throws ArgumentException after a job number has already
			// been generated.
			switch (printRequest.PrintRange.ToLower())
			{
			case "selected":
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.SelectedText, add: true);
				break;
			case "range":
				// Builds text such as "3 - 7" for PageStart 3 and PageEnd 7.
				setParamFlags = setPageRange(setParamFlags, $"{printRequest.PageStart} - {printRequest.PageEnd}");
				break;
			case "officerange":
				setParamFlags = setPageRange(setParamFlags, printRequest.OfficeRange);
				break;
			default:
				throw new ArgumentException($"Page Range property of \"{printRequest.PrintRange}\" is invalid");
			case "all":
				break;
			}
			// Start and end are stored for every range, "all" included.
			_dataObject2.fromcolumn = printRequest.PageStart;
			_dataObject2.tocolumn = printRequest.PageEnd;
			// Exactly one of AllRevisions or SpecificRevision ends up set.
			if (printRequest.PrintRevisions)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.AllRevisions, add: true);
			}
			else
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.SpecificRevision, add: true);
			}
			if (printRequest.PrintOverlay)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.Overlay, add: true);
			}
			if (printRequest.FaxCompatible)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.FaxCompatible, add: true);
			}
			if (printRequest.PrintInColor)
			{
				setParamFlags = FlagUtility.SetFlag(setParamFlags, PrintFlags.Color, add: true);
			}
			if (printRequest.ScaleOneToOne)
			{
				_dataObject2.setparam2 |= 1;
			}
			if (printRequest.Orientation == 2)
			{
				_dataObject2.setparam2 |= 256;
			}
			// RevisionID 0 adds PrintFirstRevision (4096) in setparam2, while SpecificRevision
			// stays set in setparam.
			if (printRequest.RevisionID == 0L)
			{
				_dataObject2.setparam2 |= 4096;
			}
			if (printRequest.PrintNative)
			{
				_dataObject2.setparam2 |= 262144;
			}
			_dataObject2.setparam = setParamFlags;
			// The job is inserted straight from the constructor, so creating a PrintJob writes to
			// the datasource.
			Save();
		}

		private long setPageRange(long setParamsFlags, string to)
		{
			// The flags arrive by value, so the caller must keep the returned value. This sets
			// SelectedPages, the office-style range bit 2048 in setparam2 and the range text.
			setParamsFlags = FlagUtility.SetFlag(setParamsFlags, PrintFlags.SelectedPages, add: true);
			_dataObject2.setparam2 |= 2048;
			_dataObject2.pagerange = to;
			return setParamsFlags;
		}

		private void Save()
		{
			// Only a new object can be saved; a second Save throws.
			if (!base.IsNew)
			{
				throw new InvalidOperationException("The PrintJob object does not currently support updating.");
			}
			IPrintJobDataAccess printJobDataAccess = PrintJobDataAccessRegistry.Instance.GetService().Create(base.DataSourceName);
			// The job row is inserted before any request rows.
			printJobDataAccess.Insert(this);
			// Ceiling division by 30. For example, 65 IDs give (65+29)/30 = 3 rows holding 30, 30
			// and 5; zero IDs give no request rows.
			long rowCount = (_docIDs.Count + 30 - 1) / 30;
			long docIndex = 0L;
			long remainingCount = _docIDs.Count;
			for (int i = 0; i < rowCount; i++)
			{
				// Sequence numbers are 1-based and increase with each request row.
				_dataObject2.seqnum = i + 1;
				_dataObject2.keycount = ((remainingCount > 30) ? 30 : remainingCount);
				remainingCount -= _dataObject2.keycount;
				for (int j = 0; j < _dataObject2.keycount; j++)
				{
					// docIndex runs across rows, so each ID is written once, in list order.
					setKeynumCol(j + 1, _docIDs[(int)docIndex]);
					docIndex++;
				}
				printJobDataAccess.Insert(_dataObject2);
				// After every row except the last, the used slots are reset to 0 so a shorter
				// final row does not carry IDs from the row before. With 65 IDs, slots 6 to 30 of
				// row 3 are 0.
				if (i + 1 < rowCount)
				{
					for (int k = 0; k < _dataObject2.keycount; k++)
					{
						setKeynumCol(k + 1, 0L);
					}
				}
			}
		}

		/// <summary>
		/// Maps a 1-based column number from 1 to 30 onto keynum1 to keynum30 of the request row.
		/// </summary>
		private void setKeynumCol(long columnID, long value)
		{
			long slotIndex = columnID - 1;
			// Casting to ulong turns a negative index into a huge value, so one comparison rejects
			// column numbers below 1 and above 30, and such calls do nothing.
			if ((ulong)slotIndex > 29uL)
			{
				return;
			}
			switch (slotIndex)
			{
			case 0L:
				_dataObject2.keynum1 = value;
				break;
			case 1L:
				_dataObject2.keynum2 = value;
				break;
			case 2L:
				_dataObject2.keynum3 = value;
				break;
			case 3L:
				_dataObject2.keynum4 = value;
				break;
			case 4L:
				_dataObject2.keynum5 = value;
				break;
			case 5L:
				_dataObject2.keynum6 = value;
				break;
			case 6L:
				_dataObject2.keynum7 = value;
				break;
			case 7L:
				_dataObject2.keynum8 = value;
				break;
			case 8L:
				_dataObject2.keynum9 = value;
				break;
			case 9L:
				_dataObject2.keynum10 = value;
				break;
			case 10L:
				_dataObject2.keynum11 = value;
				break;
			case 11L:
				_dataObject2.keynum12 = value;
				break;
			case 12L:
				_dataObject2.keynum13 = value;
				break;
			case 13L:
				_dataObject2.keynum14 = value;
				break;
			case 14L:
				_dataObject2.keynum15 = value;
				break;
			case 15L:
				_dataObject2.keynum16 = value;
				break;
			case 16L:
				_dataObject2.keynum17 = value;
				break;
			case 17L:
				_dataObject2.keynum18 = value;
				break;
			case 18L:
				_dataObject2.keynum19 = value;
				break;
			case 19L:
				_dataObject2.keynum20 = value;
				break;
			case 20L:
				_dataObject2.keynum21 = value;
				break;
			case 21L:
				_dataObject2.keynum22 = value;
				break;
			case 22L:
				_dataObject2.keynum23 = value;
				break;
			case 23L:
				_dataObject2.keynum24 = value;
				break;
			case 24L:
				_dataObject2.keynum25 = value;
				break;
			case 25L:
				_dataObject2.keynum26 = value;
				break;
			case 26L:
				_dataObject2.keynum27 = value;
				break;
			case 27L:
				_dataObject2.keynum28 = value;
				break;
			case 28L:
				_dataObject2.keynum29 = value;
				break;
			case 29L:
				_dataObject2.keynum30 = value;
				break;
			}
		}
	}
}

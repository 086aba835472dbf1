#pragma warning disable CA1716 // Class name DocumentPacketJobItem conflicts with parameter name

using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.DocumentPackets.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets.Scheduler
{
	/// <summary>
	/// A Document Packet job item.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("DocumentPacketJobItem {ItemNum}")]
	public class DocumentPacketJobItem
	{
		/// <summary>
		/// Gets a list of <see cref="DocumentPacketJobItem"/> for a given <paramref name="jobnum"/>.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="jobnum"></param>
		/// <returns></returns>
		public static IEnumerable<DocumentPacketJobItem> GetItemsForJob(Session session, long jobnum)
		{
			// Session is required and the job number must be positive, so a job that was never
			// saved cannot be queried here.
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentGreaterThanZero(jobnum, nameof(jobnum));

			var dataAccess = new DocumentPacketDataAccess(session);
			return dataAccess.GetItemsForJob(jobnum);
		}

		/// <summary>
		/// Gets the page range.
		/// </summary>
		public string PageRange { get; private set; } = string.Empty;

		/// <summary>
		/// Initializes a new instance of <see cref="DocumentPacketJobItem"/>
		/// </summary>
		/// <remarks>
		/// For package-only use.
		/// </remarks>
		/// <param name="item"></param>
		public DocumentPacketJobItem(docpacketqueueitems item)
		{
			// Copies the queued row as stored, including its job number and packet sequence, so
			// items keep the order and ownership they were queued with.
			JobNum = item.docpacketjobnum;
			ItemNum = item.itemnum;
			FileTypeNum = item.filetypenum;
			DocumentSeqNum = item.documentseqnum;
			SeqNum = item.packetseqnum;
			Flags = item.flags;
			PageRange = item.pagerange;
		}

		/// <summary>
		/// Initializes new instance of <see cref="DocumentPacketJobItem"/>
		/// </summary>
		/// <param name="pdc"><see cref="Common.Core.Model.DocumentPacket.FinalPacketItemModel"/></param>
		public DocumentPacketJobItem(Common.Core.Model.DocumentPacket.FinalPacketItemModel pdc)
		{
			// Built from a final packet model, JobNum, DocumentSeqNum and SeqNum stay zero until
			// the item is queued against a job.
			ItemNum = pdc.ID;
			FileTypeNum = pdc.RenditionID;
			// Only the table of contents bit is set here; Flags starts at zero, so no other flag
			// can be carried over from the model.
			if (pdc.IsTableOfContents)
			{
				Flags = FlagUtility.SetFlag(Flags, DocumentPacketJobItemFlags.IsTableOfContents, true);
			}

			PageRange = pdc.PageRange;
		}

		/// <summary>
		/// Gets the job number.
		/// </summary>
		public long JobNum { get; private set; }

		/// <summary>
		/// Gets the item number.
		/// </summary>
		public long ItemNum { get; private set; }

		/// <summary>
		/// Gets the rendition number.
		/// </summary>
		public long FileTypeNum { get; private set; }

		/// <summary>
		/// Gets the document sequence number.
		/// </summary>
		public long DocumentSeqNum { get; private set; }

		/// <summary>
		/// Gets the sequence number.
		/// </summary>
		public long SeqNum { get; private set; }

		/// <summary>
		/// Gets the flag set of <see cref="DocumentPacketJobItemFlags"/> associated with the instance.
		/// </summary>
		public long Flags { get; private set; }

		/// <summary>
		/// Gets a value indicating if the instance is a table of contents item.
		/// </summary>
		/// <returns></returns>
		public bool IsTableOfContents()
		{
			// Reads only the table of contents bit, so other bits stored in Flags do not affect
			// the result.
			return FlagUtility.IsFlagSet(Flags, DocumentPacketJobItemFlags.IsTableOfContents);
		}
	}
}

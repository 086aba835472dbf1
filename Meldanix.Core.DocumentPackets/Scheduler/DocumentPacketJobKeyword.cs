#pragma warning disable CA1716 // Class name DocumentPacketJobKeyword conflicts with parameter name

using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.DocumentPackets.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets.Scheduler
{
	/// <summary>
	/// A Document Packet job keyword.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("DocumentPacketJobKeyword {Value}")]
	public class DocumentPacketJobKeyword
	{
		/// <summary>
		/// Gets a list of <see cref="DocumentPacketJobKeyword"/> for a given <paramref name="jobnum"/>.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="jobnum"></param>
		/// <returns></returns>
		public static IEnumerable<DocumentPacketJobKeyword> GetKeywordsForJob(Session session, long jobnum)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentGreaterThanZero(jobnum, nameof(jobnum));

			var dataAccess = new DocumentPacketDataAccess(session);
			return dataAccess.GetKeywordsForJob(jobnum);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		public string Value { get; private set; } = string.Empty;

		/// <summary>
		/// Initializes new instance of <see cref="DocumentPacketJobKeyword"/>
		/// </summary>
		/// <remarks>
		/// For package-only use.
		/// </remarks>
		/// <param name="keyword"></param>
		public DocumentPacketJobKeyword(docpacketqueuekeywords keyword)
		{
			// Value is stored exactly as queued; any date normalisation happens in the constructor
			// that takes a keyword.
			JobNum = keyword.docpacketjobnum;
			KeyTypeNum = keyword.keytypenum;
			Value = keyword.value;
		}

		/// <summary>
		/// Initializes new instance of <see cref="DocumentPacketJobKeyword"/>
		/// </summary>
		/// <param name="keyword"></param>
		public DocumentPacketJobKeyword(Keyword keyword)
		{
			KeyTypeNum = keyword.KeywordType.ID;
			// Empty or whitespace values are kept as they are, because parsing them as a date
			// would throw.
			Value = keyword.GetNormalizedString();

			if (!string.IsNullOrWhiteSpace(Value))
			{
				// Timestamps and dates are rewritten in a fixed sortable form, for example
				// "2024-03-05 14:07:00" for a timestamp or "2024-03-05" for a date. DateTime.Parse
				// throws on text it cannot read.
				Value = keyword.DataType switch
				{
					Keywords.KeywordDataType.Timestamp => DateTime.Parse(Value).ToString("yyyy-MM-dd HH:mm:ss"),
					Keywords.KeywordDataType.Date => DateTime.Parse(Value).ToString("yyyy-MM-dd"),
					_ => Value,
				};
			}
		}

		/// <summary>
		/// Gets the job number.
		/// </summary>
		public long JobNum { get; private set; }

		/// <summary>
		/// Gets the key type number.
		/// </summary>
		public long KeyTypeNum { get; private set; }
	}
}

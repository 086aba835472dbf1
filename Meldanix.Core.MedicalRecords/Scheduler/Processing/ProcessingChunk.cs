/*
 * Immutable holder for one chunk of work: its size, an inclusive-looking ID range given as minimum
 * and maximum, and a flag for the last chunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.Processing
{
	/// <summary>
	/// The constructor stores the values as given, without checking that the minimum is at most the
	/// maximum or that the size matches the range.
	/// </summary>
	public class ProcessingChunk : IProcessingChunk
	{
		public ProcessingChunk( long chunkSize, long minimumID, long maximumID, bool endOfChunk )
		{
			ChunkSize = chunkSize;
			MinimumID = minimumID;
			MaximumID = maximumID;
			EndOfChunk = endOfChunk;
		}

		public long ChunkSize { get; }
		public long MinimumID { get; }
		public long MaximumID { get; }
		public bool EndOfChunk { get; }
	}
}

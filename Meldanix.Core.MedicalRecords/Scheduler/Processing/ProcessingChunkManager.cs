using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Logging;
using Meldanix.Types;
#endregion

namespace Meldanix.Core.MedicalRecords.Scheduler.Processing
{
    /// <summary>
    /// Manages getting chunks of information for processing.
    /// </summary>
    internal class ProcessingChunkManager
    {
        /// <summary>
        /// Upper cap on the recomputed block size; the resize formula can scale a fast chunk up
        /// without bound, so anything above this is trimmed back to it.
        /// </summary>
        private static readonly long TARGET_MAXIMUM_CHUNK_SIZE = 500000;
        /// <summary>
        /// Target duration of one chunk in milliseconds; the tolerance band below runs from 24000
        /// to 36000 ms around it.
        /// </summary>
        private static readonly long TARGET_PROCESSING_TIME = 30000;
        private static readonly long TARGET_PROCESSING_TIME_MINIMUM = (long)(TARGET_PROCESSING_TIME * 0.8);
        private static readonly long TARGET_PROCESSING_TIME_MAXIMUM = (long)(TARGET_PROCESSING_TIME * 1.2);
        /// <summary>
        /// Only the last 10 executed chunks feed the weighted average, so old timings stop
        /// influencing the block size.
        /// </summary>
        private static readonly long MAX_QUEUE_SIZE = 10;

        private Stopwatch _jobTime = new Stopwatch();
        private IList<long> _primaryIDs;

        private long _chunkSize = 100000;
        private int _currentChunk = -1;

        private struct ClinicalDateHistoricChunk
        {
            public readonly long ExecutionTime;
            public readonly long ChunkSize;

            public ClinicalDateHistoricChunk(long _execTime, long _chunkSize)
            {
                this.ExecutionTime = _execTime;
                this.ChunkSize = _chunkSize;
            }
        }
        private readonly Queue<ClinicalDateHistoricChunk> _executedChunks = new Queue<ClinicalDateHistoricChunk>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessingChunkManager"/> class with the 
        /// specified parameters.
        /// </summary>
        /// <param name="diagnosticDisplayName">The diagnostic console display name.  This display name will be used when punching the diagnostic
        /// console.  If this value is set to <see cref="NULL"/>, '<see cref="IDataAccessor.TableName"/>'  will be used instead.</param>
        /// <param name="sessionID">The ID of the session where the diagnostic console messages will be punched.</param>
        /// <param name="maintainPrimaryChunkIDs">True to configure chunking with primary ID support.  In this mode, primary IDs are chunked into block sizes
        /// and each chunk is defined as being between 2 primary IDs and applying to multiple results.
        /// 
        /// False to configure chunking without primary ID support.  In this mode, primary IDs will not be specified in order
        /// to increase perforamnce.  Each chunk will have defined only a block size since the primary IDs will not be needed
        /// to build the query.</param>
        /// <param name="dataAccessor">The interface for accessing the chunk data from a data source table.</param>
        public ProcessingChunkManager(String diagnosticDisplayName, String sessionID, Boolean maintainPrimaryChunkIDs, IProcessingChunkDataAccessor dataAccessor)
        {
            this.SessionID = sessionID;

            this.DiagnosticDisplayName = diagnosticDisplayName;

            this.MaintainPrimaryChunkIDs = maintainPrimaryChunkIDs;
            this.ChunkDataAccessor = dataAccessor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessingChunkManager"/> class with the 
        /// specified parameters.
        /// </summary>
        /// <param name="diagnosticDisplayName">The diagnostic console display name.  This display name will be used when punching the diagnostic
        /// console.  If this value is set to <see cref="NULL"/>, '<see cref="IDataAccessor.TableName"/>'  will be used instead.</param>
        /// <param name="sessionID">The ID of the session where the diagnostic console messages will be punched.</param>
        /// <param name="maintainPrimaryChunkIDs">True to configure chunking with primary ID support.  In this mode, primary IDs are chunked into block sizes
        /// and each chunk is defined as being between 2 primary IDs and applying to multiple results.
        /// 
        /// False to configure chunking without primary ID support.  In this mode, primary IDs will not be specified in order
        /// to increase perforamnce.  Each chunk will have defined only a block size since the primary IDs will not be needed
        /// to build the query.</param>
        /// <param name="dataAccessor">The interface for accessing the chunk data from a data source table.</param>
        /// <param name="defaultChunkSize">The default block size that should be used for all chunks.</param>
        /// <exception cref="ArgumentOutOfRangeException">If <paramref name="defaultChunkSize"/> is less than or equal to '0'.</exception>
        public ProcessingChunkManager(String diagnosticDisplayName, String sessionID, bool maintainPrimaryChunkIDs, IProcessingChunkDataAccessor dataAccessor, Int64 defaultChunkSize)
            : this(diagnosticDisplayName, sessionID, maintainPrimaryChunkIDs, dataAccessor)
        {
            Common.Guard.VerifyArgumentGreaterThanZero(defaultChunkSize, "defaultChunkSize");
            this._chunkSize = defaultChunkSize;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the ID of the session where the diagnostic console messages will be punched.
        /// </summary>
        private String SessionID
        {
            get;
        }

        /// <summary>
        /// Gets the diagnostic console display name.  This display name will be used when punching the diagnostic console.  If this
        /// value is set to <see cref="NULL"/>, '<see cref="IDataAccessor.TableName"/>' will be used instead.
        /// </summary>
        private String DiagnosticDisplayName
        {
            get;
        }

        /// <summary>
        /// Gets whether this instance is configured to maintain the use of primary chunk IDs (true) 
        /// or if it has be instructed not to use primary chunk IDs (false).  When true, primary IDs
        /// are chunked into block sizes and each chunk is defined as being between 2 primary IDs and 
        /// applying to multiple results.  When false, primary IDs will not be specified in order
        /// to increase perforamnce.  Each chunk will have defined only a block size since the primary IDs will not be needed
        /// to build the query.
        /// </summary>
        private Boolean MaintainPrimaryChunkIDs
        {
            get;
        }

        /// <summary>
        /// Gets the interface for accessing the chunk data from the data source.
        /// </summary>
        private IProcessingChunkDataAccessor ChunkDataAccessor
        {
            get;
        }
    
        #endregion

        #region Instance Methods

        /// <summary>
        /// Gets the next <see cref="IProcessingChunk"/> that contains the <see cref="IProcessingChunk.MaximumID"/> 
        /// as being the value that comes before <paramref name="primaryID"/>
        /// </summary>
        /// <param name="primaryID">The Primary Key ID that was last processed.  The next chunk's 
        /// maximum value will be the value that comes immediately before this parameter's value.</param>
        /// <returns>The next IProcessingChunk that contains the maximum ID of the last parameter primary ID
        /// or null if thre are no more chunks.</returns>
        public IProcessingChunk GetNextChunk(Int64 primaryID)
        {
            // The first call loads the ID boundaries lazily, from 0 up to the given primary ID.
            if (this._primaryIDs == null)
                this.LoadChunks(0, primaryID);

            this._currentChunk++;
            // Without primary ID support the list is never loaded and there is no end condition
            // here, so the caller has to decide when to stop.
            if (this.MaintainPrimaryChunkIDs && _currentChunk >= this._primaryIDs.Count)
                return null;

            IProcessingChunk result = this.GetChunk(_currentChunk);
            // The timer starts after the chunk is built, so GetElapsedTime measures only the
            // caller's processing of this chunk.
            this._jobTime.Restart();

            return result; ;
        }

        /// <summary>
        /// Loads into memory all chunks between <paramref name="minID"/> and <paramref name="primaryID"/>.
        /// Does nothing if <see cref="MaintainPrimaryChunkIDs"/> is false.
        /// </summary>
        /// <param name="minID">The inclusive lower bound for chunk primary IDs being loaded.</param>
        /// <param name="primaryID">The inclusive upper primary ID being loaded in the chunk.</param>
        public void LoadChunks(Int64 minID, Int64 primaryID)
        {
            // Without primary ID support the chunk is defined only by its block size, so a size
            // change needs no reload.
            if (MaintainPrimaryChunkIDs)
            {
                String message = String.Format("Loading IDs based on a block size of {0}.", this._chunkSize);
                this.WriteToDiagnosticConsole(message);

                // The accessor returns boundary IDs; GetChunk treats entry i as a chunk's maximum
                // and entry i+1 as its minimum, so the list is expected in descending order.
                this._primaryIDs = this.ChunkDataAccessor.GetIDRanges(primaryID, minID, this._chunkSize);

                message = String.Format("Loaded {0} block(s)", this._primaryIDs.Count);
                this.WriteToDiagnosticConsole(message);

                // Reset to -1 because GetNextChunk increments before reading, which makes the next
                // call return index 0 of the new list.
                this._currentChunk = -1;
            }
        }

        /// <summary>
        /// Gets the elapsed time since the chunk was scheduled and stops the execution timer.
        /// </summary>
        /// <param name="evaluateChunkSize">True to evaluate the chunk time to determine whether the chunk size
        /// should be increased or decreased.  False will ignore evaluating the results and change the chunk size.</param>
        /// <param name="primaryID">The Primary Key ID that was last processed.  The next chunk's 
        /// maximum value will be the value that comes immediately before this value.</param>
        /// <returns>The elapsed time, in milliseconds, since the <see cref="GetNextChunk(Int64)"/> method was last called.</returns>
        public Int64 GetElapsedTime(Boolean evaluateChunkSize, Int64 primaryID)
        {
            // The re-evaluation runs only once per started chunk; later calls while the timer is
            // stopped just return the last elapsed time.
            if (this._jobTime.IsRunning)
            {
                this._jobTime.Stop();

                if (evaluateChunkSize)
                    this.ReevaluateChunkSizes(primaryID);
            }

            return this._jobTime.ElapsedMilliseconds;
        }

        /// <summary>
        /// Handles a timeout occurring.  This will modify the chunk size to a smaller size and reload
        /// the remaining chunks.
        /// </summary>
        /// <param name="primaryID">The Primary Key ID that was last processed.  The next chunk's 
        /// maximum value will be the value that comes immediately before this value.</param>
        /// <returns>The new size of the chunk.</returns>
        public Int64 HandleTimeout(Int64 primaryID)
        {
            Int64 originalChunk = this._chunkSize;

            // Integer division: a block size of 100000 becomes 20000, and any size below 5 becomes
            // 0.
            this._chunkSize /= 5;

            String message = String.Format("Timeout occurred.  Modifying block size from {0} to {1}.", originalChunk, this._chunkSize);
            this.WriteToDiagnosticConsole(message);

            // The ranges are reloaded from the minimum of the chunk that timed out, so that range
            // is split into smaller chunks and tried again.
            IProcessingChunk currentChunk = this.GetChunk(_currentChunk);
            this.LoadChunks(currentChunk.MinimumID, primaryID);

            return this._chunkSize;
        }

        /// <summary>
        /// Reevaluates whether the chunk size should be modified and, if the chunk size has changed, remaining chunks will
        /// be reloaded with the new chunk size.  The total time used to run all previous queries will be considered
        /// along with the number of items processed.
        /// </summary>
        /// <param name="primaryID">The Primary Key ID that was last processed.  The next chunk's 
        /// maximum value will be the value that comes immediately before this value.</param>
        private void ReevaluateChunkSizes(Int64 primaryID)
        {            
            // A zero elapsed time would be recorded as a zero execution time and break the
            // division at 271, so such chunks are neither recorded nor used for resizing.
            if (this._jobTime.ElapsedMilliseconds == 0)
                return;

            // The chunk is recorded even when it lands inside the target band, so the history
            // keeps the good timings as well.
            this._executedChunks.Enqueue(new ClinicalDateHistoricChunk(this._jobTime.ElapsedMilliseconds, this._chunkSize));

            if (this._executedChunks.Count > MAX_QUEUE_SIZE)
                this._executedChunks.Dequeue();            

            // Both bounds are exclusive here, but 268 treats equality as out of band; a time of
            // exactly 24000 or 36000 ms skips this return and can still trigger a resize.
            if ((this._jobTime.ElapsedMilliseconds > TARGET_PROCESSING_TIME_MINIMUM) && (this._jobTime.ElapsedMilliseconds < TARGET_PROCESSING_TIME_MAXIMUM))
                return;

            Int64 crunchCount = 1;
            Int64 weightsUsed = 0;
            Double prevChunkSizes = 0;
            Double prevExecutionTimes = 0;

            foreach (ClinicalDateHistoricChunk historicChunk in this._executedChunks)
            {
                // Weights are 1, 4, 9, ... by position in the queue, so the most recent chunks
                // dominate. For example, with sizes 100000 and 50000 the weights are 1 and 4,
                // giving an average size of (100000 + 200000) / 5 = 60000.
                Int64 weightUsed = Convert.ToInt64(Math.Pow(crunchCount, 2));
                prevExecutionTimes += historicChunk.ExecutionTime * weightUsed;
                prevChunkSizes += historicChunk.ChunkSize * weightUsed;
                weightsUsed += weightUsed;

                crunchCount++;
            }

            Int64 avgChunkSize = Convert.ToInt64(prevChunkSizes / weightsUsed);
            Int64 avgExecutionTime = Convert.ToInt64(prevExecutionTimes / weightsUsed);
            Double avgExecutionTimeSeconds = avgExecutionTime / 1000.0;

            // Even when the last chunk was out of band, nothing changes if the weighted average is
            // still inside the band.
            if ((avgExecutionTime <= TARGET_PROCESSING_TIME_MINIMUM) || (avgExecutionTime >= TARGET_PROCESSING_TIME_MAXIMUM))
            {
                Int64 oldChunk = this._chunkSize;
                // The size is scaled linearly toward the target time. For example, 100000 items in
                // 60000 ms gives 30000 / 60000 × 100000 = 50000.
                this._chunkSize = Convert.ToInt64(((Double)TARGET_PROCESSING_TIME / avgExecutionTime) * avgChunkSize);

                // Trim chunkSize, as needed, to ensure reasonable lengths
                if (this._chunkSize > TARGET_MAXIMUM_CHUNK_SIZE)
                    this._chunkSize = TARGET_MAXIMUM_CHUNK_SIZE;

                // The reload restarts the range list at index 0, so it is skipped when the size is
                // unchanged.
                if (this._chunkSize != oldChunk)
                {
                    String message = String.Format("Processing {0} items in {1:0.000} seconds on average.", avgChunkSize, avgExecutionTimeSeconds);
                    this.WriteToDiagnosticConsole(message);

                    message = String.Format("Changing block size from {0} to {1}.", oldChunk, this._chunkSize);
                    this.WriteToDiagnosticConsole(message);

                    IProcessingChunk currentChunk = this.GetChunk(this._currentChunk);
                    // The reload starts from the current chunk's maximum ID, which differs from
                    // HandleTimeout's use of the minimum, so the processed chunk's range falls
                    // inside the reloaded set.
                    this.LoadChunks(currentChunk.MaximumID, primaryID);
                }
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the chunk based on the specified index and the current block size.
        /// </summary>
        /// <param name="index">The 0-based index of the chunk.  
        /// Beneath the hood, the <see cref="IProcessingChunk.MayThrowNullRecordset"/> will also be set to true if this is the last chunk.</param>
        /// <returns>The Processing Chunk instance.</returns>
        private IProcessingChunk GetChunk(Int32 index)
        {
            Int64 maxID = 0;
            Int64 minID = 0;
            Boolean mayThrowNullRecordset = false;

            // An out-of-range index, or chunking without primary IDs, yields a chunk with both IDs
            // set to 0 that carries only the block size.
            if (this.MaintainPrimaryChunkIDs && (index >= 0) && (index < this._primaryIDs.Count))
            {
                maxID = this._primaryIDs[index];
                // The last boundary has no lower neighbour, so its minimum stays 0 and the chunk
                // is flagged because it may return no records.
                if (index + 1 < this._primaryIDs.Count)
                    minID = this._primaryIDs[index + 1];
                else
                    mayThrowNullRecordset = true;
            }

            return new ProcessingChunk(this._chunkSize, maxID, minID, mayThrowNullRecordset);
        }

        /// <summary>
        /// Writes the message to the session's error viewer.
        /// </summary>
        private void WriteToDiagnosticConsole(String message)
        {
            HL7Writer.WriteMessage(message, this.SessionID, this.DiagnosticDisplayName, Microsoft.Extensions.Logging.LogLevel.Information);
        }
        #endregion

    }
}

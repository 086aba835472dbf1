/*
 * Splits sequences into chunks no larger than a configurable limit, and checks whether a capture
 * process's steps include a given action. The limit is re-read from the "BatchInClauseLimit" app
 * setting on every access.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;

namespace Meldanix.Core
{   
    /// <summary>
    /// Class for batch data utilities
    /// </summary>
    public static class BatchDataUtilities
    {   
        const int INCLAUSE_LIMIT = 249;
        /// <summary>
        /// Holds the last accepted limit. Once a valid setting has been read, it is kept even if
        /// the setting is later removed or becomes invalid.
        /// </summary>
        private static int _inClauseLimit = INCLAUSE_LIMIT;

        /// <summary>
        /// IN Clause Limit property
        /// </summary>
        public static int InClauseLimit
        {
            get
            {
                try
                {
                    if (ConfigurationManager.AppSettings["BatchInClauseLimit"] != null)
                    {
                        int customUdpateLimit = INCLAUSE_LIMIT;

                        // Only values from 50 through 999 are accepted. For example, "1000" or
                        // "40" is ignored and the previous limit is kept.
                        if (Int32.TryParse(ConfigurationManager.AppSettings["BatchInClauseLimit"], out customUdpateLimit)
                            && customUdpateLimit > 49 && customUdpateLimit < 1000)
                        {
                            _inClauseLimit = customUdpateLimit;
                        };
                    }

                }
                catch (Exception ex)
                {
                    // A failed configuration read is logged, and the cached limit is returned
                    // instead.
                    Meldanix.Logging.DiagnosticsLogger.WriteError(ex);
                }

                return _inClauseLimit;
            }
        }

        /// <summary>
        /// Chuncks the list.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static List<List<T>> Chunk<T>(this IEnumerable<T> source )
        {
            // Groups by element index divided by the limit, and the limit is re-read for each
            // element. With a limit of 249, 500 items yield chunks of 249, 249 and 2. An empty
            // source yields an empty list.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / InClauseLimit)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        /// <summary>
        /// Determines whether or not the current capture process (represented by scanProcessID) contains an action.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">SCan process to look at</param>
        /// <param name="action">What action we're looking for</param>
        /// <returns></returns>
        public static bool DoesCaptureProcessContainAction( Session session, long scanProcessID, BatchDocumentAction action )
        {            
            var steps = getCurrentSteps( session, scanProcessID );
            // A null result only happens when the session is null, and it is treated as no match.
            if (steps == null)
                return false;

            return steps.Any( match => match.Action == action );
        }

        private static IEnumerable<BatchDocumentStep> getCurrentSteps( Session session, long scanProcessID )
        {
            // The steps are put into a list so the lookup finishes before Any runs.
            if ( session != null )
                return StatusStepDataAccessRegistry.Instance.GetService().Create( session )
                                                    .GetStepsByScanProcessID( scanProcessID ).ToList();

            return null;
        }
    }
}

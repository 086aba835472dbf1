/*
 * Runs versioned upgrade steps against a LINQ to SQL context. Subclasses supply two step lists,
 * one for preprocessing and one for the main update. Preprocess and Update both walk from the
 * current version up to the desired one. At each version they run the step that starts there, with
 * the matching before and after hooks around it, and jump to the version that step ends at. The
 * first failure is logged and stops the walk.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.Data
{
    internal abstract class DatabaseUpdateExecutor<T> where T : System.Data.Linq.DataContext
    {
        /// <summary>
        /// Lookup uses SingleOrDefault outside the try block. Two steps with the same
        /// PreUpdateVersion therefore throw out of Preprocess or Update.
        /// </summary>
        protected abstract IEnumerable<UpdateMechanism<T>> PreprocessorMap { get; }
        protected abstract IEnumerable<UpdateMechanism<T>> UpdateMap { get; }

        public void Preprocess( T context, long currentVersion, long desiredVersion )
        {
            ExecuteUpdateMechanisms( context, currentVersion, desiredVersion, PreprocessorMap, 
                OnBeforePreprocess, OnAfterPreprocess );
            // The message reports the requested range, not the version the walk actually reached.
            DiagnosticsLogger.WriteTraceMessage( "Preprocess updates complete of offline database from v{0} to v{1}.", currentVersion, desiredVersion );
        }

        /// <summary>
        /// The preprocess hooks default to doing nothing, while the update hooks below must be
        /// supplied by subclasses.
        /// </summary>
        protected virtual void OnBeforePreprocess( T context, long currentVersion, long targetVersion ) { }
        protected virtual void OnAfterPreprocess( T context, long previousVersion, long currentVersion ) { }
        protected abstract void OnBeforeUpdate( T context, long currentVersion, long targetVersion );
        protected abstract void OnAfterUpdate( T context, long previousVersion, long currentVersion );

        public void Update( T context, long currentVersion, long desiredVersion )
        {
            ExecuteUpdateMechanisms( context, currentVersion, desiredVersion, UpdateMap, 
                OnBeforeUpdate, OnAfterUpdate );
            DiagnosticsLogger.WriteTraceMessage( "Update complete of offline database from v{0} to v{1}.", currentVersion, desiredVersion );
        }

        private static void ExecuteUpdateMechanisms( T context, long currentVersion, long desiredVersion,
            IEnumerable<UpdateMechanism<T>> updateMechanisms, 
            Action<T, long, long> OnBefore, Action<T, long, long> OnAfter )
        {
            // Take current 3, desired 5, and steps 3→5 and 5→6. Step 3→5 runs and current becomes
            // 5. Then 5→6 also runs, because 5 ≤ 5, and the walk ends at 6.
            while ( currentVersion <= desiredVersion )
            {
                var mechanism = updateMechanisms.Where( um => um.PreUpdateVersion == currentVersion )
                    .SingleOrDefault();
                if ( mechanism != null )
                {
                    try
                    {
                        OnBefore( context, currentVersion, mechanism.PostUpdateVersion );
                        mechanism.Update( context );
                        // The version advances only after the step returns, and the after-hook
                        // receives the step's start and end versions.
                        currentVersion = mechanism.PostUpdateVersion;
                        OnAfter( context, mechanism.PreUpdateVersion, currentVersion );
                    }
                    catch ( Exception e )
                    {
                        DiagnosticsLogger.WriteError( e );
                        // A failing hook or step is logged and ends the walk, so later steps don't
                        // run and no exception reaches the caller.
                        break;
                    }
                }
                else
                {
                    // A version with no step is skipped one at a time.
                    currentVersion += 1;
                }
            }
        }
    }

    /// <summary>
    /// Describes one step: the version it applies to, the version it leaves the database at, and
    /// the action that does the work. The values are fixed by the constructor.
    /// </summary>
    internal class UpdateMechanism<T>
    {
        public UpdateMechanism( long preUpdateVersion, long postUpdateVersion, Action<T> updater )
        {
            PreUpdateVersion = preUpdateVersion;
            PostUpdateVersion = postUpdateVersion;
            Update = updater;
        }

        public long PreUpdateVersion { get; private set; }
        public long PostUpdateVersion { get; private set; }
        public Action<T> Update { get; private set; }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Container class used to store resources that should be allocated once per thread rather than
    /// once per volume in order to save resources.
    /// 
    /// While this class is a generic container, an instance should only be used for analyzing volumes,
    /// where it serves the following purposes:
    /// - Create a file access implementation (for hasher and analyzer to use)
    /// - Create a file hasher specific to analysis
    /// - Maintain analysis-specific log information within its contained IPMSessionContext
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class AnalysisPerThreadResources : IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call so that repeated Dispose calls release the hasher only
        /// once.
        /// </summary>
        private bool disposedValue;

        /// <summary>Contained context with analysis-specific log info</summary>
        internal IPMSessionContext Context { get; private set; }

        /// <summary>Logger of the contained context, used for easy access</summary>
        internal IPMLogger Logger => Context.Logger;

        /// <summary>File access impl which can be used to access a file relative to an IMountedPlatterAccess</summary>
        internal IFileAccessImpl FileAccessImpl { get; private set; }

        /// <summary>Hasher which can be shared across multiple files being analyzed by the same thread at once</summary>
        internal IFileHasher FileHasher { get; private set; }

        /// <summary>
        /// Constructor which creates a container for resources that should be allocated once per thread.
        /// </summary>
        /// <param name="context">a session context for the current thread. The analysis-specific IPMSessionContext
        ///                         will be a clone of this context, with its logging prefix formatted appropriately</param>
        /// <param name="checksumType">checksum type which will be used when hashing files</param>
        internal AnalysisPerThreadResources(IPMSessionContext context, Common.Core.Model.PlatterManagement.AnalysisChecksumType checksumType)
        {
            // Clone rather than share the caller's context, so the "Analysis - " prefix and the
            // per-file data set through the GetContext and GetLogger overloads stay on this
            // thread's copy. The thread's own context is left unchanged.
            Context = context.Clone("Analysis - ");

            // Both resources come from the cloned context's factory. They are built once here and
            // reused for every file this thread analyzes, instead of being built once per volume.
            FileAccessImpl = Context.Factory.GetFileAccessImpl();
            // The checksum type is fixed for the lifetime of this object. A different checksum
            // type needs a new AnalysisPerThreadResources.
            FileHasher = Context.Factory.Analysis.GetFileHasher(checksumType);
        }

        /// <summary>
        /// Returns the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="bKeepDiskgroupInfo">used when retrieving a copy of a file; this will keep the logging information from the original volume rather than being updated with the current volume</param>
        /// <returns>The analysis-specific session context</returns>
        internal IPMSessionContext GetContext(string path, bool bKeepDiskgroupInfo = false)
        {
            // Every GetContext and GetLogger overload changes state on the one shared logger and
            // returns that same object. The logged volume data therefore always reflects the most
            // recent call, so call the overload again before logging for a different file.
            Context.Logger.SetData(path, bKeepDiskgroupInfo);
            return Context;
        }

        /// <summary>
        /// Returns the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="platterAccess">platter access associated with the file being analyzed</param>
        /// <returns>The analysis-specific session context</returns>
        internal IPMSessionContext GetContext(string path, IMountedPlatterAccess platterAccess)
        {
            // The platter access supplies the disk group, volume and platter numbers in the same
            // order as the four-argument overload takes them.
            Context.Logger.SetData(path, platterAccess.DiskgroupNum, platterAccess.VolumeNum, platterAccess.PlatterNum);
            return Context;
        }

        /// <summary>
        /// Returns the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <param name="logicalplatternum">logical number of the volume containing the file</param>
        /// <param name="physicalplatternum">physical number of the volume containing the file</param>
        /// <returns>The analysis-specific session context</returns>
        internal IPMSessionContext GetContext(string path, long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            Context.Logger.SetData(path, diskgroupnum, logicalplatternum, physicalplatternum);
            return Context;
        }

        /// <summary>
        /// Returns the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <param name="logicalplatternum">logical number of the volume containing the file</param>
        /// <returns>The analysis-specific session context</returns>
        internal IPMSessionContext GetContext(string path, long diskgroupnum, long logicalplatternum)
        {
            Context.Logger.SetData(path, diskgroupnum, logicalplatternum);
            return Context;
        }

        /// <summary>
        /// Returns the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <returns>The analysis-specific session context</returns>
        internal IPMSessionContext GetContext(string path, long diskgroupnum)
        {
            Context.Logger.SetData(path, diskgroupnum);
            return Context;
        }

        /// <summary>
        /// Returns the logger of the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="bKeepDiskgroupInfo">used when retrieving a copy of a file; this will keep the logging information from the original volume rather than being updated with the current volume</param>
        /// <returns>The logger of the analysis-specific session context</returns>
        internal IPMLogger GetLogger(string path, bool bKeepDiskgroupInfo = false)
        {
            // GetLogger has the same side effect as GetContext. The only difference is that it
            // returns the logger instead of the whole context.
            Logger.SetData(path, bKeepDiskgroupInfo);
            return Logger;
        }

        /// <summary>
        /// Returns the logger of the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="platterAccess">platter access associated with the file being analyzed</param>
        /// <returns>The logger of the analysis-specific session context</returns>
        internal IPMLogger GetLogger(string path, IMountedPlatterAccess platterAccess)
        {
            Logger.SetData(path, platterAccess.DiskgroupNum, platterAccess.VolumeNum, platterAccess.PlatterNum);
            return Logger;
        }

        /// <summary>
        /// Returns the logger of the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <param name="logicalplatternum">logical number of the volume containing the file</param>
        /// <param name="physicalplatternum">physical number of the volume containing the file</param>
        /// <returns>The logger of the analysis-specific session context</returns>
        internal IPMLogger GetLogger(string path, long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            Logger.SetData(path, diskgroupnum, logicalplatternum, physicalplatternum);
            return Logger;
        }

        /// <summary>
        /// Returns the logger of the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <param name="logicalplatternum">logical number of the volume containing the file</param>
        /// <returns>The logger of the analysis-specific session context</returns>
        internal IPMLogger GetLogger(string path, long diskgroupnum, long logicalplatternum)
        {
            Logger.SetData(path, diskgroupnum, logicalplatternum);
            return Logger;
        }

        /// <summary>
        /// Returns the logger of the analysis-specific session context created by the constructor for this object.
        /// 
        /// Sets the current volume data based on the given arguments (defers to IPMLogger)
        /// so any analysis that is subsequently logged through this context will be logged with the given data.
        /// </summary>
        /// <param name="path">relative path of the file being analyzed</param>
        /// <param name="diskgroupnum">number of the disk group in which the file was found</param>
        /// <returns>the logger of the analysis-specific session context</returns>
        internal IPMLogger GetLogger(string path, long diskgroupnum)
        {
            Logger.SetData(path, diskgroupnum);
            return Logger;
        }

        #region IDisposable Support
        /// <summary>
        /// Only the hasher is disposed here. The cloned context and the file access impl are not
        /// released by this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This runs only on an explicit Dispose. There is no finalizer, so an instance
                    // that is never disposed keeps its hasher until it is collected.
                    FileHasher.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// GC.SuppressFinalize is not called, and no finalizer is declared, so there is nothing for
        /// it to suppress.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

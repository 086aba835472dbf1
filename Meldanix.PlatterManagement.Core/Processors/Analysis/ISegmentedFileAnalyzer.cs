using System.Collections.Concurrent;
using System.Collections.Generic;

using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Analyzes a file form2xml file for a volume analysis based off provided job. Checks that the file
    /// exists, verifying various information about the file
    /// </summary>
    internal interface ISegmentedFileAnalyzer
    {
        /// <summary>
        /// Analyzes the given file for a volume analysis based off provided job. 
        /// Checks that the file exists, verifying various information about the file
        /// </summary>
        /// <param name="context">Context to use for requests</param>
        /// <param name="jobState">Job state containing job information</param>
        /// <param name="fileState">Contains information about the file being analyzed</param>
        /// <param name="sectionsToCheck">FileObject sections to verify</param>
        /// <param name="plattersWithFile">thread safe list of platter access mounts contianing a file</param>
        /// <returns>Returns whether the file is good</returns>
        bool AnalyzeSegmentedFile(IPMSessionContext context, JobState jobState, AnalysisFileState fileState,
            List<FileSection> sectionsToCheck, ConcurrentBag<IMountedPlatterAccess> plattersWithFile);
    }
}

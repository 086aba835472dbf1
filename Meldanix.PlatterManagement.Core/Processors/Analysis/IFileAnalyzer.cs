namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Analyzes a file for a volume analysis based off provided job. Checks that the file
    /// exists, verifying various information about the file
    /// </summary>
    internal interface IFileAnalyzer
    {
        /// <summary>
        /// Analyzes the given file, verifying various information about the file against
        /// the database. Updates the progress if needed.
        /// </summary>
        void AnalyzeFile();
    }
}

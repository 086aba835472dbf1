/*
 * Records whether the compared copies agreed on length and on hashes; AllMatch needs both.
 */
namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class ComparisonResult
    {
        public static readonly ComparisonResult FullSuccess = new ComparisonResult(true, true);

        public bool LengthsMatch { get; private set; }
        public bool HashesMatch { get; private set; }
        public bool AllMatch => LengthsMatch && HashesMatch;

        /// <summary>
        /// This form sets both flags to the same value, for example false for a length mismatch.
        /// </summary>
        public ComparisonResult(bool lengthsMatch)
        {
            LengthsMatch = lengthsMatch;
            HashesMatch = lengthsMatch;
        }

        public ComparisonResult(bool lengthsMatch, bool hashesMatch)
        {
            LengthsMatch = lengthsMatch;
            HashesMatch = hashesMatch;
        }
    }
}

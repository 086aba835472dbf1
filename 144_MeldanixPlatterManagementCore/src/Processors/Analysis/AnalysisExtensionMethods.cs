using Meldanix.Common.Core.Model.PlatterManagement;
using System;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal static class AnalysisExtensionMethods
    {
        /// <summary>
        /// The rank is the enum's numeric value, so reordering or renumbering AnalysisType changes
        /// the ranking. Any undefined value throws.
        /// </summary>
        public static int Rank(this AnalysisType type)
        {
            switch (type)
            {
                case AnalysisType.NONE:
                case AnalysisType.FILESIZE:
                case AnalysisType.ENHANCED:
                case AnalysisType.EXTENDED:
                    return (int)type;
                default: throw new ArgumentException($"Unknown AnalysisType {type}");
            }
        }
    }
}

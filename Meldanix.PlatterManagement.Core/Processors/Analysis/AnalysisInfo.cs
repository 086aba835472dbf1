/*
 * Holds a size and an ordered list of hashes for one copy of a file. It compares any number of
 * copies pairwise and stops at the first pair whose sizes or hashes differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class AnalysisInfo
    {
        internal long Size { get; private set; }
        internal List<byte[]> Hashes { get; private set; }

        internal AnalysisInfo(long size) : this(size, new List<byte[]>()) { }

        internal AnalysisInfo(long size, byte[] hash) : this(size, new List<byte[]>() { hash }) { }

        internal AnalysisInfo(long size, List<byte[]> hashes)
        {
            this.Size = size;
            this.Hashes = hashes;
        }

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int memcmp(byte[] b1, byte[] b2, UIntPtr count);

        private ComparisonResult Matches(AnalysisInfo other)
        {
            bool lengthsMatch = this.Size == other.Size;
            // Hashes are compared only when the sizes agree, and then position by position, so
            // both lists need the same count and order. A size mismatch reports both flags false.
            bool hashesMatch = lengthsMatch && this.Hashes.Count == other.Hashes.Count && this.Hashes.Zip(other.Hashes, CompareHashes).All(isSame => isSame);
            return new ComparisonResult(lengthsMatch, hashesMatch);
        }

        internal static ComparisonResult CompareInfo(List<AnalysisInfo> infos)
        {
            // Example: sizes 10, 10 and 12 compare copy 0 with 1 (a match), then 0 with 2, which
            // returns lengths false. An empty or one-item list skips the loops and gives
            // FullSuccess.
            for (var i = 0; i < infos.Count - 1; i++)
            {
                for (var j = i + 1; j < infos.Count; j++)
                {
                    var comparison = infos[i].Matches(infos[j]);
                    if (!comparison.AllMatch)
                    {
                        return comparison;
                    }
                }
            }
            return ComparisonResult.FullSuccess;
        }

        private static bool CompareHashes(byte[] b1, byte[] b2)
        {
            return b1.Length == b2.Length && memcmp(b1, b2, new UIntPtr((uint)b1.Length)) == 0;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca
{
    /// <summary>
    /// Sequence helpers of the workflow definition checks. Chunk is Enumerable.Chunk, which the
    /// data access classes use to split long ID lists and which .NET Framework 4.8 does not have:
    /// consecutive arrays of at most size items, the last shorter. Without a size, chunks hold the
    /// 1000 IDs that one IN list takes.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int size = 1000)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (size < 1) throw new ArgumentOutOfRangeException(nameof(size));
            return ChunkIterator(source, size);
        }

        /// <summary>
        /// Runs action on each item in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        private static IEnumerable<T[]> ChunkIterator<T>(IEnumerable<T> source, int size)
        {
            var chunk = new List<T>(size);
            foreach (T item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }
            if (chunk.Count > 0)
            {
                yield return chunk.ToArray();
            }
        }
    }
}

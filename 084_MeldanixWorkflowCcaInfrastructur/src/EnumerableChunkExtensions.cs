using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    /// <summary>
    /// Enumerable.Chunk, which the data access classes use to split long ID lists and which
    /// .NET Framework 4.8 does not have: consecutive arrays of at most size items, the last shorter.
    /// </summary>
    internal static class EnumerableChunkExtensions
    {
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int size)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (size < 1) throw new ArgumentOutOfRangeException(nameof(size));
            return ChunkIterator(source, size);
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

using System;

namespace Meldanix.Common.Capture.ArrayExtensions
{
	/// <summary>
	/// Static class for extending functionality of an <see cref="Array"/>
	/// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// Performs the specified action on every element of an <see cref="Array"/>
        /// </summary>
        /// <param name="array">the target array.</param>
        /// <param name="action">The action to be performed on each element.</param>
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            // An empty array is skipped because the do/while below would otherwise call the action
            // once.
            if (array.LongLength == 0)
                return;
            ArrayTraverse walker = new ArrayTraverse(array);
            // Position is one array reused for every call, so copy it if it must outlive the
            // action.
            do action(array, walker.Position);
            while (walker.Step());
        }
    }

    class ArrayTraverse
    {
        public int[] Position;
        private int[] maxLengths;

        public ArrayTraverse(Array array)
        {
            maxLengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; ++i)
            {
                maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        /// <summary>
        /// Advances like an odometer with dimension 0 fastest: a 2x3 array visits
        /// [0,0],[1,0],[0,1],[1,1],[0,2],[1,2] and then returns false.
        /// </summary>
        public bool Step()
        {
            for (int i = 0; i < Position.Length; ++i)
            {
                if (Position[i] < maxLengths[i])
                {
                    Position[i]++;
                    for (int j = 0; j < i; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}

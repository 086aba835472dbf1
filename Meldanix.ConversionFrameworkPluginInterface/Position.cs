using System;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Location of a note or area.
    /// Place holder, not to be used by implementors currently. NotesExtraInfo is the intended baseline.
    /// </summary>
    [Serializable]
    public struct Position
    {
        /// <summary>
        /// X and Y are plain longs with no range check, so any value, including negative, is kept
        /// as given.
        /// </summary>
        public long X;
        public long Y;

        /// <summary>
        /// Gives output such as "X=10, Y=20", useful in log messages.
        /// </summary>
        public override string ToString()
        {
            return string.Format("X={0}, Y={1}", X, Y);
        }
    } // class Position
} // namespace

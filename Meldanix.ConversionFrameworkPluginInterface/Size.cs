using System;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Size of a note or area.
    /// Place holder, not to be used by implementors currently. NotesExtraInfo is the intended baseline.
    /// </summary>
    [Serializable]
    public struct Size
    {
        /// <summary>
        /// Width and Height are plain longs with no range check, so zero or negative values are
        /// accepted as given.
        /// </summary>
        public long Width;
        public long Height;

        /// <summary>
        /// Gives output such as "Width=3, Height=4", useful in log messages.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Width={0}, Height={1}", Width, Height);
        }
    } // class Size
} // namespace

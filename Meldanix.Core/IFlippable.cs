namespace Meldanix.Core
{
    /// <summary>
    /// any object that can be flipped (i.e. mirrored) across a table.
    /// This interface specifies that the object should always return 
    /// a new object when called to flip.  Objects that are mutable
    /// should think about implementing the ICloneable interface
    /// and/or making themselves immutable.
    /// </summary>
    public interface IFlippable
    {
        /// <summary>
        /// Mirrors the object within the containing size and returns a new object rather than
        /// changing this one.
        /// </summary>
        IFlippable flip(size containedIn, Meldanix.PageFlip direction);
    }
}

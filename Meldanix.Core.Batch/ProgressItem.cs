namespace Meldanix.Core.Batch
{
    /// <summary>
    /// One pending step of a manual batch process, held on a <see cref="ProgressStack{T}"/> until
    /// it is committed for good or undone.
    /// </summary>
    public abstract class ProgressItem
    {
        /// <summary>
        /// Applies the step for good.
        /// </summary>
        public abstract void CommitChanges();

        /// <summary>
        /// Reverts the step.
        /// </summary>
        public abstract void Undo();
    }
}

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.DocPrep.
    /// </summary>
    internal class DocumentPreparationStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new document preparation production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public DocumentPreparationStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
        }
    }
}

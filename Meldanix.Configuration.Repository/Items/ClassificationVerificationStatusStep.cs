namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a Classification Verification status step from a configuration file. 
    /// </summary>
    internal class ClassificationVerificationStatusStep : StatusStep
    {
        /// <summary>
        /// Instantiate a Classification Verification status step.
        /// </summary>
        /// <param name="baseStep">A status step containing the Classification Verification configuration.</param>
        public ClassificationVerificationStatusStep(StatusStep baseStep) : base(baseStep)
        {
            // The link back lets the generic step reach this specific step, which carries no extra
            // settings.
            baseStep.SpecificStep = this;
        }
    }
}

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.DocSep.
    /// </summary>
    internal class DocumentSeparationStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new document separation production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public DocumentSeparationStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Registers this object as the specialized view of the base step, so callers reaching
            // the step through the base object see these separation settings.
            baseStep.SpecificStep = this;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether to clear keywords on separation.
        /// </summary>
        public bool IsClearKeywordsOnSeparationSet
        {
            // The flag is stored as the presence of the action's numeric code in the action
            // settings list, not as a separate boolean.
            get { return Settings.ActionSettings.Contains((long)StepAction.ClearKeywordsOnSeparation); }

            set
            {
                // The current value is passed first so the setter can compare it with the new one
                // before it calls the lambda and raises a change notification.
                SetDataObjectProperty(IsClearKeywordsOnSeparationSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.ClearKeywordsOnSeparation),
                    nameof(IsClearKeywordsOnSeparationSet));
            }
        }
        #endregion
    }
}

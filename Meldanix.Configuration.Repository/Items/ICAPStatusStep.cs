namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.ICAP.
    /// </summary>
    internal class ICAPStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new ICAP production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public ICAPStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Registers this object as the specialized view of the base step.
            baseStep.SpecificStep = this;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether ICAP requires document verification.
        /// </summary>
        public bool IsIcapRequireDocumentVerificationSet
        {
            // Uses the same action code as the ICEOB step's verification flag; the meaning depends
            // on which step type owns these settings.
            get { return Settings.ActionSettings.Contains((long)StepAction.RequireDocumentVerification); }

            set
            {
                SetDataObjectProperty(IsIcapRequireDocumentVerificationSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.RequireDocumentVerification),
                    nameof(IsIcapRequireDocumentVerificationSet));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to disable automatic document separation.
        /// </summary>
        public bool IsIcapDisableAutomaticDocumentSeparationSet
        {
            // Presence of the action code in the list means automatic separation is off for this
            // step.
            get { return Settings.ActionSettings.Contains((long)StepAction.DisableAutomaticDocumentSeparation); }

            set
            {
                SetDataObjectProperty(IsIcapDisableAutomaticDocumentSeparationSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.DisableAutomaticDocumentSeparation),
                    nameof(IsIcapDisableAutomaticDocumentSeparationSet));
            }
        }
        #endregion
    }
}

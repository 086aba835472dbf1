namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.ImageQualityReview.
    /// </summary>
    internal class ImageQualityReviewStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new image quality review production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public ImageQualityReviewStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            baseStep.SpecificStep = this;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether to reverify rescanned images.
        /// </summary>
        public bool IsReVerifyRescannedImagesSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.ReVerifyRescannedImages); }

            set
            {
                SetDataObjectProperty(IsReVerifyRescannedImagesSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.ReVerifyRescannedImages),
                    nameof(IsReVerifyRescannedImagesSet));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to disable automatic scrolling.
        /// </summary>
        public bool IsQADisableAutomaticScrollingSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.DisableAutomaticScroll); }

            set
            {
                SetDataObjectProperty(IsQADisableAutomaticScrollingSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.DisableAutomaticScroll),
                    nameof(IsQADisableAutomaticScrollingSet));
            }
        }
        #endregion
    }
}

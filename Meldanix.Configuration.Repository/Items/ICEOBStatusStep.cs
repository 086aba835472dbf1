using System;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.ICEOB.
    /// </summary>
    internal class ICEOBStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new ICEOB production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public ICEOBStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Registers this object as the specialized view of the base step.
            baseStep.SpecificStep = this;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether ICEOB requires document verification.
        /// </summary>
        public bool IsICEOBRequireDocumentVerificationSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.RequireDocumentVerification); }
            set
            {
                // Requiring verification and skipping it are mutually exclusive; turning one on
                // clears the other.
                SetDataObjectProperty(IsICEOBRequireDocumentVerificationSet, value, v =>
                {
                    SetSetting(v, Settings.ActionSettings, (long)StepAction.RequireDocumentVerification);
                    if (v)
                    {
                        // Going through the property setter raises its change notification; the
                        // recursion stops because the other setter only clears this flag when its
                        // own new value is true.
                        IsICEOBSkipVerificationSet = false;
                    }
                }, nameof(IsICEOBRequireDocumentVerificationSet));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ICEOB skips verification.
        /// </summary>
        public bool IsICEOBSkipVerificationSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.SkipVerification); }
            set
            {
                SetDataObjectProperty(IsICEOBSkipVerificationSet, value, 
                    v =>
                    {
                        SetSetting(v, Settings.ActionSettings, (long)StepAction.SkipVerification);
                        if (v)
                        {
                            // Mirror of the rule above, so at most one of the two action codes is
                            // ever set through these setters.
                            IsICEOBRequireDocumentVerificationSet = false;
                        }
                    }, nameof(IsICEOBSkipVerificationSet));
            }
        }
        #endregion
    }
}

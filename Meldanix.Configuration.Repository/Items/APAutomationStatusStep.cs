using Meldanix.Common.Core.OnBaseStudio;
using System;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// APAuotmation specific status step class
    /// </summary>
    internal class APAutomationStatusStep : StatusStep
    {

        #region constructors

        /// <summary>
        /// Class constructor, pass in the base status step
        /// </summary>
        /// <param name="baseStep">Base status step</param>
        public APAutomationStatusStep(StatusStep baseStep) : base(baseStep)
        {
            //add this specific step to the step being passed in
            baseStep.SpecificStep = this;
        }
        #endregion constructors  

        #region Public Properties

        /// <summary>
        /// When an APAutomation step has indexed a document, should it skip OCRing the pages and reading the XML?
        /// </summary>
        public bool IsIdcOcrIndexedDocsSet
        {
            get
            {
                // The option is on only while its flag is in ActionSettings.
                return Settings.ActionSettings.Contains(ActionSettingsFlags.IsIdcOcrIndexedDocs);
            }
            set
            {
                // The current value goes in with the new one so SetDataObjectProperty can compare
                // them before the flag is added or removed.
                SetDataObjectProperty(IsIdcOcrIndexedDocsSet, value, (v) => StatusStep.SetSetting(v, Settings.ActionSettings, ActionSettingsFlags.IsIdcOcrIndexedDocs), "IsIdcOcrIndexedDocsSet");
            }
        }

		/// <summary>
		/// If IsIdcOcrIndexedDocsSet is true, should the OCR results popup window be disabled?
		/// </summary>
		public bool IsIdcDisableOcrTextPopupSet
		{
			get
			{
				// Read from its own flag, so it keeps its stored state whether
				// IsIdcOcrIndexedDocsSet is on or off.
				return Settings.ActionSettings.Contains(ActionSettingsFlags.IsIdcDisableOcrTextPopup);
			}
			set
			{
				SetDataObjectProperty(IsIdcDisableOcrTextPopupSet, value, (v) => StatusStep.SetSetting(v, Settings.ActionSettings, ActionSettingsFlags.IsIdcDisableOcrTextPopup), "IsIdcDisableOcrTextPopupSet");
			}
		}

		#endregion Public Properties
	}
}

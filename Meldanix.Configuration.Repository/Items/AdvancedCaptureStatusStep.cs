using Meldanix.Common.Core.OnBaseStudio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Advanced Capture Status Step class
    /// </summary>
    public class AdvancedCaptureStatusStep : StatusStep
    {

        #region constructors

        /// <summary>
        /// Class constructor, pass in the base status step
        /// </summary>
        /// <param name="baseStep">Base status step</param>
        public AdvancedCaptureStatusStep(StatusStep baseStep) : base(baseStep)
        {
            //add this specific step to the step being passed in
            baseStep.SpecificStep = this;

            // Runs after SpecificStep is assigned, so the checkbox state of every template group
            // is rebuilt from the stored settings as soon as the step exists.
            SetSelectedTemplateGroups();
        }
        #endregion constructors

        #region public properties

        /// <summary>
        /// IsACSkipUnidentifiedFirstPage property
        /// </summary>
        public bool IsACSkipUnidentifiedFirstPageSet
        {
            get
            {
                // The option counts as on only while its flag is in ActionSettings; an absent flag
                // reads as false.
                return Settings.ActionSettings.Contains(StatusStep.ActionSettingsFlags.IsACSkipUnidentifiedFirstPage);
            }
            set
            {
                // Passes the current value along with the new one, so SetDataObjectProperty can
                // compare them before the lambda adds or removes the flag.
                SetDataObjectProperty(IsACSkipUnidentifiedFirstPageSet, value, (v) => StatusStep.SetSetting(v, Settings.ActionSettings, StatusStep.ActionSettingsFlags.IsACSkipUnidentifiedFirstPage), "IsACSkipUnidentifiedFirstPageSet");
            }
        }

        /// <summary>
        /// Set if we should maintain logging
        /// </summary>
        public bool IsAdvancedCaptureMaintainLoggingSet
        {
            get
            {
                return Settings.ActionSettings.Contains(StatusStep.ActionSettingsFlags.IsAdvancedCaptureMaintainLogging);
            }
            set
            {
                SetDataObjectProperty(IsAdvancedCaptureMaintainLoggingSet, value, (v) => StatusStep.SetSetting(v, Settings.ActionSettings, StatusStep.ActionSettingsFlags.IsAdvancedCaptureMaintainLogging), "IsAdvancedCaptureMaintainLoggingSet");
            }
        }

        /// <summary>
        /// Gets all template groups
        /// </summary>
        public IEnumerable<AdvancedCaptureTemplateGroup> TemplateGroups
        {
            get
            {
                // Blocks until the repository returns every template group, and runs again on each
                // read, so callers that loop should keep the result rather than read the property
                // again.
                return AsyncUtils.RunSynchronously(() => Repository.GetAllItemsAsync<AdvancedCaptureTemplateGroup>(Meldanix.Common.Core.Repository.RepositoryItemType.AdvancedCaptureTemplateGroup));
            }
        }

        /// <summary>
        /// Gets or sets a string with the template group IDs from settings
        /// </summary>
        public string SelectedTemplateGroups
        {
            get
            {
                // A missing key reads as an empty string, which SetSelectedTemplateGroups treats
                // as no groups selected.
                if (Settings.MiscSettings.ContainsKey(AdvancedCaptureTemplateGroup.SelectedGroupsIDSetting))
                {
                    return Settings.MiscSettings[AdvancedCaptureTemplateGroup.SelectedGroupsIDSetting].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // The old value is read with the same missing-key rule as the getter, so setting
                // an empty string on a step with no stored key compares equal to the current
                // value.
                SetDataObjectProperty(Settings.MiscSettings.ContainsKey(AdvancedCaptureTemplateGroup.SelectedGroupsIDSetting) ? Settings.MiscSettings[AdvancedCaptureTemplateGroup.SelectedGroupsIDSetting].ToString() : string.Empty, value, (v) => Settings.MiscSettings[AdvancedCaptureTemplateGroup.SelectedGroupsIDSetting] = v, "SelectedTemplateGroups");
            }
        }

        #endregion public properties

        #region public methods


        /// <summary>
        /// Updates the selected template group in the settings
        /// </summary>
        public void UpdateSelectedTemplateGroups()
        {
            // The sequence is lazy; Count and Join each enumerate it, and each pass filters the
            // groups again.
            IEnumerable<long> ids = TemplateGroups.Where(group => group.IsSelected).Select(group => group.TemplateGroupID);
            // Stores IDs comma-separated with no spaces, for example groups 4 and 17 selected
            // gives "4,17"; no selection stores an empty string.
            SelectedTemplateGroups = ids.Count() > 0 ? string.Join<long>(",", ids) : string.Empty;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This will parse the SelectedTemplateGroups property and update the TemplateGroup checkbox state
        /// </summary>
        private void SetSelectedTemplateGroups()
        {
            //if template groups are null or empty, they are all false
            if (StringUtils.IsNullOrEmpty(SelectedTemplateGroups))
            {
                // With nothing stored, every group is cleared, so no stale selection carries over.
                EnumerableUtils.SafeForEach(TemplateGroups, (group) => { group.IsSelected = false; });
            }
            else
            {
                //convert the string to a list
                List<long> selectedGroupIDs = new List<long>();
                // Each piece must parse as a whole number; "4,17" yields 4 and 17, while an empty
                // piece such as the one from a trailing comma makes Convert.ToInt64 throw.
                EnumerableUtils.SafeForEach(SelectedTemplateGroups.Split(','), (string groupIDString) => { selectedGroupIDs.Add(Convert.ToInt64(groupIDString)); });
                //and check the state of each group
                foreach (AdvancedCaptureTemplateGroup group in TemplateGroups)
                {
                    // Groups whose ID is not in the stored list are cleared, and listed IDs with
                    // no matching group are ignored.
                    group.IsSelected = selectedGroupIDs.Contains(group.TemplateGroupID);
                }
            }
        }
        #endregion Private Methods
    }
}

/*
 * Typed section for the plan review client's session credentials and data source. The constructor
 * sets the handler, tab, checkbox and type strings with an empty parent, and GetPlanReviewSettings
 * reads the section under that type string.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class PlanReviewConfigSection : CustomConfigSection
    {
        public PlanReviewConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.PlanReviewConfigSection, Meldanix.Applications.Web";
            tabName = "Plan Review";
            parent = string.Empty;
            checkboxName = "protectedencryptPlanReview";
            type = "Meldanix.Applications.PlanReview.Client";
        }

        /// <summary>
        /// These attribute names are capitalized, unlike the sibling sections. Configuration
        /// attribute names are case-sensitive, so the XML must match exactly.
        /// </summary>
        [ConfigurationProperty("SessionUser")]
        public CustomStringValueElement SessionUser { get { return this["SessionUser"] as CustomStringValueElement; } }

        [ConfigurationProperty("SessionPassword")]
        public CustomStringValueElement SessionPassword { get { return this["SessionPassword"] as CustomStringValueElement; } }

        [ConfigurationProperty("DataSource")]
        public CustomStringValueElement DataSource { get { return this["DataSource"] as CustomStringValueElement; } }

        public static PlanReviewConfigSection GetPlanReviewSettings()
        {
            return ConfigurationManager.GetSection("Meldanix.Applications.PlanReview.Client") as PlanReviewConfigSection;
        }
    }
}

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit Log entries field application.
    /// </summary>
    public class AuditBriefcaseFieldApplication
    {
        #region Constructors

        /// <summary>
        /// The Briefcase FieldApplication Constructor.
        /// </summary>
        /// <param name="fieldApplicationId">The FieldApplication ID</param>
        /// <param name="fieldApplicationName">The localized FieldApplication name.</param>
        public AuditBriefcaseFieldApplication(long fieldApplicationId, string fieldApplicationName)
        {
            // The ID is written to ExtraInfo1 by the briefcase log items; the name is used only in
            // message text.
            this.FieldApplicationID = fieldApplicationId;
            this.FieldApplicationName = fieldApplicationName;
        }
        #endregion Constructors

        
        #region Properties

        /// <summary>
        /// Gets the FieldApplication name.
        /// </summary>
        public string FieldApplicationName { get; private set; }

        /// <summary>
        /// Gets FieldApplication ID.
        /// </summary>
        public long FieldApplicationID { get; private set; }
        #endregion Properties
    }
}

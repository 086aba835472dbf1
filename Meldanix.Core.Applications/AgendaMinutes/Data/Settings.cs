using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the settings data object. 
    /// </summary>
    public class Settings : DataObjectContainer<amsettings>
    {
        #region PublicProperties
        #region NonFlagProperties
        /// <summary>
        /// User's preferred date format
        /// </summary>
        public string DateFormat
        {
            // Stored as text; nothing here checks that it is a valid format pattern.
            get { return this.dataObject.amdateformat; }
            set { this.dataObject.amdateformat = value; }
        }

        /// <summary>
        /// User's preferred time format
        /// </summary>
        public string TimeFormat
        {
            get { return this.dataObject.amtimeformat; }
            set { this.dataObject.amtimeformat = value; }
        }

        /// <summary>
        /// Flags for the agenda settings
        /// </summary>
        public long AgendaFlags
        {
            get { return this.dataObject.amagendaflags; }
            set { this.dataObject.amagendaflags = value; }
        }

        /// <summary>
        /// Flags for the minutes settings
        /// </summary>
        public long MinutesFlags
        {
            get { return this.dataObject.amminutesflags; }
            set { this.dataObject.amminutesflags = value; }
        }

        /// <summary>
        /// Flags for the user settings
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Default Constructor.  All fields in this class should be Nullable data types.  The regular DataObject constructor instantiates all non-nullable data type fields as empty strings (""), and because
        /// null values are not allowed in these fields instantiating them as "" causes problems when running procedures.
        /// (Procedure's will look for a value, not a "" and cause errors).
        /// </summary>
        public Settings()
        {

        }

        /// <summary>
        /// This constructor takes in a settings data object
        /// </summary>
        /// <param name="settings">The settings data object</param>
        public Settings(amsettings settings)
        {
            this.dataObject = settings;
        }

        #region Public Static Methods

        /// <summary>
        /// This method gets the agenda settings.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>A SettingList(just 1 setting right now, but I have to use a list type to call my procedure)</returns>
        public static SettingList GetSettings(Session session)
        {
            // Settings are read through the services module rather than a data access object.
            Services.Module module = new Services.Module(session);
            return module.GetSettings();
        }

        /// <summary>
        /// This method gets the agenda flags.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>flags</returns>
        public static long GetAgendaFlags(Session session)
        {
            // Stays 0, meaning no flags set, when no settings row exists.
            long flags = 0;
            SettingList settings = GetSettings(session);
            // An empty list is allowed; only the first row is read when there is more than one.
            if (settings.Count > 0)
            {
                flags = settings[0].AgendaFlags;
            }
            return flags;
        }

        /// <summary>
        /// This updates the minutes flags
        /// </summary>
        public static void UpdateMinutesFlags(Session session, long flags)
        {
            // Only the minutes flags are written; the other settings are left as they are.
            DataAccess access = new DataAccess(session);
            access.UpdateMinutesFlags(flags);
        }


        #endregion

    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// A IFilterUserOverride represents the class that stores
    /// the flexibility that perpetuity provides to the clients
    /// and how they want to view their screens.
    /// 
    /// A filter view attribute overrides allows users to temporarily change their 
    /// view of a filter.  From one session to another default filter settings from the 
    /// filter will apply and all user changes will be ignored unless explicity 
    /// asked for.
    /// 
    /// For example... A user might want to change the sequence of the 
    /// filter columns or make particular columns -IN"visible."
    /// </summary>
    public interface IFilterUserOverride
    {
        /// <summary>
        /// The width of the column this filter represents in 1/100ths of an inch.
        /// </summary>
        long ColumnWidth { get; set; }
        /// <summary>
        /// Local column context_num to use for how the override is used in the application. 
        /// Column context is defined in CreateDisplayColumns to determine which columns should be included in the output.
        /// </summary>
        long Context { get; set; }
        /// <summary>
        /// The ID of the Filter that this override affects.
        /// </summary>
        long FilterID { get; set; }
        /// <summary>
        /// The ID of the FilterViewAttribute with which this instance is associated.
        /// </summary>
        long FilterViewAttributeID { get; set; }
        /// <summary>
        /// Group, sequence and sort numbers for this user's column; they replace the filter view
        /// attribute's own values.
        /// </summary>
        long Groupnum { get; set; }
        long Sequencenum { get; set; }
        long Sortnum { get; set; }
        /// <summary>
        /// The override applies to this user only.
        /// </summary>
        long Usernum { get; set; }
        /// <summary>
        /// Bit mask values representing old 'flags' from ebsfltoverride
        /// </summary>
        long Visible { get; set; }

        /// <summary>
        /// Converts to the model form. There Visible becomes a bool, whereas here it is a bit mask.
        /// </summary>
        IFilterUserOverrideModel ToModel();

        /// <summary>
        /// There is a condition that can exist where the Filter Userverride obtained from
        /// the data needs additional processing before being used.
        /// </summary>
        bool IsNew { get; set; }
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// All the types of view items. Values map to the DB values for the view items.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// These values are stored in the database, so never renumber them.
        /// </summary>
        None = 0,
        Attribute = 1,
        Button = 2,
        Filter = 3,
        Folder = 4,
        Document = 5,
        /// <summary>
        /// Section drives UI style decision, not saved in DB
        /// </summary>
        Section = 6,
        /// <summary>
        /// CheckList is 7; new types take the next free number.
        /// </summary>
        CheckList = 7,
        /// <summary>
        /// IView doesn't have it, QR can write it
        /// </summary>
        IFrame = 8,
        /// <summary>
        /// IView doesn't have it, QR can write it
        /// </summary>
        Hyperlink = 9,
        /// <summary>
        /// IView doesn't have it, QR can write it
        /// </summary>
        Image = 10,
        /// <summary>
        /// Used by web only
        /// </summary>
        RelList = 11,
        /// <summary>
        /// Used by mobile app only
        /// </summary>
        Label = 12,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AttributeEvent = 13,
        E_Document = 14,
        Frame = 15,
        ItemAttribute = 16,
        ItemDocument = 17,
        ItemFilter = 18,
        List = 19,
        Report = 20,
        Static_Text = 21,
        User = 22,
        UserControl = 23,
        V2ViewData = 24,
        ViewItemButton = 25,
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// Determines what action to perform when a form button is selected.
    /// </summary>
    public enum ButtonMode
    {
        /// <summary>
        /// Indicates that an associated <see 
        /// cref="Meldanix.WorkView.ActionDefinition"/> should be executed when this 
        /// button is selected.
        /// </summary>
        Action = 1,

        /// <summary>
        /// Indicates that the <see cref="P:Meldanix.WorkView.Controls.Button.ClickScript"/> 
        /// associated with this button should be executed on the client when 
        /// selected.
        /// </summary>
        Script = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AlwaysSave = 3,
        ExecuteDialog = 4,
        JavaScript = 5,
        MoveWithSave = 6,
    }
}

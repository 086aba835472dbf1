namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the types of Custom Actions inside UNITY.NET.
    /// </summary>
    public enum CustomActionType
    {
        /// <summary>
        /// A rules based custom action.
        /// Examples:  Highlight an attribute if value is less than X.
        /// </summary>
        Rule = 1,

        /// <summary>
        /// A script based custom action.
        /// Examples:  Open a <see cref="Meldanix.WorkView.Components.Card" /> across an entire screen.
        /// </summary>
        Script = 2,

        // The name 120's components give a custom action that is not a rule: a script block.
        Block = Script,
        // The names 120's configuration items give these values.
        ClientSideAction = Script,
    }
}

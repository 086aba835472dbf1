using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a WorkView action. For example, open a document.
    /// </summary>
    /// <seealso cref="ActionList" />
    /// <seealso cref="Object" />
    public sealed class Action : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Gets or sets the ActionType of this action.
        /// </summary>
        public ActionType Type { get; internal set; }

        /// <summary>
        /// Gets or sets the ID of the action.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the action.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The action's properties are set internally after it is built.
        /// </summary>
        internal Action(Unity.Application app) : base(app)
        {
        }

        /// <summary>
        /// Executes this action for the object.
        /// </summary>
        /// <param name="wvObject">The object to perform this action on.</param>
        /// <exception cref="NullArgumentException">The arguments are null.</exception>
        /// <example>
        /// The following example shows how to execute an action and how to compare the Action type. 
        /// This examples assumes the query contains all documents with extension '.tif'. The first
        /// example checks to see if the action type is of DoubleClickAction. If it is, it opens the
        /// document from disk. The second example checks if the action type is Open. If it is, it 
        /// executes the Import command instead of actually performing the open action. This is very
        /// useful if you want to automatically Import a document instead of opening it when launching
        /// WorkView.
        /// <code>
        ///
        /// // Get the results of the query and iterate through them
        /// var results = query.Query();
        /// results.MoveFirst();
        /// while (!results.EOF)
        /// {
        ///    // Get the item
        ///    var item = results.Current;
        ///
        ///    // Check to see if he action type is Double Click
        ///    if (query.DoubleClickAction.Type == ActionType.DoubleClickAction)
        ///    {
        ///       // Run the configured action for this object
        ///       query.DoubleClickAction.Execute(item);
        ///    }
        ///
        ///    // Check to see if the action type is Open
        ///    if (query.DoubleClickAction.Type == ActionType.OpenAction)
        ///    {
        ///       // Obtain the open object action
        ///       var openObjectAction = query.ApplicationWorkView.ActionList["Open Object"];
        ///
        ///       // Open the document
        ///       openObjectAction.Execute(item);
        ///    }
        /// }
        /// </code>
        /// </example>
        public void Execute(Object wvObject)
        {
            // Only the argument is checked; a null Class on the object would still fail while
            // reading wvObject.Class.ID.
            if (wvObject is null) throw ArgumentExceptions.ObjectNull(nameof(wvObject));

            // Only IDs are sent, in the order object ID, class ID, action ID.
            Application.CoreContext.ObjectServiceAccess.ExecuteAction(wvObject.ID, wvObject.Class.ID, ID);
        }
    }
}

using System.Collections.Generic;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the GetExtendOnCreateClasses event.
    /// </summary>
    /// <example>
    /// The following example shows how to set the classes to be 
    /// displayed to the user in the Create Object menu that appears
    /// when clicking on a document row in a WorkView query.
    ///
    /// <code>
    /// 
    /// ClassList availableClasses = args.AvailableClasses;
    /// 
    /// foreach(Class c in availableClasses)
    /// {
    ///     if(c.ID == 4568118L || 
    ///        c.ID == 4505117L || 
    ///        c.ID == 4506116L ||
    ///        c.ID == 4507115L)
    ///     {
    ///         args.SelectableClasses.Add(c);
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class WorkViewGetExtendOnCreateClassesEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the list of classes that will be displayed
        /// to the user in the create object menu before invoking this event.
        /// </summary>
        public ClassList AvailableClasses { get; }

        /// <summary>
        /// Gets the object that is creating the object.
        /// For example, if a document is selected and the create object action is performed, 
        /// this will be the document object.
        /// </summary>
        public ReadOnlyObject BaseObject { get; }

        /// <summary>
        /// List of classes that can be displayed to the
        /// user as available options when creating an object.
        /// </summary>
        public WritableClassList SelectableClasses { get; }

        /// <summary>
        /// A new list is built on every read, so the snapshot does not follow later changes to
        /// SelectableClasses.
        /// </summary>
        internal List<long> ExtensionClassOptionsIDs
        {
            get
            {
                // The local variable has the same name as the property, which hides it inside this
                // getter.
                var ExtensionClassOptionsIDs = new List<long>();

                // The constructor always sets SelectableClasses, so this null check never triggers
                // as the code stands.
                if (SelectableClasses != null)
                {
                    foreach (var c in SelectableClasses)
                    {
                        // IDs keep the order in which they were added, and duplicate classes give
                        // duplicate IDs.
                        ExtensionClassOptionsIDs.Add(c.ID);
                    }
                }

                return ExtensionClassOptionsIDs;
            }
        }

        internal WorkViewGetExtendOnCreateClassesEventArgs(
            Application application,
            ReadOnlyObject wvParentObject,
            ClassList defaultClasses,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            // The parent object is exposed as BaseObject.
            BaseObject = wvParentObject;
            // The default classes are exposed by reference as AvailableClasses.
            AvailableClasses = defaultClasses;

            // The selectable list always starts empty, so the caller gets an empty ID list unless
            // a handler adds classes.
            SelectableClasses = new WritableClassList();
        }
    }
}

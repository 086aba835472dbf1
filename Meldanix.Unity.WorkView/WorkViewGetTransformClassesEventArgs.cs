using System.Collections.Generic;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the GetTransformClasses event.
    /// </summary>
    public sealed class WorkViewGetTransformClassesEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the list of classes that will be displayed
        /// to the user in the options list.
        /// </summary>
        public ClassList AvailableClasses { get; }

        /// <summary>
        /// Gets the object to be transformed.
        /// </summary>
        public ReadOnlyObject Object { get; }

        /// <summary>
        /// List of classes that can be displayed to the
        /// user as available options when transforming an object.
        /// </summary>
        public WritableClassList SelectableClasses { get; }

        /// <summary>
        /// A new list is built on every read, and its order and duplicates follow
        /// SelectableClasses.
        /// </summary>
        internal List<long> ExtensionClassOptionsIDs
        {
            get
            {
                var extensionClassOptionsIDs = new List<long>();

                // The constructor always sets SelectableClasses, so this null check never triggers
                // as the code stands.
                if (SelectableClasses != null)
                {
                    foreach (var c in SelectableClasses)
                    {
                        extensionClassOptionsIDs.Add(c.ID);
                    }
                }

                return extensionClassOptionsIDs;
            }
        }

        internal WorkViewGetTransformClassesEventArgs(
            Application application,
            ReadOnlyObject wvObject,
            ClassList defaultClasses,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            // The object is stored without a null check.
            Object = wvObject;
            AvailableClasses = defaultClasses;

            // The selectable list starts empty; an unchanged list yields no IDs.
            SelectableClasses = new WritableClassList();
        }
    }
}

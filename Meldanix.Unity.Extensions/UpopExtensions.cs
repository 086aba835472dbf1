using System.Collections.Generic;
using Meldanix.Unity.Upop;
using Meldanix.Unity.UnityForm;
using Meldanix.Unity.WorkView;
using Class = Meldanix.Unity.WorkView.Class;
using Object = Meldanix.Unity.WorkView.Object;
using Queue = Meldanix.Unity.Workflow.Queue;

namespace Meldanix.Unity.Extensions
{
    /// <summary>
    /// Provides extension methods for performing Unity Object Property Operations.
    /// </summary>
    public static class UpopExtensions
    {
        /// <summary>
        /// Gets an upop object for the <see cref="Document"/>.
        /// </summary>
        /// <param name="document">The <see cref="Document"/>.</param>
        /// <returns>The upop object for the <see cref="Document"/>.</returns>
        /// <exception cref="NullArgumentException">The Document is null.</exception>
        public static DocumentUpopActions Upop(this Document document)
        {
            // The null check runs here, so a null receiver fails at the call site instead of
            // inside a later property operation.
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(document));
            }

            // Each call returns a new wrapper, so two calls on the same document give two separate
            // action objects that share no state.
            return new DocumentUpopActions(document);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="CustomQuery"/>.
        /// </summary>
        /// <param name="customQuery">The <see cref="CustomQuery"/>.</param>
        /// <returns>The upop object for the <see cref="CustomQuery"/>.</returns>
        /// <exception cref="NullArgumentException">The CustomQuery is null.</exception>
        public static CustomQueryUpopActions Upop(this CustomQuery customQuery)
        {
            // A null query fails here with the parameter name, before any wrapper is built.
            if (customQuery == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(customQuery));
            }

            // A new wrapper is created on every call, just as for documents.
            return new CustomQueryUpopActions(customQuery);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="Class"/>.
        /// </summary>
        /// <param name="wvClass">The <see cref="Class"/>.</param>
        /// <returns>The upop object for the <see cref="Class"/>.</returns>
        /// <exception cref="NullArgumentException">The Class is null.</exception>
        public static ClassUpopActions Upop(this Class wvClass)
        {
            // The parameter is named wvClass because the alias maps Class to the WorkView class
            // rather than to any other type called Class.
            if (wvClass == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(wvClass));
            }

            // Class here always means the WorkView class, because of the alias at the top of the
            // file.
            return new ClassUpopActions(wvClass);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="Queue"/>.
        /// </summary>
        /// <param name="queue">The <see cref="Queue"/>.</param>
        /// <returns>The upop object for the <see cref="Queue"/>.</returns>
        /// <exception cref="NullArgumentException">The Queue is null.</exception>
        public static QueueUpopActions Upop(this Queue queue)
        {
            // Queue is aliased to the Workflow queue, so this overload never applies to
            // System.Collections.Generic.Queue.
            if (queue == null)
            {
                // A null queue fails here, before any wrapper exists.
                throw ArgumentExceptions.ObjectNull(nameof(queue));
            }

            return new QueueUpopActions(queue);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="Folder" />.
        /// </summary>
        /// <param name="folder">The <see cref="Folder" />.</param>
        /// <returns>The upop object for the <see cref="Folder" />.</returns>
        /// <exception cref="NullArgumentException">The Folder is null.</exception>
        public static FolderUpopActions Upop(this Folder folder)
        {
            // A null folder fails here, before any wrapper exists.
            if (folder == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(folder));
            }

            return new FolderUpopActions(folder);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="Object"/>.
        /// </summary>
        /// <param name="wvObject">The <see cref="Object"/>.</param>
        /// <returns>The upop object for the <see cref="Object"/>.</returns>
        /// <exception cref="NullArgumentException">The Object is null.</exception>
        public static ObjectUpopActions Upop(this Object wvObject)
        {
            // Object is aliased to the WorkView object, so this overload does not extend
            // System.Object and does not appear on every type.
            if (wvObject == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(wvObject));
            }

            return new ObjectUpopActions(wvObject);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="EFormTemplate"/>.
        /// </summary>
        /// <param name="template">The <see cref="EFormTemplate"/>.</param>
        /// <returns>The upop object for the <see cref="EFormTemplate"/>.</returns>
        /// <exception cref="NullArgumentException">The EFormTemplate is null.</exception>
        public static EFormTemplateUpopActions Upop(this EFormTemplate template)
        {
            // EFormTemplate and FormTemplate have separate overloads and separate wrapper types;
            // neither is converted into the other.
            if (template == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(template));
            }

            return new EFormTemplateUpopActions(template);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="FormTemplate"/>.
        /// </summary>
        /// <param name="template">The <see cref="FormTemplate"/>.</param>
        /// <returns>The upop object for the <see cref="FormTemplate"/>.</returns>
        /// <exception cref="NullArgumentException">The FormTemplate is null.</exception>
        public static FormTemplateUpopActions Upop(this FormTemplate template)
        {
            // A null form template fails here, before any wrapper exists.
            if (template == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(template));
            }

            return new FormTemplateUpopActions(template);
        }

        /// <summary>
        /// Gets an upop object for the <see cref="FilterQuery"/>.
        /// </summary>
        /// <param name="filterQuery">The <see cref="FilterQuery"/> object.</param>
        /// <returns>The upop object for the <see cref="FilterQuery"/> object.</returns>
        /// <exception cref="NullArgumentException">The filter query is null.</exception>
        public static FilterQueryUpopActions Upop(this FilterQuery filterQuery)
        {
            // A null filter query fails here, before any wrapper exists.
            if (filterQuery == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(filterQuery));
            }

            return new FilterQueryUpopActions(filterQuery);
        }

        /// <summary>
        /// Gets an upop object for the collection of <see cref="Document"/>s.
        /// </summary>
        /// <param name="documents">The collection of <see cref="Document"/>s.</param>
        /// <returns>The upop object for the collection of <see cref="Document"/>s.</returns>
        /// <exception cref="NullArgumentException">If the the specified list of Documents is null.</exception>
        public static DocumentListUpopActions Upop(this IEnumerable<Document> documents)
        {
            // Only the sequence itself is checked; null elements inside it are passed on
            // unchanged.
            if (documents == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(documents));
            }

            // The sequence is passed through without being enumerated or copied here, so a lazy
            // source is not evaluated at this point.
            return new DocumentListUpopActions(documents);
        }
    }
}

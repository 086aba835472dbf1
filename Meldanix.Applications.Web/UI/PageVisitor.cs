using System;
using System.Collections;
using System.Web.UI;

namespace Meldanix.Applications.Web.UI
{
    // Do not create any instances of this class directly.
    // Class should only be used through derived classes.

    public class PageVisitor
    {
        #region Constructors

        /// <summary>
        /// Constructor that consistently handles the adding and removing of the browser page object
        /// </summary>
        /// <param name="page">The interface instance for the browser page object.</param>
        protected PageVisitor(IVisitablePage page)
        {
            m_page = page;

            // Allows lookup of the instance for a specific page
            lock (s_instances)
            {
                MyInstances[this.Page] = this;
            }

            // Handles remove from list on unload
            this.Page.Unload += new EventHandler(OnUnload);
        }

        #endregion

        #region Protected Methods

        // Retrieves an instance of this type of page visitor for a specific page
        protected static PageVisitor GetInstance(IVisitablePage p, Type t)
        {
            PageVisitor m = null;

            // Check for type first
            Hashtable h = s_instances[t] as Hashtable;
            if (h != null)
            {
                // Now check for the browser page if the inner table exists
                m = h[p] as PageVisitor;
            }

            return m;
        }

        protected virtual void OnUnload(Object sender, EventArgs e)
        {
            // Remove all instances that were created for this page
            lock (s_instances)
            {
                foreach (Hashtable children in s_instances.Values)
                {
                    children.Remove(this.Page);
                }
            }

            this.Page.Unload -= new EventHandler(OnUnload);
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the page interface instance for the browser page that uses the page visitor.
        /// </summary>
        protected virtual IVisitablePage Page
        {
            get { return m_page; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// List of all the instances of this type for all browser pages
        /// </summary>
        private Hashtable MyInstances
        {
            get
            {
                if (m_myInstances == null)
                {
                    m_myInstances = s_instances[MyType] as Hashtable;

                    if (m_myInstances == null)
                    {
                        // Would be initialized if not null so don't need to check
                        s_instances[MyType] = m_myInstances = new Hashtable();
                    }
                }

                return m_myInstances;
            }
        }

        /// <summary>
        /// Cache of the runtime type of this page visitor.
        /// </summary>
        private Type MyType
        {
            get
            {
                if (m_myType == null)
                {
                    // GetType gives the derived type, so each subclass gets its own inner table.
                    m_myType = GetType();
                }

                return m_myType;
            }
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Table matching pages to instances of this type
        /// </summary>
        private Hashtable m_myInstances;
        /// <summary>
        /// Cached runtime type
        /// </summary>
        private Type m_myType;
        /// <summary>
        /// The browser page that invoked this page visitor instance.
        /// </summary>
        private IVisitablePage m_page;
        /// <summary>
        /// Master list of all the instances that have been initialized
        /// </summary>
        private static Hashtable s_instances = new Hashtable();

        #endregion
    }
}

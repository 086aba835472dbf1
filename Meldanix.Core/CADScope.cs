using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// One row of the cadscope table.
    /// </summary>
    public class CADScope : CoreDataObjectContainerSessionBased<cadscope>
    {
        [Obsolete]
        public CADScope() : base() { }

        internal CADScope(Session session, cadscope ado)
        {
            this.Session = session;
            this.dataObject = ado;
        }

        /// <summary>
        /// Loads a CAD Scope by ID.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="ID">The CAD Scope ID.</param>
        /// <returns>The CADScope object.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope ID <paramref name="ID"/> is invalid (less than 0).</exception>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope with ID <paramref name="ID"/> cannot be found.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when the current session is null.</exception>
        public static CADScope FromID(Session session, long ID)
        {
            // An ID of 0 gets past this check; only negative IDs are rejected.
            if (ID < 0)
            {
                throw new ArgumentException("Invalid CAD Scope ID specified", "ID");
            }
            else if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // A missing row is reported as an ArgumentException, not as null.
            cadscope ado = CADScopeDataAccessRegistry.Instance.GetService().Create(session).GetCADScopeById(ID);
            if (ado == null)
            {
                throw new ArgumentException(String.Format("CAD Scope with ID# {0} does not exist", ID), "ID");
            }

            return new CADScope(session, ado);
        }

        /// <summary>
        /// Loads a CAD Scope by name.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="name">The CAD Scope name.</param>
        /// <returns>The CADScope object.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope name <paramref name="name"/> is invalid (empty string).</exception>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope with named <paramref name="name"/> cannot be found.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when the current session is null.</exception>
        public static CADScope FromName(Session session, string name)
        {
            // Only an exact empty string is rejected. A null name goes on to the lookup.
            if (name == String.Empty)
            {
                throw new ArgumentException("Invalid CAD Scope Name specified", "Name");
            }
            else if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            cadscope ado = CADScopeDataAccessRegistry.Instance.GetService().Create(session).GetCADScopeByName(name);
            if (ado == null)
            {
                throw new ArgumentException(String.Format("CAD Scope with name: {0} does not exist", name), "Name");
            }

            return new CADScope(session, ado);
        }

        /// <summary>
        /// Gets all CAD Scopes in the DB.
        /// </summary>
        /// <param name="session">Current Session.</param>
        /// <returns>Collection of CADScope objects.</returns>
        /// <exception cref="System.ArgumentException">Thrown when no CAD Scopes exist.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when the current session is null.</exception>
        public static CADScopeCollection AllScopes(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            var list = CADScopeDataAccessRegistry.Instance.GetService().Create(session).GetAllCADScopes();
            // Having no scopes at all is treated as an error, not as an empty collection.
            if (list == null || !(list.Count > 0))
            {
                throw new ArgumentException(String.Format("No CAD Scopes exist"), "CADScope");
            }

            var col = new CADScopeCollection();
            foreach (cadscope ado in list)
            {
                col.Add(new CADScope(session, ado));
            }

            return col;
        }

        /// <summary>
        /// Adds a new CAD Scope to the DB.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="name">The CAD Scope Name.</param>
        /// <param name="path">The CAD Scope Path.</param>
        /// <param name="flags">The CAD Scope Flags.</param>
        /// <returns>New CADScope object.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope with name <paramref name="name"/> already exists or is empty string.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope cannot be added.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when the current session is null.</exception>
        public static CADScope AddScope(Session session, string name, string path, long flags)
        {
            // The accessor is created and the name is looked up before the session is checked for
            // null, so a null session may fail in that lookup first.
            ICADScopeDataAccess accessor = CADScopeDataAccessRegistry.Instance.GetService().Create(session);

            cadscope aproto = accessor.GetCADScopeByName(name);
            // An empty name and a name that already exists are both reported as "Invalid CAD Scope
            // Name specified".
            if (name == String.Empty || aproto != null)
            {
                throw new ArgumentException("Invalid CAD Scope Name specified", "Name");
            }
            else if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            cadscope ado = accessor.AddCADScope(name, path, flags);
            if (ado == null)
            {
                throw new ArgumentException(String.Format("Unable to add CAD Scope"), "CADScope");
            }

            return new CADScope(session, ado);
        }

        /// <summary>
        /// Gets all paths associated with a CAD Scope ID.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="id">The CAD Scope ID.</param>
        /// <returns>List of paths.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the CAD Scope ID <paramref name="id"/> is invalid (less than 0).</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when the current session is null.</exception>
        public static List<string> PathsByScopeId(Session session, long id)
        {
            // Only the ID's sign is checked here. An ID that does not exist goes on to the data
            // access call.
            if (id < 0)
            {
                throw new ArgumentException("Invalid CAD Scope Id specified", "id");
            }
            else if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            return CADScopeDataAccessRegistry.Instance.GetService().Create(session).GetPathsByScopeId(id);
        }

        /// <summary>
        /// The CAD Scope Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.dataObject.cadscopename;
            }
        }

        /// <summary>
        /// The CAD Scope Path
        /// </summary>
        public string Path
        {
            get
            {
                return this.dataObject.cadscopepath;
            }
        }

        /// <summary>
        /// The CAD Scope ID
        /// </summary>
        public long ID
        {
            get
            {
                return this.dataObject.cadscopenum;
            }
        }

        /// <summary>
        /// The CAD Scope Flags
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
        }
    }
}

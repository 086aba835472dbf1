/*
 * Defines the common surface for query adapters. Callers configure a subclass through the
 * category, constraint, keyword and sort methods, then call Execute to get enumerable Telement
 * results or ExecuteCount to get a count. The base class stores only the session, which subclasses
 * read through the Session property.
 */
#region Namespaces

using Meldanix;
using System.Xml;
#endregion // Namespaces

namespace Meldanix.Core.Compatibility
{
    internal abstract class GenericQuery<Telement, TelementList>
                          where Telement : class, ICompatibleElement, new()
                          where TelementList : class, ICompatibleElementList, new()
    {
        /// <summary>
        /// Set once by the constructor and never changed.
        /// </summary>
        private Session _session;

        #region Protected Members

        protected Session Session { get { return _session; } }
        #endregion // Protected Members

        #region Abstract Methods

        public abstract IGenericResults<Telement, TelementList> Execute();

        public abstract long ExecuteCount();

        public abstract void AddCategoryItem(string category, long? id, string name);

        public abstract void LoadConstraint(string name, string value);

        public abstract void AddKeyword(QueryKeyword keyword);

        public abstract void AddKeywordRecord(QueryRecord record);

        public abstract void LoadSortItemFromXML(XmlReader reader);

        #endregion // Abstract Methods

        public GenericQuery(Session session)
        {
            _session = session;
        }
    }
}

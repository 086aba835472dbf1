/*
 * Exposes document composition categories and a list of them that is backed by the Application's
 * per-user cache. CategoryListImplementation holds no items of its own. Every count, index, lookup
 * and enumeration goes through that cache. On a miss, it fetches all categories from the
 * configuration service and stores them before answering. Each Category loads its templates from
 * the same service the first time Templates is read, then keeps them.
 */
using System;
using Meldanix.Unity.Extensions;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// Class that represents an Document Composition Category
    /// </summary>
    public sealed class Category : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        private DocumentTemplateList _templates;
        /// <summary>
        /// The unique identifier for the Document Composition Category
        /// </summary>
        public long ID { get; internal set; }
        /// <summary>
        /// The descriptive name of the Document Composition Category
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the list of templates configured for the Category.
        /// </summary>
        public DocumentTemplateList Templates
        {
            // Only OpenXMLTemplate templates are fetched, once for the life of this object, so
            // later server changes are not seen. A null result is not kept, because ?? calls the
            // service again on the next read.
            get { return _templates ?? (_templates = GetTemplates(TemplateType.OpenXMLTemplate)); }
        }
        internal Category(Application app)
            : base(app) { }
        private DocumentTemplateList GetTemplates(TemplateType templateType)
        {
            return Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetTemplates(ID, templateType);
        }
    }
    /// <summary>
    /// List of <see cref="Category"/> objects for the system.
    /// </summary>
    public class CategoryList : SearchableIndexedList<Category>
    {
        /// <summary>
        /// Left null by the parameterless constructor; CategoryListImplementation reads it in every
        /// member, so it needs the constructor that sets it.
        /// </summary>
        internal Application Application;
        internal CategoryList() { }
        internal CategoryList(Application application)
        {
            Application = application;
        }
    }
    internal class CategoryListImplementation : CategoryList, System.Collections.IEnumerable
    {
        public override int Count
        {
            get
            {
                return GetCategoryList().Count;
            }
        }
        public override Category this[int index]
        {
            get
            {
                // Only a negative index is rejected here; an index at or past Count is left to the
                // cached list's own indexer.
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return GetCategoryList()[index];
            }
        }
        internal CategoryListImplementation(Application application)
            : base(application) { }
        public override bool Contains(Category item)
        {
            Category cachedItem;
            // When the cache holds an item with this ID, default equality against that cached
            // instance decides the answer and the full list is not checked. Only a cache miss or a
            // null item falls back to list membership.
            if (item != null && Application.TryGetUserItem(item.ID, out cachedItem))
            {
                return System.Collections.Generic.EqualityComparer<Category>.Default.Equals(item, cachedItem);
            }
            return GetCategoryList().Contains(item);
        }
        public override void CopyTo(Category[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            // arrayIndex equal to array.Length passes this check; whether the items fit is left to
            // the cached list's CopyTo.
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }
            GetCategoryList().CopyTo(array, arrayIndex);
        }
        public override Category Find(long id)
        {
            // IDs of zero or below return null without touching the cache or the service.
            if (id <= 0)
            {
                return null;
            }
            Category category;
            // On a cache miss the whole category list is fetched, cached and then searched for the
            // ID, so each lookup of an unknown ID costs one service call.
            if (!Application.TryGetUserItem(id, out category))
            {
                var categoryList = Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetCategories();
                Application.AddUserListToCache(categoryList);
                return categoryList.Find(id);
            }
            return category;
        }
        public override Category Find(string name)
        {
            // A null or empty name returns null without any lookup.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Category category;
            if (!Application.TryGetUserItem(name, out category))
            {
                var categoryList = Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetCategories();
                Application.AddUserListToCache(categoryList);
                return categoryList.Find(name);
            }
            return category;
        }
        public override System.Collections.Generic.IEnumerator<Category> GetEnumerator()
        {
            return GetCategoryList().GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        private System.Collections.Generic.IList<Category> GetCategoryList()
        {
            System.Collections.Generic.IList<Category> cachedCategories;
            // Count, the indexer, Contains, CopyTo and enumeration all come through here, and the
            // service is called only when the cache has no list.
            if (!Application.TryGetUserList(out cachedCategories))
            {
                cachedCategories = Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetCategories();
                Application.AddUserListToCache(cachedCategories);
            }
            return cachedCategories;
        }
    }
}

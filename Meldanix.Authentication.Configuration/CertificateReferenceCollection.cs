/*
 * Holds certificate references from configuration and also presents them as a generic collection
 * of ICertificateReference. The elements themselves serve as keys, so duplicate detection, lookup
 * and removal depend on the comparer passed to the base collection. LoadCertificates resolves
 * every reference against its certificate store once and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Configuration;
using Meldanix.Authentication.Configuration.Polymorphic;
using ICollectionGeneric = System.Collections.Generic.ICollection<Meldanix.Authentication.Configuration.ICertificateReference>;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Collection of client certificate references.
    /// </summary>
    public class CertificateReferenceCollection : ConfigurationElementCollection, 
        ICertificateReferenceCollection, 
        ICollectionGeneric
    {
        private X509Certificate2Collection _collection;
        /// <summary>
        /// Reports the same read-only state as the underlying configuration collection.
        /// </summary>
        bool ICollectionGeneric.IsReadOnly => base.IsReadOnly();

        public CertificateReferenceCollection()
            : this(new CertificateReferenceComparer())
        { }

        /// <summary>
        /// The comparer given to the base collection decides when two reference elements count as
        /// the same key.
        /// </summary>
        private CertificateReferenceCollection(CertificateReferenceComparer comparer)
            : base(comparer)
        { }

        protected override ConfigurationElement CreateNewElement()
        {
            return new CertificateReferenceElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            CertificateReferenceElement certificateReferenceElement = element as CertificateReferenceElement;
            if (element is CertificateReferenceElement == false)
                throw new ArgumentException("element is not Meldanix.Authentication.Configuration.CertificateReferenceElement", "element");
            // The whole element is its own key rather than one of its attributes.
            return certificateReferenceElement;
        }

        public void Add(System.ServiceModel.Configuration.CertificateReferenceElement element)
        {
			// BaseAdd() will, by default, throw a ConfigurationErrorsException for a duplicate element. We want to
			// turn off that behavior and just not add the element to the collection. This allows a user to add
			// a ConfigurationElementCollection to another that already has some entries, not worrying about
			// duplicate entries being created.
			bool oldLockItem = this.LockItem;
			this.LockItem = false;

			this.BaseAdd(element);
			// Restores the previous lock state so the change applies to this one add only.
			this.LockItem = oldLockItem;
        }

        public void Add(ICertificateReference item)
        {
            // The item is converted to a configuration element first; this overload leaves
            // LockItem as it is.
            this.BaseAdd(CertificateReferenceElementUtility.AsCertificateReferenceElement(item));
        }

        public void Clear()
        {
            this.BaseClear();
        }

        public bool Contains(ICertificateReference item)
        {
            // Builds an element from the item and looks it up by key, so a match depends on the
            // comparer, not on reference identity.
            return this.BaseGet(CertificateReferenceElementUtility.AsCertificateReferenceElement(item)) != null;
        }

        void ICollectionGeneric.CopyTo(ICertificateReference[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            // Example: a destination of length 5 with arrayIndex 3 has room for 2, so a collection
            // of 3 throws here.
            if (array.Length - arrayIndex < this.Count)
            {
                throw new ArgumentException("Not enough elements after arrayIndex in the destination array.");
            }

            for (int i = 0; i < this.Count; i++)
            {
                // Items are copied in collection order, starting at arrayIndex.
                array[i + arrayIndex] = BaseGet(i) as ICertificateReference;
            }
        }

        public bool Remove(ICertificateReference item)
        {
            int originalCount = this.Count;
            this.BaseRemove(CertificateReferenceElementUtility.AsCertificateReferenceElement(item));

            // True only when the count dropped, so removing an item that is not present returns
            // false.
            return originalCount > this.Count;
        }

        IEnumerator<ICertificateReference> IEnumerable<ICertificateReference>.GetEnumerator()
        {
            return new GenericEnumeratorWrapper<ICertificateReference>(GetEnumerator());
        }

        public X509Certificate2Collection LoadCertificates()
        {
            // Once built, the cached collection is returned as is; references added, removed or
            // cleared afterwards do not change it.
            if (this._collection != null)
            {
                return this._collection;
            }

            var collection = new X509Certificate2Collection();

            foreach (var certificateStoreElement in this.Cast<ICertificateReference>())
            {
                // LoadCertificate returns null for an empty find value or when nothing matches,
                // and that null is skipped.
                var certificate = certificateStoreElement.LoadCertificate();
                if (certificate != null)
                {
                    collection.Add(certificate);
                }
            }

            // Cached even when empty, so an empty result is not recomputed either.
            this._collection = collection;
            return this._collection;
        }
    }
}

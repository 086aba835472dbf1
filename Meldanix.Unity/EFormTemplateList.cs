/*
 * Presents the user's EForm templates as an indexed list whose contents are fetched lazily.
 * EFormTemplateList is an empty public shell. The implementation class overrides Count, the
 * indexer, Contains, CopyTo and enumeration, and every one of them goes through GetTemplateList.
 * That method returns the application's cached list or fetches it from the core service and caches
 * it, so the first member access triggers the fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of EFormTemplates.
    /// </summary>
    public class EFormTemplateList : IndexedList<EFormTemplate>
    {
        internal EFormTemplateList()
        {
        }
    }

    internal class EFormTemplateListImplementation : EFormTemplateList, IEnumerable
    {
        public override int Count
        {
            get { return GetTemplateList().Count; }
        }

        public override EFormTemplate this[int index]
        {
            get { return GetTemplateList()[index]; }
        }

        private Application Application { get; }

        public EFormTemplateListImplementation(Application app)
        {
            Application = app;
        }

        /// <summary>
        /// A null item returns false before the list is fetched, so it never causes a service call.
        /// </summary>
        public override bool Contains(EFormTemplate item)
        {
            if (item == null)
            {
                return false;
            }

            var templateList = GetTemplateList();
            return templateList.Contains(item);
        }

        public override void CopyTo(EFormTemplate[] array, int arrayIndex)
        {
            // These argument checks run before the list is fetched, so invalid arguments fail
            // without a service call.
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }

            var templateList = GetTemplateList();
            templateList.CopyTo(array, arrayIndex);
        }

        public override IEnumerator<EFormTemplate> GetEnumerator()
        {
            return GetTemplateList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The application cache is checked first. Only on a miss is the core service called, and
        /// its result is stored so that later calls reuse it.
        /// </summary>
        private IList<EFormTemplate> GetTemplateList()
        {
            IList<EFormTemplate> templates;
            if (Application.TryGetUserList(out templates))
            {
                return templates;
            }

            templates = Application.CoreContext.CoreServiceAccess.GetEFormTemplates();
            Application.AddUserListToCache(templates);
            return templates;
        }
    }
}

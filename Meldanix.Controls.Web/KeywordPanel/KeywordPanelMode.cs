using System;
using System.Collections.Generic;

namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// A factory for creating <see cref="IKeywordPanelMode"/> implementations.
    /// </summary>
    public abstract class KeywordPanelMode : IKeywordPanelMode
    {
        /// <summary>
        /// Holds one shared instance per mode type. The capacity of 9 is only a starting size; the
        /// dictionary grows if more modes are added.
        /// </summary>
        private static Dictionary<Type, KeywordPanelMode> __Instances = new Dictionary<Type, KeywordPanelMode>(9);
        private static object __SyncLock = new object();

        private static KeywordPanelMode SingletonFactory<TImplementation>() where TImplementation : KeywordPanelMode, new()
        {
            Type implementationType = typeof(TImplementation);

            // The first check runs without the lock so most calls skip locking; the second check
            // inside the lock stops two threads from both adding the same type, which would make
            // Add throw.
            if (!__Instances.ContainsKey(implementationType))
            {
                lock (__SyncLock)
                {
                    if (!__Instances.ContainsKey(implementationType))
                    {
                        __Instances.Add(implementationType, new TImplementation());
                    }
                }
            }

            // This read happens outside the lock while another thread may be adding a different
            // mode; Dictionary does not guarantee reads stay consistent during a concurrent write.
            return __Instances[implementationType];
        }

        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the CustomQuery keyword panel mode.
        /// </summary>
        public static KeywordPanelMode CustomQuery { get { return SingletonFactory<CustomQueryMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the FileUpload keyword panel mode.
        /// </summary>
        public static KeywordPanelMode FileUpload { get { return SingletonFactory<FileUploadMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the Indexing keyword panel mode.
        /// </summary>
        public static KeywordPanelMode Indexing { get { return SingletonFactory<IndexingMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the Reindexing keyword panel mode.
        /// </summary>
        public static KeywordPanelMode Reindexing { get { return SingletonFactory<ReindexingMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the Retrieval keyword panel mode.
        /// </summary>
        public static KeywordPanelMode Retrieval { get { return SingletonFactory<RetrievalMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the ViewKeywords keyword panel mode.
        /// </summary>
        public static KeywordPanelMode ViewKeywords { get { return SingletonFactory<ViewKeywordsMode>(); } }
        /// <summary>
        /// Gets an implementation of <see cref="IKeywordPanelMode"/> representing the Workview keyword panel mode.
        /// </summary>
        public static KeywordPanelMode Workview { get { return SingletonFactory<WorkviewMode>(); } }

        /// <summary>
        /// An explicit interface implementation, so callers reach it only through
        /// IKeywordPanelMode. It forwards to the protected override.
        /// </summary>
        void IKeywordPanelMode.Initialize(KeywordPanelConfiguration panel)
        {
            this.InitializePanel(panel);
        }

        /// <summary>
        /// Initialize properties of the panel.
        /// </summary>
        /// <param name="panel">The panel instance to be configured.</param>
        protected abstract void InitializePanel(KeywordPanelConfiguration panel);
    }
}

using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Tells the viewer about the discussions on the document: how many threads and posts there
    /// are and when the last post was made. Discussions are read only when Collaboration is
    /// licensed.
    /// </summary>
    public class DiscussionInfoStrategy : IInitializerStrategy
    {
        private readonly ICollaborationProvider _collaborationProvider;

        private readonly ILicenseProvider _licenseProvider;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "dip";

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscussionInfoStrategy"/> class.
        /// </summary>
        /// <param name="collaborationProvider">Collaboration provider.</param>
        /// <param name="licenseProvider">License provider.</param>
        public DiscussionInfoStrategy(ICollaborationProvider collaborationProvider, ILicenseProvider licenseProvider)
        {
            Guard.VerifyArgumentNotNull(collaborationProvider, nameof(collaborationProvider));
            Guard.VerifyArgumentNotNull(licenseProvider, nameof(licenseProvider));

            this._collaborationProvider = collaborationProvider;
            this._licenseProvider = licenseProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Discussion information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var model = new ModelBase();
            var isLicensed = this._licenseProvider.IsProductLicensed(ServerProductCode.Collaboration);
            model.SetValue("IsLicensed", isLicensed);
            if (!isLicensed)
            {
                return model;
            }

            var threads = (this._collaborationProvider.GetDiscussionThreads(dataProvider.Rendition.Document)
                ?? Enumerable.Empty<ICollaborationItem>()).ToList();
            var postCount = 0;
            var lastPostDate = DateTime.MinValue;
            foreach (var thread in threads)
            {
                foreach (var post in this._collaborationProvider.GetAllPostsByDiscussionId(thread.ID)
                    ?? Enumerable.Empty<ICollaborationItem>())
                {
                    postCount++;
                    if (post.DatePosted > lastPostDate)
                    {
                        lastPostDate = post.DatePosted;
                    }
                }
            }

            model.SetValue("DiscussionCount", threads.Count);
            model.SetValue("PostCount", postCount);
            if (postCount > 0)
            {
                model.SetValue("LastPostDate", lastPostDate);
            }

            return model;
        }
    }
}

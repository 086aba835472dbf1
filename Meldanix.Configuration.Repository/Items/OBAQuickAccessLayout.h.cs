/*
 * Models the quick access layout of an OBA screen: hero banner title and subtitle, an icon ID, an
 * optional banner image, and a single card group beneath it. The three properties are read and
 * written through the base component property helpers, each setter paired with a static entry in
 * BindingEventArgs. The banner image is kept as an attached OBAImageContent object, which
 * AttachHeroBannerImage replaces and ImagePath reads. CreateAsync builds the layout under a screen
 * and then sets both banner texts, while GetCardGroupsAsync finds card groups by scanning
 * repository components.
 */
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using System.ComponentModel;
using System.Linq;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents the QA Layout for OBA Screen
    /// </summary>
    [OBAComponentAttribute("1c2683df-4e73-47b5-9635-20d111758b2d", typeof(OBAQuickAccessProperties))]
    [OBAImageBackedComponentAttribute("1c2683df-4e73-47b5-9635-20d111758b2d", 4L)]
    [OBALayoutComponentAttribute("1c2683df-4e73-47b5-9635-20d111758b2d", "STR_OBA_QUICK_ACCESS", "STR_OBA_QUICK_ACCESS_DESC")]
    public class OBAQuickAccessLayout : OBAComponentBase<OBAQuickAccessProperties>, Interfaces.IOBAImageContent
    {
        /// <summary>
        /// Obsolete with the error flag; direct construction fails to compile.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAQuickAccessLayout(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }
        #region Property bindings

        /// <summary>
        /// Gets or Sets the Hero Banner Title text property
        /// </summary>
        public string HeroBannerTitle
        {
            get => GetComponentPropertyAsString(OBAQuickAccessProperties.HeroBannerTitle);
            // The setter receives the current value, the new value and a culture-sensitive
            // comparison, and stores the value through AddOrUpdateComponentProperty.
            set => SetDataObjectProperty(this.HeroBannerTitle, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAQuickAccessProperties.HeroBannerTitle, v), BindingEventArgs.HeroBannerTitle);
        }

        /// <summary>
        /// Gets or Sets the Hero Banner Subtitle text property
        /// </summary>
        public string HeroBannerSubtitle
        {
            get => GetComponentPropertyAsString(OBAQuickAccessProperties.HeroBannerSubtitle);
            set => SetDataObjectProperty(this.HeroBannerSubtitle, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAQuickAccessProperties.HeroBannerSubtitle, v), BindingEventArgs.HeroBannerSubtitle);
        }

        /// <summary>
        /// Gets or Sets the SystemBitmapIconID property
        /// </summary>
        public long SystemBitmapIconId
        {
            // Read as a long from the component properties; the setter uses the overload that
            // takes no string comparison.
            get => GetComponentPropertyAsLong(OBAQuickAccessProperties.SystemBitmapIconId);
            set => SetDataObjectProperty(this.SystemBitmapIconId, value, (v) => AddOrUpdateComponentProperty(OBAQuickAccessProperties.SystemBitmapIconId, v), BindingEventArgs.SystemBitmapIconId);
        }

        /// <summary>
        /// Contains the event args for the bindings of this class
        /// </summary>
        public class BindingEventArgs : Helpers.RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Event args for the HeroBannerTitle property
            /// </summary>
            public static readonly PropertyChangedEventArgs HeroBannerTitle = Helpers.PropertyHelper.CreateEventArg<OBAQuickAccessLayout, string>(layout => layout.HeroBannerTitle);

            /// <summary>
            /// Event args for the HeroBannerSubtitle property
            /// </summary>
            public static readonly PropertyChangedEventArgs HeroBannerSubtitle = Helpers.PropertyHelper.CreateEventArg<OBAQuickAccessLayout, string>(layout => layout.HeroBannerSubtitle);

            /// <summary>
            /// Event args for the SystemBitmapIconId property
            /// </summary>
            public static readonly PropertyChangedEventArgs SystemBitmapIconId = Helpers.PropertyHelper.CreateEventArg<OBAQuickAccessLayout, long>(layout => layout.SystemBitmapIconId);
        }

        #endregion
        /// <summary>
        /// Declares a single OBAQACardGroup child, the only allowed child type.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<(System.Type type, int max)> AllowedChildTypes => new System.Collections.Generic.List<(System.Type type, int upperLimit)>()
        {
            (type : typeof(OBAQACardGroup), upperLimit : 1)
        };

        public string ImagePath
        {
            get
            {
                // Yields the file name of the attached image content, or null when no such object
                // is attached.
                OnBaseApps.OBAImageContent imageContent = this.GetObject<OnBaseApps.OBAImageContent>();
                return imageContent?.fileName;
            }
        }

        public static async System.Threading.Tasks.Task<OBAQuickAccessLayout> CreateAsync(Repository repository,
            OBAScreen screen,
            string systemName,
            string heroBannerTitle,
            string heroBannerSubtitle,
            System.Threading.CancellationToken cancellation)
        {
            var screenLayoutGuid = System.Guid.NewGuid();
            // The screen is the parent and supplies the root component ID; both banner texts are
            // set only after the item exists.
            var item = await CreateBaseComponentAsync<OBAQuickAccessLayout>(repository, screen, screen.RootComponentID, screenLayoutGuid, "1c2683df-4e73-47b5-9635-20d111758b2d", systemName, cancellation);

            item.HeroBannerTitle = heroBannerTitle;
            item.HeroBannerSubtitle = heroBannerSubtitle;
            return item;
        }
        /// <summary>
        /// Gets an enumerable list of QA Card Groups under this QA Layout
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAQACardGroup>> GetCardGroupsAsync(System.Threading.CancellationToken cancellation)
        {
            // The type string is the one on OBAQACardGroup's component attribute, and ParentID
            // must equal this layout's ID.
            System.Predicate<OBAComponentBase> fnFilter = o => o.ComponentType == "d1a02864-2b3e-4a0f-85c4-b630f3f48275" && o.ParentID == this.ID;
            // All OBA components in the repository are filtered here instead of going through the
            // base child lookup, and Cast expects every match to be an OBAQACardGroup instance.
            return (await Repository.GetAllItemsAsync<OBAComponentBase>(Meldanix.Common.Core.Repository.RepositoryItemType.OBAComponent, fnFilter, cancellation))
                .Cast<OBAQACardGroup>();
        }

        public void AttachHeroBannerImage(string fileName)
        {
            // Any existing image object is removed first, so a null fileName simply clears the
            // banner image and a non-null one replaces it.
            this.RemoveObject<OnBaseApps.OBAImageContent>();
            if (fileName != null)
            {
                // 4L is the same value given in this class's OBAImageBackedComponentAttribute.
                OnBaseApps.OBAImageHelper.AttachImageToComponent(this, 4L, fileName);
            }
        }
    }
}

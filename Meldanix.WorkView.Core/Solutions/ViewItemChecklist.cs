/*
 * Represents a checklist view item backed by an rmviewitemrellist record holding a filter ID, a
 * view-as type and CheckListOptions flags. GetFlag and SetFlag read and write single option bits
 * in that flags column.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using Meldanix.Common;
    using Meldanix.Providers;
    using FenteLor;
    using Meldanix.WorkView.Solutions;

    #region ViewItemCheckList

    public class ViewItemCheckList : ViewItem<rmviewitemrellist>, IViewItemCheckList
    {
        public ViewItemCheckList(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, rmviewitemrellist dObj)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, dObj)
        {
        }

        public long FilterId
        {
            get { return this.ExtendedViewItemDataObject.filterid; }
            set { this.ExtendedViewItemDataObject.filterid = value; }
        }

        public CheckListViewAs ViewAstype
        {
            // Both enum properties narrow the stored long to int on read and widen the enum back
            // to long on write.
            get { return (CheckListViewAs)(int)this.ExtendedViewItemDataObject.viewastype; }
            set { this.ExtendedViewItemDataObject.viewastype = (long)value; }
        }

        public CheckListOptions CheckListFlags
        {
            get { return (CheckListOptions)(int)this.ExtendedViewItemDataObject.flags; }
            set { this.ExtendedViewItemDataObject.flags = (long)value; }
        }

        /// <summary>
        /// Will be an id
        /// </summary>
        public override long ExtendedViewItemPrimaryID
        {
            get
            {
                return this.ExtendedViewItemDataObject.viewitemrellistid;
            }
            set
            {
                this.ExtendedViewItemDataObject.viewitemrellistid = value;
            }
        }

        /// <summary>
        /// Copies the parent view item ID into the extended record so the row refers to its
        /// rmviewitem.
        /// </summary>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }

        public bool GetFlag(CheckListOptions ao)
        {
            return FlagUtility.IsFlagSet(this.CheckListFlags, ao);
        }

        public void SetFlag(bool setting, CheckListOptions option)
        {
            // Rewrites the whole flags value via CheckListFlags after FlagUtility applies the
            // single option change.
            this.CheckListFlags = (CheckListOptions)FlagUtility.SetFlag(this.CheckListFlags, option, setting);
        }
    }
    #endregion ViewItemCheckList
}

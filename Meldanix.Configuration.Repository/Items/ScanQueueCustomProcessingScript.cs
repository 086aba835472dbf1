/*
 * Wraps a unityscriptedoper row as a repository item exposing its ID and name, with changes
 * reported through the base class's property helpers. It also carries a selection flag kept in
 * memory. Clone builds a new item in the same repository over a clone of the item data.
 */
using Meldanix.Common.Core.Repository;
using System;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(Meldanix.Common.Core.Repository.RepositoryItemType.ScanQueueCustomProcessingScript)]
    public class ScanQueueCustomProcessingScript : RepositoryItem<FenteLor.unityscriptedoper>, ICloneable
    {
        public ScanQueueCustomProcessingScript(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, FenteLor.unityscriptedoper.Columns.UNITYOPERNUM, FenteLor.unityscriptedoper.Columns.UNITYOPERNAME) { }

        public long ScriptID
        {
            get { return dataObject.unityopernum; }
            set
            {
                SetDataObjectProperty(ScriptID, value, (v) => { dataObject.unityopernum = v; }, new PropertyChangedEventArgs(nameof(ScriptID)));
            }
        }

        public string ScriptName
        {
            get { return dataObject.unityopername; }
            set
            {
                // The name is compared using CurrentCulture, which is case-sensitive, so a change
                // in case alone counts as a change.
                SetDataObjectProperty(ScriptName, value, StringComparison.CurrentCulture, (v) => { dataObject.unityopername = v; }, new PropertyChangedEventArgs(nameof(ScriptName)));
            }
        }

        /// <summary>
        /// The flag lives only on this object. It is not in the data row and Clone does not carry
        /// it, so a clone starts unselected.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        #region ICloneable Members
        public object Clone()
        {
            // The clone is built through the public constructor, not RepositoryItemFactory, and it
            // shares this item's repository.
            return new ScanQueueCustomProcessingScript(this.Repository, RepositoryItemType, this.RepositoryItemData.Clone());
        }
        #endregion
    }
}

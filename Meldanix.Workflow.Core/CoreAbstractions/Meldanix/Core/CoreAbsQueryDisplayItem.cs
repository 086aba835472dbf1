using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using CoreAbsWorkflow = Meldanix.Workflow.CoreAbstractions;

namespace Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Core abstraction for <see cref="global::Meldanix.Core.QueryDisplayItem"/>
    /// </summary>
    public class CoreAbsQueryDisplayItem : CoreAbsWorkflow.Meldanix.Core.ICoreAbsQueryDisplayItem
    {
        /// <summary>
        /// Creates an instance of <see cref="CoreAbsQueryDisplayItem"/> 
        /// </summary>
        /// <param name="item">Instance of the real item to encapsulate</param>
        public CoreAbsQueryDisplayItem(QueryDisplayItem item)
        {
            // No null check is made, so a null item is accepted here and only fails when a member
            // is read.
            Guard.DoNotVerify(item);
            _item = item;
        }

        #region Private Members

        /// <summary>
        /// Every property reads through to this item on each access; nothing is copied at
        /// construction.
        /// </summary>
        private readonly QueryDisplayItem _item;

        #endregion

        #region ICoreAbsQueryDisplayItem Members

        /// <summary>
        /// Provides access to the core object
        /// </summary>
        public object CoreObject => _item;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public KeywordDataType DataType => _item.DataType;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public string Heading => _item.Heading;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public long DisplayIndex => _item.DisplayIndex;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public IKeywordType KeywordType => _item.KeywordType;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public long DisplayItemTokenType => (long)_item.Type;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public global::Meldanix.DisplayItemAttribute TokenValue => _item.TokenValue;

        #endregion
    }
}

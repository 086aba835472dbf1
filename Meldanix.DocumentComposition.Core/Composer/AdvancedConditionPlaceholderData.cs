/*
 * Supplies a text-content placeholder that holds a session but produces no value of its own, since
 * getValue returns null.
 */
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    internal class AdvancedConditionPlaceholderData :
        PlaceholderData, IAdvancedConditionPlaceholderData
    {
        #region Constructors

        /// <summary>
        /// Keeps the session on the inherited Session property; nothing else is set up here.
        /// </summary>
        public AdvancedConditionPlaceholderData(ISession session)
        {
            Session = session;
        }

        #endregion Constructors

        #region Methods

        protected override object getValue()
        {
            // No direct value is provided for this placeholder.
            return null;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Reports text contents even though the value is always null.
        /// </summary>
        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return PlaceholderContents.Text;
            }
        }

        #endregion Properties
    }
}

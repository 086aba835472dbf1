using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to open a work view filter in a Unity Client.
    /// </summary>
    public class OpenWorkViewFilterGenerator : UpopGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Specifies the ID of the filter to open.
        /// </summary>
        public long FilterID { get; internal set; }

        /// <summary>
        /// Internal so only this assembly creates instances and sets FilterID.
        /// </summary>
        internal OpenWorkViewFilterGenerator()
        {
        }

        /// <summary>
        /// Used to generate a work view filter URL.
        /// </summary>
        /// <returns>A work view filter URL link string.</returns>
        /// <exception cref="System.InvalidOperationException">The FilterID is not set.</exception>
        public string CreateUpopLink()
        {
            // Only a link is offered for filters; there is no file form.
            if (FilterID <= 0)
            {
                throw new InvalidOperationException("FilterID must be set.");
            }
            // Overridable so a derived class can return a specialised action; FilterId is assigned
            // afterwards and overwrites any value the override set.
            var action = GenerateAction();
            action.FilterId = FilterID;
            return CreateUpopLink(action);
        }

        /// <summary>
        /// Allows derived classes to provide actions with specialized behavior.
        /// </summary>
        /// <returns>A new open work view filter action.</returns>
        protected virtual Meldanix.Canvas.Automation.OpenWorkviewFilterAction GenerateAction()
        {
            return new Meldanix.Canvas.Automation.OpenWorkviewFilterAction();
        }
    }
}

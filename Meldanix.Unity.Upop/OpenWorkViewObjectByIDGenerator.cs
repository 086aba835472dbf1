using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to open a work view object in a Unity Client.
    /// </summary>
    public class OpenWorkViewObjectByIDGenerator
        : UpopGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Gets the ID of the object definition (class) for the object to open.
        /// </summary>
        public long ClassID { get; internal set; }

        /// <summary>
        /// Gets the ID of the object instance to open.
        /// </summary>
        public long ObjectID { get; internal set; }

        /// <summary>
        /// Internal so only this assembly creates instances and sets the IDs.
        /// </summary>
        internal OpenWorkViewObjectByIDGenerator()
        {
        }

        /// <summary>
        /// Used to generate the URL.
        /// </summary>
        /// <returns>A URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The 
        /// ClassID  must be set.-or-The ObjectID must be set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            // Both IDs are needed because an object ID is resolved within its class.
            return CreateUpopLink(new Meldanix.Canvas.Automation.OpenWorkviewObjectByIdAction(
                ClassID,
                ObjectID));
        }

        private void Validate()
        {
            // ClassID is checked before ObjectID, which fixes which message is reported when both
            // are unset.
            if (ClassID <= 0)
            {
                throw new System.InvalidOperationException(
                    "ClassID must be greater than zero.");
            }
            if (ObjectID <= 0)
            {
                throw new System.InvalidOperationException(
                    "ObjectID must be greater than zero.");
            }
        }
    }
}

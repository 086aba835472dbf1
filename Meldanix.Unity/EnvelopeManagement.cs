namespace Meldanix.Unity
{
	/// <summary>
	/// Allows EDM user to manage document collections.
	/// </summary>
	public sealed class EnvelopeManagement : UnityObject
	{
		internal EnvelopeManagement( Application app ) : base(app) { }

        /// <summary>
        /// Creates a new, edittable <see cref="EnvelopeProperties"/> object.
        /// </summary>
        /// <returns>A new <see cref="EnvelopeProperties"/>.</returns>
        /// <remarks>
        /// The envelope is not actually created in the system until it is saved
        /// through <see cref="CreateEnvelope"/>, so creating and modifying an empty editor
        /// object does not constitute creating an envelope.
        /// </remarks>
        public EnvelopeProperties CreateEditableEnvelopeProperties()
        {
            return new EnvelopeProperties();
        }

        /// <summary>
        /// Creates an envelope based on the properties.
        /// </summary>
        /// <param name="props">The envelope properties.</param>
        /// <returns>
        /// An <see cref="Envelope"/>.
        /// </returns>
        /// <remarks>
        /// Note that because an envelope cannot be reverted to its original state 
        /// by an undo operation, if the properties indicate sharing, and sharing fails, 
        /// the name will <i>not</i> be reverted, though the other fields will to match 
        /// their values in the database.
        /// </remarks>
        public Envelope CreateEnvelope(EnvelopeProperties props)
        {
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }
            // A properties object made with the parameterless constructor has a null name, so it
            // is rejected here.
            if (string.IsNullOrEmpty(props.EnvelopeName))
            {
                // Both the name and the parameter name are checked before calling the service.
                throw ArgumentExceptions.StringNullOrEmpty("props", "EnvelopeName",
                                                           props.EnvelopeName);
            }

            return Application.CoreContext.EnvelopeServiceAccess.CreateEnvelope(props);
        }

        /// <summary>
        /// Convenience method for creating a new, editable <see cref="EnvelopeProperties"/> object
        /// with a name.
        /// </summary>
        /// <param name="name">The name for the new envelope.</param>
        /// <returns>A new <see cref="EnvelopeProperties"/>.</returns>
        /// <remarks>
        /// The envelope is not actually created in the system until it is saved
        /// through <see cref="CreateEnvelope"/>, so creating and modifying an empty editor
        /// object does not constitute creating an envelope.
        /// </remarks>
        public EnvelopeProperties CreateNewEnvelopeProperties(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // The rule is the same one RenameEnvelope enforces.
                throw ArgumentExceptions.StringNullOrEmpty("name", name);
            }

            return new EnvelopeProperties(name);
        }

        /// <summary>
        /// Deletes the specified envelope.
        /// </summary>
        /// <param name="envelope">The envelope to be deleted</param>
        public void DeleteEnvelope(Envelope envelope)
        {
            if (envelope == null)
            {
                throw ArgumentExceptions.ObjectNull("envelope");
            }

            Application.CoreContext.EnvelopeServiceAccess.DeleteEnvelope(envelope);
        }

        /// <summary>
        /// Retrieve envelopes belonging to the EDM user.
        /// </summary>
        /// <returns>An <see cref="EnvelopeList"/> of envelopes that belong to the EDM user.</returns>
        public EnvelopeList GetEnvelopes()
        {
            return Application.CoreContext.EnvelopeServiceAccess.GetUsersEnvelopes();
        }

        /// <summary>
        /// Updates the properties of the specified envelope based on the specified properties set and the envelope.
        /// </summary>
        /// <param name="envelope">The envelope that will be updated.</param>
        /// <param name="props">The properties used to update the envelope.</param>
        /// <remarks>
        /// Note that because an envelope cannot be reverted to its original state 
        /// by an undo operation, if the properties indicate sharing, and sharing fails, 
        /// the name <b>will not</b> be reverted, although the other fields will 
        /// to match their values in the database.
        /// </remarks>
        public void UpdateEnvelopeProperties(Envelope envelope, EnvelopeProperties props)
        {
            if (envelope == null)
            {
                throw ArgumentExceptions.ObjectNull("envelope");
            }
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            // The local name is updated only after the service call returns, so a service
            // exception leaves the old name in place.
            Application.CoreContext.EnvelopeServiceAccess.UpdateEnvelopeProperties(props, envelope);
            // Properties without a name leave the local name unchanged. The stored name is the one
            // already cut to 100 characters.
            if (!string.IsNullOrEmpty(props.EnvelopeName))
            {
                envelope.Name = props.EnvelopeName;
            }
        }
	}
}

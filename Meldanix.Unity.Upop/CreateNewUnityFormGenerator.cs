#region Using Directives

using System;
using Meldanix.Canvas.Automation;

#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates UPOP objects for creation of new Unity Forms.
    /// </summary>
    public class CreateNewUnityFormGenerator : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        #region Constants

        /// <summary>
        /// The template type sent with the action, which marks the template as a Unity Form.
        /// </summary>
        private const string TemplateType = "unity";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the TemplateID.
        /// </summary>
        public long TemplateID { get; internal set; }

        #endregion

        #region Internal Constructor

        internal CreateNewUnityFormGenerator()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns a new <see cref="Meldanix.Canvas.Automation.CreateNewFormAction" />
        /// to be parameterized with the values stored by this builder.
        /// </summary>
        protected virtual CreateNewFormAction GenerateAction()
        {
            return new CreateNewFormAction();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a self-contained UPOP file with the data stored in this
        /// builder.
        /// </summary>
        /// <returns>
        /// A new UPOP file represented as a
        /// <see cref="Meldanix.Unity.PageData">
        /// Meldanix.Unity.PageData
        /// </see>
        /// object.
        /// </returns>
        public PageData CreateUpopFile()
        {
            // Validated before the action is built, so an unset TemplateID of 0 never reaches the
            // action.
            Validate();

            // Virtual, so subclasses can supply a derived action. The template fields are set
            // afterwards and override anything the subclass sets.
            var action = GenerateAction();
            action.TemplateId = TemplateID;
            action.TemplateType = TemplateType;
            return CreateUpopFile(action);
        }

        /// <summary>
        /// Creates a UPOP link that contains a single UPOP action using the values
        /// specified in this builder.
        /// </summary>
        /// <returns>
        /// The URL of the new UPOP action.
        /// </returns>
        public string CreateUpopLink()
        {
            Validate();

            var action = GenerateAction();
            action.TemplateId = TemplateID;
            action.TemplateType = TemplateType;
            return CreateUpopLink(action);
        }

        #endregion

        #region Private Methods

        private void Validate()
        {
            // Zero means unset, because the internal setter defaults it.
            if (TemplateID <= 0L)
            {
                throw new InvalidOperationException("TemplateID must be greater than zero.");
            }
        }

        #endregion
    }
}

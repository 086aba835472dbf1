/*
 * Declares the validators for contact information items, which AmEntityItem serializes into the
 * item during initialization. ContactType alone is passed true and uses its own localized message.
 * Every other field is passed false with a max-length message.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common.Model;

    using Meldanix.Common.Canvas; 
    using Meldanix.Localization;

    using System.Collections.Generic;

    /// <summary>
    /// TypeExtension(entity) class for the contact info
    /// </summary>
    public class ContactInfoEntity : AmEntityItem<ContactInfo>
       {

        /// <summary>
        /// Gets or sets validation for attendee contact information item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // nameof ties each validator's name to the ContactInfo property, so renaming a
                // property carries through to its validator.
                yield return new DataValidator(nameof(ContactInfo.ContactType), 50, true, Strings.GetString("STR_AM_CONTACT_TYPE_REQUIRED"));
                // Each limit appears twice, as the number and as the text formatted into
                // STR_AM_FIELDMAXLENGTH, here 80 and "80". Changing one without the other leaves
                // the message out of step with the check.
                yield return new DataValidator(nameof(ContactInfo.Address1), 80, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "80"));
                yield return new DataValidator(nameof(ContactInfo.Address2), 80, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "80"));
                yield return new DataValidator(nameof(ContactInfo.City), 75, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "75"));
                yield return new DataValidator(nameof(ContactInfo.State), 30, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "30"));
                yield return new DataValidator(nameof(ContactInfo.ZipCode), 10, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "10"));
                yield return new DataValidator(nameof(ContactInfo.PhoneNumber), 32, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "32"));
                yield return new DataValidator(nameof(ContactInfo.CellPhoneNumber), 32, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "32"));
                yield return new DataValidator(nameof(ContactInfo.FaxNumber), 30, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "30"));
                yield return new DataValidator(nameof(ContactInfo.EmailAddress), 255, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "255"));
            }
        }

    }
}

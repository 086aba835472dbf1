/*
 * Fills Windows Forms combo boxes with entries that pair a localized label with a
 * certificate-store, certificate-search or callback-filter enum value. Each option class sets the
 * Name and Value it inherits from ComboBoxOption in its constructor. Its static
 * GenerateComboBoxOptions appends a fixed list of those entries to the given box and then selects
 * index 0. The order in which items are added therefore sets both the display order and the
 * default choice.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
        /// <summary>
        /// Holds a localized label and a StoreName for one entry of a store-name combo box.
        /// </summary>
        public class StoreNameComboBoxOption : ComboBoxOption<StoreName>
    {
        public StoreNameComboBoxOption( string name, StoreName value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends eight entries, one per listed StoreName, to whatever cb already holds. Nothing
        /// is cleared first, so calling it twice on the same box lists every store twice.
        /// TrustedPeople is added first, so it becomes the default on an empty box.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_TRUSTED_PEOPLE"),StoreName.TrustedPeople ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_TRUSTED_PUBLISHER"),StoreName.TrustedPublisher ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_CERTIFICATE_AUTHORITY"),StoreName.CertificateAuthority ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_THIRDPARTY_CERTIFICATE_AUTHORITY"), StoreName.AuthRoot ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_ROOT"),StoreName.Root ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_ADDRESSBOOK"), StoreName.AddressBook ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_PERSONAL_CERTIFICATES"), StoreName.My ));
            cb.Items.Add(new StoreNameComboBoxOption(Localize.GetString("STR_RC_REVOKED_CERTIFICATES"), StoreName.Disallowed ));
            // Index 0 is the first item in the box, not the first one added here, so if cb was
            // filled before, an earlier item stays selected. Setting the index also raises
            // SelectedIndexChanged when it changes the selection.
            cb.SelectedIndex = 0;
        }
    }
    /// <summary>
    /// Holds a localized label and a StoreLocation for one entry of a store-location combo box.
    /// </summary>
    public class StoreLocationComboBoxOption : ComboBoxOption<StoreLocation>
    {
        public StoreLocationComboBoxOption( string name, StoreLocation value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// CurrentUser is added first, so it is the default, as it is for a new certificate.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new StoreLocationComboBoxOption(Localize.GetString("STR_RC_CURRENTUSER"), StoreLocation.CurrentUser ));
            cb.Items.Add(new StoreLocationComboBoxOption(Localize.GetString("STR_RC_LOCALMACHINE"), StoreLocation.LocalMachine ));
            // As with the other lists, items are only appended, so this selects the default only
            // when cb started empty.
            cb.SelectedIndex = 0;
        }
    }
    /// <summary>
    /// Holds a localized label and an X509FindType for one entry of a certificate-search combo box.
    /// </summary>
    public class FindTypeComboBoxOption : ComboBoxOption<X509FindType>
    {
        public FindTypeComboBoxOption( string name, X509FindType value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends fifteen search types in the listed order. FindByThumbprint is first, so it is
        /// the default selection on an empty box.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYTHUMBPRINT"),X509FindType.FindByThumbprint ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYSUBJECTNAME"),X509FindType.FindBySubjectName ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYSUBJECTDISTINGUISHEDNAME"),X509FindType.FindBySubjectDistinguishedName ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYISSUERNAME"),X509FindType.FindByIssuerName ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYISSUERDISTINGUISHEDNAME"),X509FindType.FindByIssuerDistinguishedName ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYSERIALNUMBER"), X509FindType.FindBySerialNumber ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYTIMEVALID"),X509FindType.FindByTimeValid ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYTIMENOTYETVALID"),X509FindType.FindByTimeNotYetValid ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYTIMEEXPIRED"),X509FindType.FindByTimeExpired ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYTEMPLATENAME"),X509FindType.FindByTemplateName));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYAPPLICATIONPOLICY"),X509FindType.FindByApplicationPolicy ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYCERTIFICATEPOLICY"),X509FindType.FindByCertificatePolicy ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYEXTENSION"),X509FindType.FindByExtension ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYKEYUSAGE"),X509FindType.FindByKeyUsage ));
            cb.Items.Add(new FindTypeComboBoxOption(Localize.GetString("STR_RC_FINDBYSUBJECTKEYIDENTIFIER"),X509FindType.FindBySubjectKeyIdentifier ));
            cb.SelectedIndex = 0;
        }
    }
    /// <summary>
    /// Holds a localized label and a CallbackFilterMode from Identity_Provider.IdpUserPopulation
    /// for one combo-box entry.
    /// </summary>
    public class CallbackFilterModeComboBoxOption : ComboBoxOption<Identity_Provider.IdpUserPopulation.CallbackFilterMode>
    {
        public CallbackFilterModeComboBoxOption( string name, Identity_Provider.IdpUserPopulation.CallbackFilterMode value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Whitelist is added before Off, so on an empty box the filter defaults to Whitelist
        /// rather than Off.
        /// </summary>
        public static void GenerateComboBoxOptions(ComboBox cb )
        {
            cb.Items.Add(new CallbackFilterModeComboBoxOption(Localize.GetString("STR_RC_CALLBACK_FILTER_WHITELIST"),Identity_Provider.IdpUserPopulation.CallbackFilterMode.Whitelist ));
            cb.Items.Add(new CallbackFilterModeComboBoxOption(Localize.GetString("STR_RC_CALLBACK_FILTER_OFF"),Identity_Provider.IdpUserPopulation.CallbackFilterMode.Off ));
            cb.SelectedIndex = 0;
        }
    }


}

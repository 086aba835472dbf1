using System.ServiceModel.Security;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An option of the identity provider population's combo box for a
    /// <see cref="X509CertificateValidationMode"/>, named after its value (as the configuration stores it).
    /// </summary>
    public class ValidationModeComboBoxOption : ComboBoxOption<X509CertificateValidationMode>
    {
        public ValidationModeComboBoxOption( string name, X509CertificateValidationMode value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends the options to cb.Items and selects the first. ChainTrust is added first, the mode a new population uses.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new ValidationModeComboBoxOption(X509CertificateValidationMode.ChainTrust.ToString(), X509CertificateValidationMode.ChainTrust));
            cb.Items.Add(new ValidationModeComboBoxOption(X509CertificateValidationMode.PeerTrust.ToString(), X509CertificateValidationMode.PeerTrust));
            cb.Items.Add(new ValidationModeComboBoxOption(X509CertificateValidationMode.PeerOrChainTrust.ToString(), X509CertificateValidationMode.PeerOrChainTrust));
            cb.Items.Add(new ValidationModeComboBoxOption(X509CertificateValidationMode.None.ToString(), X509CertificateValidationMode.None));
            cb.Items.Add(new ValidationModeComboBoxOption(X509CertificateValidationMode.Custom.ToString(), X509CertificateValidationMode.Custom));
            cb.SelectedIndex = 0;
        }
    }
}

/*
 * Supplies WCF client endpoints with a username and password taken from configuration, where each
 * value is either literal text or a reference to a DPAPI-protected registry value. The
 * configuration element reads the UserName and UserPassword attributes, and CreateBehavior builds
 * the behavior from them. When WCF applies the behavior to a client endpoint, ApplyClientBehavior
 * passes each value through extractRegistryvalue and writes the result into the endpoint's
 * ClientCredentials.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using Microsoft.Win32;

namespace Meldanix.Integrations.LOBBroker.Common
{
    [DesignTimeVisible(false)]
    public sealed class MeldanixCustomAuthenticationBehavior : IEndpointBehavior
    {
        /// <summary>
        /// These hold the raw configured values, which are not resolved until ApplyClientBehavior
        /// runs; the default constructor leaves both empty, and empty values resolve to empty
        /// credentials.
        /// </summary>
        public readonly string UserName = string.Empty;
        public readonly string Password = string.Empty;

        public MeldanixCustomAuthenticationBehavior()
        {
        }

        public MeldanixCustomAuthenticationBehavior(string username, string password)
        {
            UserName = username;
            Password = password;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint,
        BindingParameterCollection bindingParameters)
        { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Credentials are written only if the endpoint already has a ClientCredentials
            // behavior; without one, this method changes nothing.
            ClientCredentials credentials = endpoint.Behaviors.Find<ClientCredentials>();
            if (credentials != null)
            {
                credentials.UserName.UserName = extractRegistryvalue(UserName);
                credentials.UserName.Password = extractRegistryvalue(Password);
            }
        }

        /// <summary>
        /// Returns the value unchanged unless it has the form
        /// registry:HKLM\&lt;subkey&gt;,&lt;value name&gt;; for example,
        /// registry:HKLM\Software\App,Pwd opens Software\App under HKLM, reads the binary value Pwd
        /// and returns its decrypted text.
        /// </summary>
        private string extractRegistryvalue(string value)
        {
            string result = value;
            string regURLPrefix = "registry:HKLM\\";
            try
            {
                if (value.StartsWith(regURLPrefix, StringComparison.Ordinal))
                {
                    string[] arrstr = value.Split(',');
                    // A prefixed value with no comma, or with more than one comma, is returned as
                    // it stands.
                    if (arrstr.Length == 2)
                    {
                        string valuepath = arrstr[0].Substring(regURLPrefix.Length);
                        using (var key = Registry.LocalMachine.OpenSubKey(valuepath))
                        {
                            if (key != null)
                            {
                                byte[] data = (byte[])key.GetValue(arrstr[1]);
                                // The stored bytes must be DPAPI output made with machine scope
                                // and no entropy on this same machine, and the plaintext is
                                // decoded as UTF-16.
                                result = Encoding.Unicode.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.LocalMachine));
                            }
                            else
                            {
                                // ApplicationException does not derive from SystemException, so
                                // the catch below lets this exception through unchanged.
                                throw new ApplicationException("Registry key " + valuepath +" was not found. ");
                            }
                        }
                    }
                }
            }
            catch (SystemException sex)
            {
                // Registry, cast and decryption failures are rethrown as an ApplicationException
                // that carries only the message; examples are a missing value name, which leaves
                // data null, and a non-binary value.
                throw new ApplicationException(sex.Message);
            }
            return result;
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }
    }

    public sealed class MeldanixCustomAuthenticationExtensionElement : BehaviorExtensionElement
    {
        [ConfigurationProperty("UserName")]
        public string UserName
        {
            get { return (string)base["UserName"]; }
            set { base["UserName"] = value; }
        }

        [ConfigurationProperty("UserPassword")]
        [PasswordPropertyText(true)]
        public string UserPassword
        {
            get { return (string)base["UserPassword"]; }
            set { base["UserPassword"] = value; }
        }

        public override Type BehaviorType
        {
            get { return typeof(MeldanixCustomAuthenticationBehavior); }
        }

        protected override object CreateBehavior()
        {
            
            string username = (string)base["UserName"];
            string userpass = (string)base["UserPassword"];
            MeldanixCustomAuthenticationBehavior b = new MeldanixCustomAuthenticationBehavior();
            // Both attributes must be non-empty; if either one is missing, the behavior is built
            // with empty values, so the endpoint gets empty credentials rather than half a pair.
            if (!(string.IsNullOrEmpty(username)) && !(string.IsNullOrEmpty(userpass)))
            {
                b = new MeldanixCustomAuthenticationBehavior(username, userpass);
            }
            return b;

        }

        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                ConfigurationPropertyCollection p = base.Properties;
                p.Add(new ConfigurationProperty("UserName",
                typeof(string)));
                p.Add(new ConfigurationProperty("UserPassword",
                typeof(string)));
                return p;
            }
        }

        public override void CopyFrom(ServiceModelExtensionElement copyMe)
        {
            base.CopyFrom(copyMe);
            MeldanixCustomAuthenticationExtensionElement extension = copyMe as MeldanixCustomAuthenticationExtensionElement;
            UserName = extension.UserName;
            UserPassword = extension.UserPassword;
        }
    }
}

/*
 * Configuration element for usage terms. The required flag counts only when the element is
 * present, and expireTime is parsed through FullOrEmptyStringToIntConverter. The HTML text is
 * loaded on demand from Location, which may be an HTTP(S) URL, another absolute location read as a
 * file path, or a path relative to the application base directory. The text is kept for later
 * reads only when Cache is set.
 */
using Meldanix.Authentication.Configuration.Converters;
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Represents the configuration element usageTerms.
    /// </summary>
    public class UsageTermsConfigurationElement : CustomResourceConfigurationElement, IUsageTerms
    {
        /// <summary>
        /// Required attribute name.
        /// </summary>
        private const string required = "required";

        /// <summary>
        /// Expire Time attribute name.
        /// </summary>
        private const string expireTime = "expireTime";

        /// <summary>
        /// The HTML text.
        /// </summary>
        private string termHtml = string.Empty;

        /// <summary>
        /// It will maintain is the text already loaded or not.
        /// </summary>
        private bool htmlLoadedAndCached = false;

        /// <summary>
        /// Gets a value indicating whether this <see cref="UsageTermsConfigurationElement"/> is required.
        /// </summary>
        /// <value>
        /// <c>true</c> if required; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(required, IsRequired = false, DefaultValue = true)]
        public bool IsRequired => this.ElementInformation.IsPresent && (bool)this[required];

        /// <summary>
        /// Gets the term html.
        /// </summary>
        string IUsageTerms.TermHtml
        {
            get
            {
                // With no Location the result is empty, and the cache flag is left untouched.
                if (string.IsNullOrWhiteSpace(this.Location))
                {
                    return string.Empty;
                }

                // This flag is set in the finally block only when Cache is true, so with caching
                // off every read loads the text again.
                if (this.htmlLoadedAndCached)
                {
                    return this.termHtml;
                }

                try
                {
                    // RelativeOrAbsolute accepts both forms. For example, "terms.html" is
                    // relative, while "C:\terms.html" parses as an absolute URI with the file
                    // scheme.
                    if (Uri.TryCreate(this.Location, UriKind.RelativeOrAbsolute, out Uri uri))
                    {
                        if (uri.IsAbsoluteUri)
                        {
                            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                            {
                                using (var wc = new WebClient())
                                using (Stream stream = wc.OpenRead(uri))
                                {
                                    var sr = new StreamReader(stream);
                                    this.termHtml = sr.ReadToEnd();
                                }
                            }
                            else
                            {
                                // Any non-HTTP absolute scheme, such as file for a drive path, is
                                // read from disk using the raw Location string.
                                this.termHtml = File.ReadAllText(this.Location);
                            }
                        }
                        else
                        {
                            // Relative paths resolve against the application base directory. For
                            // example, base C:\app\ plus "content\terms.html" gives
                            // C:\app\content\terms.html.
                            Uri baseUri = new Uri(AppDomain.CurrentDomain.BaseDirectory);
                            Uri myFileUri = new Uri(baseUri, this.Location);
                            string filePath = myFileUri.LocalPath;

                            this.termHtml = File.ReadAllText(filePath);
                        }
                    }
                    else
                    {
                        // This is reached only when Location cannot be parsed as any URI, and the
                        // message is returned in place of the terms.
                        this.termHtml = "Unable to load splash text";
                    }
                }
                catch (Exception e)
                {
                    // Load failures are not thrown. The exception message is embedded in the
                    // returned HTML and is cached like real text when Cache is set.
                    this.termHtml = $"Unable to load splash text.<br/><br/>{e.Message}";
                }
                finally
                {
                    this.htmlLoadedAndCached = this.Cache;
                }
                return this.termHtml;
            }
        }

        /// <summary>
        /// Gets the expiration.
        /// </summary>
        [ConfigurationProperty(expireTime, DefaultValue = 5, IsRequired = false)]
        [TypeConverter(typeof(FullOrEmptyStringToIntConverter))]
        public int AgreementExpiration => (int)this[expireTime];
    }
}

/*
 * Wraps one data source name and gives out that source's providers, text encodings, locale data
 * and clock, keeping no other state. Each member looks its answer up again by the name at call
 * time through registries, system properties, locale lookups or the DataSource helper, and caches
 * nothing. Instances come only from the internal Create factory, which rejects null or blank
 * names. UseUnicode decides which encoding each encoding member and the post-data method pick.
 */
using System;
using System.Linq;

using Meldanix.Common.Core.API;
using Meldanix.Core.Data;
using Meldanix.Core.Providers;
using Meldanix.Core.Signatures;
using Meldanix.Keywords;


namespace Meldanix.Core
{
    public sealed class CoreDataSource : IDataSource, ICommonDataSource
    {
        /// <summary>
        /// The only state, and the key passed to every lookup below.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Private so that the name always passes through the check in Create.
        /// </summary>
        private CoreDataSource(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Get the name of this data source.
        /// </summary>
        /// <value>The name of the data source.</value>
        public string Name
        {
            get { return _dataSourceName; }
        }

        public ICurrencyFormatProvider CurrencyFormatProvider
        {
            get
            {
                // Calls the registry's factory again on each read, so a caller that wants one
                // instance should keep the result.
                return CurrencyFormatProviderRegistry.Instance.GetService().Create(_dataSourceName);
            }
        }

        public KeywordTypeDataAccess KeywordTypeProvider
        {
            get
            {
                // Builds a new KeywordTypeDataAccess on every read.
                return new KeywordTypeDataAccess(_dataSourceName);
            }
        }

        public IKeywordRecordTypeProvider KeywordRecordTypeProvider
        {
            get
            {
                return KeywordRecordTypeDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
            }
        }
        /// <summary>
        /// Sends the interface member to the public property, so both return a
        /// KeywordTypeDataAccess built for the same name.
        /// </summary>
        IKeywordTypeProvider2 IDataSource.KeywordTypeProvider => KeywordTypeProvider;

        public IConfigItemLocalizationProvider LocalizationProvider
        {
            get
            {
                // Hands over this data source rather than the name.
                return new ConfigItemLocalizationProvider(this);
            }
        }

        /// <summary>
        /// Reachable only through an IDataSource reference, since the class has no public
        /// SignatureProvider.
        /// </summary>
        ISignatureProvider IDataSource.SignatureProvider => SignatureDataAccessRegistry.Instance.GetService().Create(_dataSourceName);

        public System.Text.Encoding SystemDefaultTextEncoding
        {
            get
            {
                // A configured DefaultTextEncoding wins in both branches. When none is set, a
                // non-Unicode source falls back to Encoding.Default and a Unicode source to the
                // ANSI code page of the current thread's culture; for example, a culture whose
                // ANSICodePage is 1252 gives Windows-1252.
                if (!UseUnicode)
                {
                    return SystemProperties.GetSystemProperties(_dataSourceName).DefaultTextEncoding ?? System.Text.Encoding.Default;
                }
                else
                {
                    return SystemProperties.GetSystemProperties(_dataSourceName).DefaultTextEncoding ?? System.Text.Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage);
                }
            }
        }

        public bool UseUnicode
        {
            get
            {
                return SystemProperties.GetSystemProperties(_dataSourceName).UseUnicode;
            }
        }

        public long DefaultLocaleID
        {
            get
            {
                return SystemLocaleInfo.GetSystemLocaleInfo(_dataSourceName).PrimaryLCID;
            }
        }

        /// <summary>
        /// Picks the encoding in order: a non-Unicode source always uses Encoding.Default and
        /// ignores rendition. A Unicode source with a rendition uses the rendition's TextEncoding,
        /// or SystemDefaultTextEncoding when that is null. A Unicode source with no rendition uses
        /// UTF-8.
        /// </summary>
        public byte[] CreatePostDataBytesForSystem(PostData postData, string htmlTemplate, IRendition rendition)
        {
            byte[] bytes = null;

            if (!UseUnicode)
            {
                bytes = postData.CreatePostDataBytes(htmlTemplate, System.Text.Encoding.Default);
            }
            else if (rendition != null)
            {
                if (rendition.TextEncoding != null)
                {
                    bytes = postData.CreatePostDataBytes(htmlTemplate, rendition.TextEncoding);
                }
                else
                {
                    bytes = postData.CreatePostDataBytes(htmlTemplate, SystemDefaultTextEncoding);
                }
            }
            else
            {
                bytes = postData.CreatePostDataBytes(htmlTemplate, System.Text.Encoding.UTF8);
            }

            return bytes;
        }

        public DateTime GetDataSourceTime()
        {
            return DataSource.GetDataSourceTime(_dataSourceName);
        }

        /// <summary>
        /// Unlike SystemDefaultTextEncoding, this ignores any configured encoding and depends on
        /// UseUnicode alone.
        /// </summary>
        public System.Text.Encoding InternalEncoding
        {
            get
            {
                if(!UseUnicode)
                {
                    return System.Text.Encoding.Default;
                }
                else
                {
                    return System.Text.Encoding.UTF8;
                }
            }
        }

        public System.Collections.Generic.IEnumerable<long> TranslatedLocaleIDs
        {
            get
            {
                // ToList copies the LCIDs at each read, so the result is a snapshot. The
                // ReadOnlyCollection wrapper keeps callers from changing it through a cast.
                return new System.Collections.ObjectModel.ReadOnlyCollection<long>(TranslatedLocaleItem.GetTranslatedLocales(_dataSourceName).Select(t => t.LCID).ToList());
            }
        }

        /// <summary>
        /// Throws through the Guard for a null or whitespace name before any instance exists.
        /// </summary>
        internal static IDataSource Create(string dataSourceName) {
            Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            return new CoreDataSource(dataSourceName);
        }
    }
}

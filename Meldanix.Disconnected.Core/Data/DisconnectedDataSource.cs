/*
 * Exposes a named local data source through two interfaces, supplying provider objects and fixed
 * text and locale settings; every provider property builds a new instance on each read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Meldanix.Disconnected.Core.Providers;
using Meldanix.Keywords;
using Meldanix.Localization;

namespace Meldanix.Disconnected.Core.Data
{
    public sealed partial class DisconnectedDataSource : Common.Core.API.ICommonDataSource, IDataSource
    {
        readonly string _name;
        /// <summary>
        /// Private, so instances come only from within this partial class.
        /// </summary>
        private DisconnectedDataSource(string name) 
        {
            this._name = name;
        }
        public string Name => this._name;

        /// <summary>
        /// The data source is the local store, so its time is this machine's.
        /// </summary>
        public System.DateTime GetDataSourceTime() => System.DateTime.Now;
        #region IGetProviders Members

        /// <summary>
        /// A new provider bound to this source is built on every get.
        /// </summary>
        public ICurrencyFormatProvider CurrencyFormatProvider
            => new CurrencyFormatProvider(this);

        public IConfigItemLocalizationProvider LocalizationProvider
            => new ConfigItemLocalizationProvider();
        public IKeywordTypeProvider2 KeywordTypeProvider
            => new DisconnectedKeywordTypeProvider();
        public IKeywordRecordTypeProvider KeywordRecordTypeProvider
            => new DisconnectedKeywordRecordTypeProvider(this);
        public ISignatureProvider SignatureProvider
            => new DisconnectedSignatureProvider();
        #endregion
        #region DataEngine Properties
        /// <summary>
        /// Both encodings are UTF-8 and UseUnicode is true, so text is handled as Unicode
        /// throughout.
        /// </summary>
        public Encoding SystemDefaultTextEncoding => Encoding.UTF8;
        public bool UseUnicode => true;

        public long DefaultLocaleID => 0L;

        public Encoding InternalEncoding => Encoding.UTF8;

        /// <summary>
        /// Every read yields a new empty read-only list, so no translated locales are reported.
        /// </summary>
        public IEnumerable<long> TranslatedLocaleIDs => new ReadOnlyCollection<long>(new List<long> { });
        #endregion
    }
}

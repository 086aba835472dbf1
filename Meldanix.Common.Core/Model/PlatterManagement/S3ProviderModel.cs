/*
 * Holds a provider's number, name and URL as properties of the model's backing element; until set,
 * ProviderNum reads 0 and both strings read null.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3ProviderModel : ModelBase {
        public long ProviderNum {
            get { return GetValue<long>("ProviderNum"); }
            set { SetValue("ProviderNum", value); }
        }
        public string ProviderName {
            get { return GetValue<string>("ProviderName"); }
            set { SetValue("ProviderName", value); }
        }
        public string URL {
            get { return GetValue<string>("URL"); }
            set { SetValue("URL", value); }
        }
    }
}

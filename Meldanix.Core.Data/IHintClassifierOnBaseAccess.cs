/*
 * Updates phrase information for a tool ID and keyphrase, taking a string-to-long dictionary named
 * documentTypeInformation.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data {
    public interface IHintClassifierOnBaseAccess {
        void UpdatePhraseInformation(long toolID, string keyphrase, IDictionary<string, long> documentTypeInformation);
    }
}

using System.Collections.Generic;

namespace Meldanix.Common.Core.Signatures
{
    public class SignatureFileDescList : List<SignatureFileDesc>
    {
    }
}

using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class StringDictionaryCI<T> {
    }
}

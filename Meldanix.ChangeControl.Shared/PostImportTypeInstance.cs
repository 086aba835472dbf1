using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// A package item as it will stand after the import: the item itself and the name it will
    /// have there.
    /// </summary>
    public class PostImportTypeInstance {
        private readonly TypeInstance _fullInstance;

        public PostImportTypeInstance(TypeInstance fullInstance, Name name) {
            _fullInstance = fullInstance;
            Name = name;
        }

        public Name Name { get; }

        public TypeInstance GetFullInstance() => _fullInstance;
    }
}

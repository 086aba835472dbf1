/*
 * Describes a scope by ID and name. Global builds a new instance on each access, with ID 0 and a
 * localized name that is looked up once when the type initializes.
 */
using Meldanix.Localization;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Unity
{
    [ElementClass(ElementSerialization.Identifier)]
    public class ItemScope
    {
        internal static readonly long GlobalScopeId = 0;
        internal static readonly string GlobalScopeName = Strings.GetString("STR_GLOBAL");

        public static ItemScope Global { get { return new ItemScope(GlobalScopeId, GlobalScopeName); } }

        public ItemScope(long id, string name)
        {
            ID = id;
            Name = name;
        }

        [ElementField]
        public long ID { get; }

        [ElementField]
        public string Name { get; }
    }
}

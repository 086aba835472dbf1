using System;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Equality covers all four fields so a HashSet of curies drops exact duplicates only.
    /// </summary>
    public class Link : IRelation
    {
        public Uri Href { get; set; }
        public Rel Rel { get; set; }

        public string Name { get; set; }

        public bool Templated { get; set; }

        public override bool Equals(object obj)
        {
            Link link = obj as Link;

            return (link != null) &&
                  (link.Href == Href) &&
                  (link.Rel == Rel) &&
                  (link.Name == Name) &&
                  (link.Templated == Templated);
        }

        /// <summary>
        /// A null Href, Rel or Name contributes zero, so curies with no name hash safely in a HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            return (Href == null ? 0 : Href.GetHashCode()) ^
                    (ReferenceEquals(Rel, null) ? 0 : Rel.GetHashCode()) ^
                    (Name == null ? 0 : Name.GetHashCode()) ^
                    Templated.GetHashCode();
        }
    }
}

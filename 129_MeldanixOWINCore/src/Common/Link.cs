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
        /// Throws when Href, Rel or Name is null, which curies with no name would hit in a HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            return Href.GetHashCode() ^
                    Rel.GetHashCode() ^
                    Name.GetHashCode() ^
                    Templated.GetHashCode();
        }
    }
}

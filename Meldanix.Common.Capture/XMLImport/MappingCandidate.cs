/*
 * Holds an ID and name offered for mapping, plus a flag saying whether it is mapped.
 */
namespace Meldanix.Common.Capture.XMLImport
{
    public class MappingCandidate
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public bool Mapped { get; set; }

        public MappingCandidate() { }

        public MappingCandidate(long id, string name, bool mapped)
        {
            ID = id;
            Name = name;
            Mapped = mapped;
        }
    }
}

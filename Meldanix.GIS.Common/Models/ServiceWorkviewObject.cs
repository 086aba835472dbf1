using System;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A WorkView object found for a map selection. Two entries for the same object of the same
    /// class are equal.
    /// </summary>
    public class ServiceWorkviewObject : IEquatable<ServiceWorkviewObject>
    {
        public long Id { get; set; }

        public long ClassId { get; set; }

        public string ClassName { get; set; }

        public string Name { get; set; }

        public DateTime ObjectDate { get; set; }

        public bool Equals(ServiceWorkviewObject other)
        {
            return other != null && other.Id == Id && other.ClassId == ClassId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ServiceWorkviewObject);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ ClassId.GetHashCode();
        }
    }
}

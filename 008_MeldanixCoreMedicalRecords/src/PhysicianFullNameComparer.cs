namespace Meldanix.Core.MedicalRecords
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Orders physicians by FullName using the culture-sensitive string comparison.
    /// </summary>
    public class PhysicianFullNameComparer : IComparer<Physician>
    {
        public int Compare(Physician x, Physician y)
        {
            // A null physician or a null FullName on x throws here.
            return(x.FullName.CompareTo(y.FullName));
        }
    }
}

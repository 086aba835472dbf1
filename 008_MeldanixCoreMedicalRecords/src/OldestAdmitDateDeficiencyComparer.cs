namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Sorts by admit date ascending, so the oldest admission comes first.
    /// </summary>
    public class OldestAdmitDateDeficiencyComparer
        : System.Collections.Generic.IComparer<IDeficiency>
    {
        #region IComparer<IDeficiency> Members

        public int Compare(
            IDeficiency x,
            IDeficiency y)
        {
            return
                x.AdmitDate.CompareTo(
                    y.AdmitDate);
        }

        #endregion
    }
}

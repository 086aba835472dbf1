using Meldanix.Common.Forms;
using System;

namespace Meldanix.Core.UnityForms
{
    /// <summary>
    /// Description: Holds the individual data points for each audit record in Unity Forms log table.
    /// Functions:
    ///     Save(): Persists the current object data to the UFLog table
    /// </summary>
    public interface IFormLogEntry
    {
        /// <summary>
        /// Only DocumentID, DocumentRevisionNum and LogTime can be set through this interface. The
        /// field, form, value and user members are read-only here.
        /// </summary>
        long DocumentID { get; set; }
        long DocumentRevisionNum { get; set; }
        string FieldID { get; }
        Actions FormAction { get; }
        long FormID { get; }
        long FormRevisionNum { get; }
        string InstanceID { get; }
        DateTime LogTime { get; set; }
        string NewFieldValue { get; }
        string OldFieldValue { get; }
        string ParentID { get; }
        long UserID { get; }

        void Save();
    }
}

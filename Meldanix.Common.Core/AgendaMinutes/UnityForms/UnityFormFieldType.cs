/*
 * An enum whose only member, UnityField, has the value 0.
 */
namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public enum UnityFormFieldType {
        UnityField = 0,
    }
}

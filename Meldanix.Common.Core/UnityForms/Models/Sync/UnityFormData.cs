/*
 * Declares UnityFormData with a Populate method that takes any object instance.
 */
namespace Meldanix.Common.Core.UnityForms.Models.Sync
{
    public class UnityFormData
    {
        public void Populate(object instance)
        {
            throw new System.NotImplementedException();
        }
    }
}

/*
 * Holds one field's change as a before and after string pair, plus a flag marking whether those
 * values are related text IDs.
 */
namespace Meldanix.Entity
{
    public class ChangedItem
    {
        public ChangedItem(EntityField field, string startValue, string endValue, bool isRelatedTextID)
        {
            this.Field = field;
            this.StartValue = startValue;
            this.EndValue = endValue;
            this.IsRelatedTextID = isRelatedTextID;
        }

        public EntityField Field { get; set; }

        public string StartValue { get; set; }

        public string EndValue { get; set; }

        public bool IsRelatedTextID { get; set; }
    }
}

/*
 * Prepares item history rows for display by setting a readable field name and, when present, a
 * localized transaction description during initialization, then running the shared base
 * initialization. Field display names are resolved from the repository's entity types and kept in
 * a static dictionary that all instances share under a lock.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Entity;

    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Logging; 

    /// <summary>
    /// Represents an entity for Item History.
    /// </summary>
    public class AmItemHistoryEntity : AmEntityItem<ItemHistory>
    {
        /// <summary>
        /// Caches field names.
        /// </summary>
        public static Dictionary<string, string> FieldDisplayName = new Dictionary<string, string>();


        /// <summary>
        /// Gets or sets validation for item history item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            // No Validation needed.
            get { return Enumerable.Empty<DataValidator>(); }
        }

        public override bool OnItemInitialized()
        {

            this.SetValue("etfieldname", this.GetFieldDisplayName());
            // The localized description is set only when the model has a non-empty one.
            if (this.Model.Description.IsNotNullOrEmpty())
            {
                this.SetValue("ettransactionnum.etdescription", Meldanix.Localization.Strings.GetString(this.Model.Description));
            }

            return base.OnItemInitialized();
        }

        /// <summary>
        /// Gets the field display name.
        /// </summary>
        /// <returns>The string value of the field name.</returns>
        private string GetFieldDisplayName()
        {
            // Rows whose entitytypenum is 0 get an empty name and never touch the shared
            // dictionary.
            if (this.GetLongValue("entitytypenum") == 0)
            {
                return string.Empty;
            }

            string fieldDisplayName;
            // The key joins type and field name; for example, type Meeting and field Title give
            // "Meeting.Title". When the field is not found, the raw field name is cached as well,
            // so later lookups of that key return it without asking the repository again.
            string key = string.Format("{0}.{1}", this.Model.EntityTypeName, this.Model.EntityFieldName);
            lock (FieldDisplayName)
            {
                if (FieldDisplayName.TryGetValue(key, out fieldDisplayName))
                {
                    return fieldDisplayName;
                }

                EntityField field;
                if (this.Repository.GetType(this.Model.EntityTypeName).TryGetField(this.Model.EntityFieldName, out field))
                {
                    FieldDisplayName.Add(key, field.DisplayName);
                    return field.DisplayName;
                }

                FieldDisplayName.Add(key, this.Model.EntityFieldName);
                return this.Model.EntityFieldName;
            }
        }
    }
}

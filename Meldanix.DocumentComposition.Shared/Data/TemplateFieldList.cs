/*
 * Holds the fields of one template in order and adds lookup by ID, removal by ID, and conversion
 * to and from an ElementList of 'Field' elements. The list can carry a Template, which its setter
 * pushes into every field it holds at that moment.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateFieldList : List<TemplateField>
    {
        /// <summary>
        /// Fields added later do not receive it; only the Template setter assigns it to contained
        /// fields.
        /// </summary>
        private Template _template;

        public TemplateFieldList()
        {
            _template = null;
        }

        /// <summary>
        /// Stores the template without touching any field, since the list is still empty here.
        /// </summary>
        public TemplateFieldList(Template template)
        {
            _template = template;
        }

        public Template Template
        {
            get => _template;
            set
            {
                _template = value;

                foreach (TemplateField templateField in this)
                {
                    templateField.Template = _template;
                }
            }
        }
        
        /// <summary>
        /// Removes only the first field whose ID matches and returns true; later fields with the
        /// same ID stay. The call below binds to List.Remove(TemplateField), not back to this
        /// overload.
        /// </summary>
        public bool Remove(long templateFieldID)
        {
            TemplateField templateField = null;

            foreach (TemplateField tempField in this)
            {
                if (tempField.ID == templateFieldID)
                {
                    templateField = tempField;
                    break;
                }
            }

            if (templateField != null)
            {
                Remove(templateField);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first match or null; Find(long) below gives the same result through
        /// List.Find.
        /// </summary>
        public TemplateField FindByID(long id)
        {
            foreach (TemplateField field in this)
            {
                if (field.ID == id)
                {
                    return field;
                }
            }

            return null;
        }

        public ElementList ToElementList()
        {
            var templateFieldList = new ElementList("Field");
            foreach (var templateField in this)
            {
                templateFieldList.Add(templateField.ToElement());
            }

            return templateFieldList;
        }

        /// <summary>
        /// The returned list has no Template, and each field's Template stays null. If FromElement
        /// throws for any element, the exception propagates and no list is returned.
        /// </summary>
        public static TemplateFieldList FromElementList(ElementList templateFieldElementList)
        {
            var list = new TemplateFieldList();
            foreach (Element element in templateFieldElementList)
            {
                list.Add(TemplateField.FromElement(element));
            }

            return list;
        }

        public TemplateField Find(long fieldId)
        {
            return Find(f => f.ID == fieldId);
        }
    }
}

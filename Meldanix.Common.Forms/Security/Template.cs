using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Forms.Security
{
    /// <summary>
    /// The layout of a form revision: its controls, as the form's template document lays them
    /// out.
    /// </summary>
    public class Template
    {
        /// <summary>Every control of the template, in template order.</summary>
        public List<ControlBase> Controls { get; } = new List<ControlBase>();

        /// <summary>
        /// The controls the form revision stores a visual for (a uffieldvisual row each): those
        /// with a key.
        /// </summary>
        public IEnumerable<ControlBase> VisualControls
        {
            get { return Controls.Where(control => !string.IsNullOrEmpty(control.ID)); }
        }

        public bool TryGetControlByID(string controlID, out ControlBase control)
        {
            control = controlID == null ? null : Controls.FirstOrDefault(c => ControlBase.IDComparer.Equals(c.ID, controlID));
            return control != null;
        }

        /// <summary>
        /// The form for the user, with the template document's markup.
        /// </summary>
        public SecuredTemplate GenerateTemplate(UnityForm form, UnityFormRepositoryBase repository, Meldanix.IUser user, FormInstance instance)
        {
            SecuredTemplate secured = CreateSecuredTemplateFromPageData(repository, user, form);
            secured.Html = repository.GetTemplateHtml(form);
            return secured;
        }

        /// <summary>
        /// The form for the user: a field whose control the revision stores as secured is one the
        /// user may neither see nor edit, since the group permissions of secured controls are not
        /// among what the repository loads with the form; every other field the user may see
        /// and edit.
        /// </summary>
        public static SecuredTemplate CreateSecuredTemplateFromPageData(UnityFormRepositoryBase repository, Meldanix.IUser user, UnityForm form)
        {
            SecuredTemplate secured = new SecuredTemplate(form);
            foreach (FormFieldBase field in form.Fields.Cast<FormFieldBase>()
                .Concat(form.Repeaters).Concat(form.Repeaters.SelectMany(r => r.Fields))
                .Concat(form.NestedTableFields).Concat(form.Signatures).Concat(form.AttachmentFields))
            {
                FormVisual visual;
                if (form.TryGetVisual(field.ID, out visual) && visual.Secured)
                {
                    continue;
                }
                secured.VisibleFields.Add(field);
                secured.EditableFields.Add(field);
            }
            return secured;
        }
    }
}

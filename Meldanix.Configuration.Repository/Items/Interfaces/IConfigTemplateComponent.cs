/*
 * Template component with a background color. Its behaviors are read-only here and are assigned
 * through SetContentAlignment.
 */
using System.ComponentModel;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigTemplateComponent : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
    {
        string BackgroundColor { get; set; }
        ComponentTemplateBehaviors Behaviors { get; }

        void SetContentAlignment(ComponentTemplateBehaviors value);
    }
}

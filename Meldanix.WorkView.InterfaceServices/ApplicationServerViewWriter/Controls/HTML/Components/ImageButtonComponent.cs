/*
 * Renders a workflow-task button as a button element containing an icon image and a text label.
 * The constructor accepts only components whose data source type is WorkflowTask. PreRender looks
 * up that task by the component's data source ID and, if found, fills the title, data entries
 * describing an embedded action, and the two children. When no task is found PreRender returns
 * right after the base call, leaving an empty button with no title or action data.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class ImageButtonComponent : HTMLElement
    {
        private readonly IButton _buttonComponent;
        private readonly IWorkViewScreenSettings _settings;

        public ImageButtonComponent(IWorkViewScreenSettings settings, IButton buttonComponent)
            : base("button")
        {
            Guard.VerifyArgumentNotNull(buttonComponent, nameof(buttonComponent));
            Guard.VerifyArgumentNotFalse(buttonComponent.DataSourceType == ComponentDataSourceType.WorkflowTask, "DataSourceType");
            _buttonComponent = buttonComponent;
            _settings = settings;
        }

        public override void PreRender()
        {
            base.PreRender();

            var action = ServiceProvider.GetRequiredService<ITaskListProvider>().GetSystemTask(_settings.Session, _buttonComponent.DataSourceID);
            if (action == null)
            {
                // take no action
                return;
            }

            // The tooltip uses the help text unless it is empty, and falls back to the display
            // name otherwise.
            if (!string.IsNullOrEmpty(_buttonComponent.HelpTextLocalized.ToString()))
            {
                Attributes.Add("title", _buttonComponent.HelpTextLocalized.ToString());
            }
            else
            {
                Attributes.Add("title", _buttonComponent.DisplayNameLocalized.ToString());
            }

            // These entries describe the action to client code: the data source ID serves as both
            // the action ID and the command text, the queue is fixed at 0, and the icon is the
            // task's small image ID.
            _data.Add("role", "embeddedAction");
            _data.Add("actionid", _buttonComponent.DataSourceID.ToString());
            _data.Add("cmdName", action.Name);
            _data.Add("cmdText", _buttonComponent.DataSourceID.ToString());
            _data.Add("actionType", "WorkflowTask");
            _data.Add("queueId", "0");
            _data.Add("icon", action.SmallImageID.ToString());
            _data.Add("actiondoesnotrequiresave", false.ToString());

            this.AddChild(this.renderImage(action));
            this.AddChild(this.renderLabel());
        }

        private HTMLElement renderImage(Meldanix.Workflow.ITaskList wfAction)
        {
            var image = new HTMLElement("img");
            image.Attributes.Add("src", wfAction.SmallImageID.ToString());
            return image;
        }

        private HTMLElement renderLabel()
        {
            var label = new HTMLElement("div");
            label.InnerText = _buttonComponent.DisplayNameLocalized;
            return label;
        }
    }
}

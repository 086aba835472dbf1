namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Types;

    /// <summary>
    /// A command for adding a <see cref="WVApplication"/>.
    /// </summary>
    public class AddAplicationCommand : AddCommandBase<WVApplication>
    {
        /// <summary>
        /// The name of the app.
        /// </summary>
        private string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAplicationCommand"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="name">The name of the app.</param>
        public AddAplicationCommand(Repository repository, string name)
            : base(RepositoryCommandType.AddWVApplication, true)
        {
            _name = name;
        }

        /// <inheritdoc/>
        protected override Task<WVApplication> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return WVApplication.CreateAsync(repository, _name, cancellation);
        }

        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WVApplication app, CancellationToken cancellation)
        {
            // Sends each class's X and Y position, keyed by class ID; an app with no classes sends
            // an empty list.
            var list = new ElementList("ClassPos");
            foreach (var cls in app.Classes)
            {
                var data = await app.GetClassDataAsync(cls);
                var pos = new Element();
                pos["ID"] = Utility.GetItemIDAsPropertyValue(cls.ID);
                // Converted to Int64; a position with a fractional value is rounded by Convert,
                // for example 2.5 gives 2 and 3.5 gives 4.
                pos["X"] = System.Convert.ToInt64(data.XPos);
                pos["Y"] = System.Convert.ToInt64(data.YPos);
                list.AddFast(pos);
            }

            var elementPos = new Element("ClassPos");
            elementPos["List"] = list;
            command.AddElement("ClassPositions", elementPos);
        }
    }
}

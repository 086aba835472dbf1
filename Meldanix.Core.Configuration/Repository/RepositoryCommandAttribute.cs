namespace Meldanix.Core.Configuration.Repository
{
    using System;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Repository;

    /// <summary>
	/// The Configuration library's Version of an IRepositoryCommand.
	/// Saves time by automatically populating the ItemType
	/// Attribute when using the other constructor.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple=true, Inherited=false )]
	class RepositoryCommandAttribute: Attribute
	{
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryCommandAttribute"/> class
        /// using a specified item type and command.
        /// </summary>
        /// <param name="commandRepositoryItemType"> Item type that the command is operating on.</param>
        /// <param name="command"> Command being executed.</param>
        public RepositoryCommandAttribute( RepositoryItemType commandRepositoryItemType, RepositoryCommandType command )
        {
            this.RepositoryItemType = commandRepositoryItemType;
            this.Command = command;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryCommandAttribute"/> class
        /// using a specified command.
        /// </summary>
        /// <param name="command"> Command being executed.</param>
        public RepositoryCommandAttribute( RepositoryCommandType command )
        {
            // None marks "no item type given", the same type a saved command without an item
            // type is read back with, so the handler is found for it.
            this.RepositoryItemType = RepositoryItemType.None;
            this.Command = command;
        }

		#endregion Constructors

		#region Properties

        /// <summary>
        /// Returns and sets the type of the RepositoryItem
        /// </summary>
        public RepositoryItemType RepositoryItemType { get; private set; }

        /// <summary>
        /// Returns and sets the type of the Command
        /// </summary>
        public RepositoryCommandType Command { get; private set; }

		#endregion Properties
	}
}

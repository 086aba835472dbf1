namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Wraps a Microsoft.Web.Administration application pool reached through reflection.
    /// </summary>
    internal class ApplicationPool : LateBound
    {
        public ApplicationPool(ServerManager serverManager, object lateBoundObject)
            : base(serverManager, lateBoundObject)
        {
        }

        protected override string TypeName
        {
            get { return "Microsoft.Web.Administration.ApplicationPool"; }
        }


        /// <summary>
        /// Gets the process model for the application pool so that you can get
        /// its user mode configurations.  See also: 
        /// http://msdn.microsoft.com/en-us/library/microsoft.web.administration.applicationpool.processmodel.aspx
        /// </summary>
        /// <value>The process model.</value>
        public ApplicationPoolProcessModel ProcessModel
        {
            get
            {
                // Each access makes a new wrapper; settings changed through it apply to the shared
                // pool object.
                return new ApplicationPoolProcessModel(_serverManager, GetProperty<object>("ProcessModel"));
            }
        }

        /// <summary>
        /// Gets the recycling the application pool engages in.
        /// </summary>
        /// <value>The recycling.</value>
        public ApplicationPoolRecycling Recycling
        {
            get
            {
                return new ApplicationPoolRecycling(_serverManager, GetProperty<object>("Recycling"));
            }
        }

        /// <summary>
        /// Gets the failure settings of the application pool.
        /// </summary>
        /// <value>The failure.</value>
        public ApplicationPoolFailure Failure
        {
            get
            {
                return new ApplicationPoolFailure(_serverManager, GetProperty<object>("Failure"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable32 bit app on win64].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable32 bit app on win64]; otherwise, <c>false</c>.
        /// </value>
        public bool Enable32BitAppOnWin64
        {
            get
            {
                return GetProperty<bool>("Enable32BitAppOnWin64");
            }
            set
            {
                SetProperty("Enable32BitAppOnWin64", value);
            }
        }

        /// <summary>
        /// Gets or sets the length of the queue.
        /// </summary>
        /// <value>The length of the queue.</value>
        public long QueueLength
        {
            get
            {
                // The getter and setter pass the value through as a long to and from the wrapped
                // object.
                return GetProperty<long>("QueueLength");
            }
            set
            {
                SetProperty("QueueLength", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [pinging enabled].
        /// </summary>
        /// <value><c>true</c> if [pinging enabled]; otherwise, <c>false</c>.</value>
        public bool PingingEnabled
        {
            get
            {
                return ProcessModel.PingingEnabled;
            }
            set
            {
                ProcessModel.PingingEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [rapid fail protection].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [rapid fail protection]; otherwise, <c>false</c>.
        /// </value>
        public bool RapidFailProtection
        {
            get
            {
                return Failure.RapidFailProtection;
            }
            set
            {
                Failure.RapidFailProtection = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return GetProperty<string>("Name"); }
            // Renaming changes the pool name that applications refer to through
            // ApplicationPoolName.
            set { SetProperty("Name", value); }
        }

    }
}

using Meldanix.Unity.Scripts.Engine;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The <see cref="IUnityScriptOnCreateResult"/> object holds the result of executing
    /// OnCreate Unity logic, including a <see cref="IWorkViewCreateObjectScriptDescriptor"/>,
    /// list of pending attribute values, and a value indicating if the operation was successful or not.
    /// </summary>
    internal class UnityScriptOnCreateResult : IUnityScriptOnCreateResult
    {
        /// <summary>
        /// Gets the object descriptor associated with the result.
        /// </summary>
        public IWorkViewCreateObjectScriptDescriptor Descriptor { get; set; }

        /// <summary>
        /// The explicit interface member forwards to the public Descriptor, so both views share one
        /// value.
        /// </summary>
        IWorkViewCreateObjectScriptDescriptor IUnityScriptOnCreateResult.Descriptor
        {
            get
            {
                return Descriptor;
            }

            set
            {
                Descriptor = value;
            }
        }

        /// <summary>
        /// Gets the list of pending attribute values.
        /// </summary>
        public IAttributeValueList AttributeValues { get; set; }

        /// <summary>
        /// Gets a value indicating whether the operation was successful or not.
        /// </summary>
        public bool Success { get; set; }

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnityScriptOnCreateResult(ISession session, IClass wvClass, ILegacyWorkView legacyWorkView)
        {
            // The result starts as not successful with an empty value list, and the OnCreate logic
            // sets Success when it completes.
            Descriptor = new WorkViewCreateObjectScriptDescriptor(session, wvClass, legacyWorkView);
            AttributeValues = new Meldanix.WorkView.Core.AttributeValueList();
            Success = false;
        }

        #endregion
    }
}

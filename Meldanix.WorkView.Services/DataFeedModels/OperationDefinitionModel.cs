/*
 * Serializable operation description that can nest, because Operations holds child definitions of
 * the same type and so forms a tree. Every member is left out of the output at its default, so an
 * OperationId of 0 or a null context, name or icon does not appear.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class OperationDefinitionModel
    {
        [DataMember(EmitDefaultValue = false, Name = "operations")]
        public List<OperationDefinitionModel> Operations { get; set; }

        /// <summary>
        /// The setter is internal, so code outside this assembly sets the id only through a
        /// constructor.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "operationId")]
        public long OperationId { get; internal set; }

        [DataMember(EmitDefaultValue = false, Name = "context")]
        public object Context { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "name")]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "icon")]
        public string Icon { get; set; }

        public OperationDefinitionModel(long operationId, object context)
        {
            this.OperationId = operationId;
            this.Context = context;
        }

        public OperationDefinitionModel(long operationId)
        {
            this.OperationId = operationId;
        }

        public OperationDefinitionModel()
        {
        }
    }
}

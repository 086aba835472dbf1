using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Used to build a value Node containing comma delimited parameters inside parentheses in a query.  Used for Insert statements.
    /// </summary>
    internal class ValueListNodeBuilder
    {
        private readonly List<ParameterQueryNode> _parameters = new List<ParameterQueryNode>();

        internal void AddParameter(OracleDataType dataType, long length, object parameterValue)
        {
            _parameters.Add(new ParameterQueryNode(dataType, length, parameterValue));
        }

        internal ValueListNode Build()
        {
            return new ValueListNode(_parameters);
        }
    }

    internal class ValueListNode : QueryNode
    {
        private readonly List<ParameterQueryNode> _parameters;

        /// <summary>
        /// Takes the builder's list by reference, so parameters added to the builder after Build
        /// still show up in this node.
        /// </summary>
        internal ValueListNode(List<ParameterQueryNode> parameters)
        {
            _parameters = parameters;
        }

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // Despite the name, this flag is true once a parameter has been written, so every
            // later one gets a comma in front.
            bool isFirstParameter = false;
            builder.Append('(');
            foreach (var param in _parameters)
            {
                if (isFirstParameter)
                {
                    //Prepend after the first parameter so that they are separated by the comma
                    builder.Append(", ");
                }
                // Each inner node with a null value consumes one queued value, in the order they
                // were added.
                param.Build(builder, passedInValues);
                isFirstParameter = true;
            }
            builder.Append(')');
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            bool isFirstParameter = false;
            builder.Append('(');
            foreach (var param in _parameters)
            {
                if (isFirstParameter)
                {
                    //Prepend after the first parameter so that they are separated by the comma
                    builder.Append(", ");
                }
                param.BuildNonParameterized(builder, passedInValues);
                isFirstParameter = true;
            }
            builder.Append(')');
        }
    }
}

/*
 * Read-only history row for one attribute change on an object over rmobjecthistory, with start and
 * end values in short and full forms, a transaction date and a user name; only ID is settable.
 */
namespace Meldanix.WorkView
{
    public interface IObjectHistory : IDataObjectContainer<FenteLor.rmobjecthistory>
    {
        long ID { get; set; }
        Meldanix.WorkView.IAttribute Attribute { get; }
        string AttributeDisplayName { get; }
        long AttributeID { get; }
        string AttributeName { get; }
        long ClassID { get; }
        string EndValue { get; }
        string FullEndValue { get; }
        string FullStartValue { get; }
        long ObjectID { get; }
        string StartValue { get; }
        System.DateTime TransactionDate { get; }
        string UserName { get; }

        /// <summary>
        /// truncateAtMaxLength defaults to true on both getters, so a call without arguments may
        /// return a shortened value.
        /// </summary>
        string GetEndValue(bool truncateAtMaxLength = true);
        string GetStartValue(bool truncateAtMaxLength = true);
    }
}

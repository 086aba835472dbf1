/*
 * One entry of IAttributeKeyTypeMap.KeyTypes: a keyword type, an operator, a sequence and a data
 * address.
 */
namespace Meldanix.WorkView
{
  public interface IAttributeKeyType : ICoreObjectIndexedById
  {
    string DataAddress { get; }

    long Flags { get; }

    long KeyMapID { get; }

    long KeyTypeNum { get; }

    long Operator { get; }

    long SequenceID { get; }

    string UseValue { get; }
  }
}

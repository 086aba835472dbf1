using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.DynamicDataObjectsBuilders;

namespace FenteLor.DatabaseCreation
{
  /// <summary>
  /// Immutable object that holds the data used to create a keyword in a dynamic table.
  /// </summary>
  internal class DynamicKeyword
  {
    /// <summary>
    /// The Type Tier data.
    /// </summary>
    internal keytypetable KeytypeTable { get; }

    /// <summary>
    /// The DataObjects associated with this keyword, in order of execution, keytypetable first.
    /// </summary>
    internal IEnumerable<DataObject> DataObjects { get; }

    /// <summary>
    /// Creates a new instance of the DynamicKeyword object.
    /// </summary>
    /// <param name="keytypetable">A populated keytypetable object.</param>
    /// <param name="dataObjects">The DataObjects associated with this keyword, in order of execution, keytypetable first.</param>
    internal DynamicKeyword(keytypetable keytypetable, IEnumerable<DataObject> dataObjects)
    {
      KeytypeTable = keytypetable;
      DataObjects = dataObjects;
    }

    /// <summary>
    /// Creates a new instance of the DynamicKeyword object, generating a keytypenum and all of the associated DataObjects.
    /// </summary>
    /// <param name="keytypetable">A populated keytypetable object (excluding the keytypenum).</param>
    /// <param name="maxNumKeys">The max numkeys table cache object.</param>
    /// <param name="builder">A builder to properly create the dynamic keyword DataObjects.</param>
    /// <returns>The generated DynamicKeyword</returns>
    /// <exception cref="InvalidOperationException">If the keytypetable object already has a keytypenum set.</exception>
    internal static DynamicKeyword Create(keytypetable keytypetable, MaxNumKeysData maxNumKeys, KeyWordBuilder builder)
    {
      // Because 0 marks an unset number, a keytypetable that already has a number is refused
      // rather than given a second one.
      if (keytypetable.keytypenum != 0)   // 0 is an illegal autonum, so use as our default sentinel value
      {
        throw new InvalidOperationException($"A column keytypenum has already had value of {keytypetable.keytypenum} set for {keytypetable.keytype}");
      }

      // If TryGetNextMaxNumKey returns false, no keytypenum could be generated, so no keyword is built.
      if (!maxNumKeys.TryGetNextMaxNumKey(LegacyKeys.KeyTypeNum, out long keyTypeNum))
      {
        throw new InvalidOperationException($"A keytypenum could not be generated for {keytypetable.keytype}");
      }

      keytypetable.keytypenum = keyTypeNum;
      // The number must be assigned before the builder runs, because the dependent DataObjects are
      // built from this keytypetable.
      IEnumerable<DataObject> dataObjects = builder.BuildKeyWordDataObjects(keytypetable);

      return new DynamicKeyword(keytypetable, dataObjects);
    }
  }
}

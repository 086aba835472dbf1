/*
 * Writes task settings by key: scalars, arrays, item IDs given as an IItemID or as an IDType with
 * a number, form fields, plain or compressed XML, the related configuration and the property bag
 * type.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

public interface ITaskTypeConfigurationWriter
{
  void Set(string key, bool value);

  void Set(string key, long value);

  void Set(string key, string value);

  void Set(string key, DateTime value);

  void Set(string key, IDType idType, long id);

  void Set(string key, IItemID id);

  void Set(string key, bool[] value);

  void Set(string key, long[] value);

  void Set(string key, string[] value);

  void Set(string key, DateTime[] value);

  void Set(string key, IFormField[] value);

  void Set(string key, IDType idType, IEnumerable<long> id);

  /// <summary>
  /// Each tuple pairs its own IDType with an ID, so one key can hold IDs of mixed types.
  /// </summary>
  void Set(string key, IEnumerable<Tuple<IDType, long>> values);

  void SetXml(string xml);

  void SetCompressedXml(byte[] compressedXml);

  void SetFormFields(IEnumerable<IFormField> formFields);

  void SetRelatedConfiguration(IRelatedTaskConfiguration relatedConfiguration);

  void SetPropertyBagType(PropertyBagType propertyBagType);
}

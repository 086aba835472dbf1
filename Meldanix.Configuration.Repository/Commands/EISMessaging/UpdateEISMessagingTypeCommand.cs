/*
 * Builds the update command for an EIS messaging type and attaches its pending schema and
 * transform content. SerializeOverrideAsync first checks the response transformation state and
 * throws RepositorySaveException if only one of the response XSD and XSLT is set. It then handles
 * five documents in turn: XSD, XSLT, reply XSD, reply XSLT and raw reply XSD. For each one, it
 * either adds the pending text as a named blob or, if no text is pending and that document's
 * delete flag is set, adds a true delete property.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Update a EIS messaging type definition.
/// </summary>
public class UpdateEISMessagingTypeCommand
  : UpdateCommandBase<EISMessagingType>
{
  /// <summary>
  /// Blob keys for new content. Each one pairs with a delete key below, and the two keys of a pair
  /// are never both written for the same document.
  /// </summary>
  const string XsdBufferPropName = "_newXsdData";
  const string XsltBufferPropName = "_newXsltData";
  const string ReplyXsdBufferPropName = "_newReplyXsdData";
  const string ReplyXsltBufferPropName = "_newReplyXsltData";
  const string RawReplyXsdBufferPropName = "_newRawReplyXsdData";
  /// <summary>
  /// Delete keys are set to true only when the matching pending text is null.
  /// </summary>
  const string DeleteXsdPropName = "_deleteXsdData";
  const string DeleteXsltPropName = "_deleteXsltData";
  const string DeleteReplyXsdPropName = "_deleteReplyXsdData";
  const string DeleteReplyXsltPropName = "_deleteReplyXsltData";
  const string DeleteRawReplyXsdPropName = "_deleteRawReplyXsdData";

  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISMessagingTypeCommand"/> class.
  /// </summary>
  /// <param name="_eisMessagingType">The EIS Messaging Type.</param>
  public UpdateEISMessagingTypeCommand(EISMessagingType _eisMessagingType) :
    base((RepositoryCommandType)269, _eisMessagingType, true)
  {
  }

  /// <summary>
  /// Override used to deal with content in the messaging item.
  /// </summary>
  /// <param name="command">Serialized Command</param>
  /// <param name="repositoryItem"></param>
  /// <param name="cancellation"></param>
  /// <returns></returns>
  protected override Task SerializeOverrideAsync(
    RepositoryCommandData command,
    EISMessagingType repositoryItem,
    CancellationToken cancellation)
  {
    // Validation runs before anything is added, so an incomplete response transformation stops
    // serialization before any blob or flag is attached.
    ValidateTransformationConfig(repositoryItem);
    // Blobs need the client command type, while the delete flags go through the base
    // RepositoryCommandData.
    var clientCommand = command as ClientRepositoryCommandData;
    // Only null counts as nothing pending. An empty string is still sent as a blob, and pending
    // text wins over a delete flag that is also set.
    if (repositoryItem.PendingXsdData != null)
    {
      // The using declaration disposes the stream when this if-block ends, right after AddBlob
      // returns.
      using var stream = Utility.StreamFromString(repositoryItem.PendingXsdData);
      clientCommand.AddBlob(XsdBufferPropName, stream);
    }
    else if (repositoryItem.IsDeleteXSDSet)
    {
      command.SetProperty(DeleteXsdPropName, true);
    }

    if (repositoryItem.PendingXsltData != null)
    {
      using var stream = Utility.StreamFromString(repositoryItem.PendingXsltData);
      clientCommand.AddBlob(XsltBufferPropName, stream);
    }
    else if (repositoryItem.IsDeleteXSLTSet)
    {
      command.SetProperty(DeleteXsltPropName, true);
    }

    if (repositoryItem.PendingReplyXsdData != null)
    {
      using var stream = Utility.StreamFromString(repositoryItem.PendingReplyXsdData);
      clientCommand.AddBlob(ReplyXsdBufferPropName, stream);
    }
    else if (repositoryItem.IsDeleteReplyXSDSet)
    {
      command.SetProperty(DeleteReplyXsdPropName, true);
    }

    if (repositoryItem.PendingReplyXsltData != null)
    {
      using var stream = Utility.StreamFromString(repositoryItem.PendingReplyXsltData);
      clientCommand.AddBlob(ReplyXsltBufferPropName, stream);
    }
    else if (repositoryItem.IsDeleteReplyXSLTSet)
    {
      command.SetProperty(DeleteReplyXsltPropName, true);
    }

    if (repositoryItem.PendingRawReplyXsdData != null)
    {
      using var stream = Utility.StreamFromString(repositoryItem.PendingRawReplyXsdData);
      clientCommand.AddBlob(RawReplyXsdBufferPropName, stream);
    }
    else if (repositoryItem.IsDeleteRawReplyXSDSet)
    {
      command.SetProperty(DeleteRawReplyXsdPropName, true);
    }

    return Task.CompletedTask;
  }

  private static void ValidateTransformationConfig(
    EISMessagingType repositoryItem)
  {
    // Example: a state with ResponseXSDSet but without ResponseXSLTSet throws with "XSLT" as the
    // missing part. States with both flags or with neither flag pass.
    if (repositoryItem.ResponseTransformationState.HasFlag(
          TransformationState.ResponseXSDSet)
        && !repositoryItem.ResponseTransformationState.HasFlag(
          TransformationState.ResponseXSLTSet))
    {
      throw new RepositorySaveException(Strings.GetString(
        "STR_RC_TRANSFORMATION_NOT_COMPLETE", "XSLT"));
    }

    // This is the mirror case: XSLT set without XSD throws with "XSD" as the missing part.
    if (!repositoryItem.ResponseTransformationState.HasFlag(
          TransformationState.ResponseXSDSet)
        && repositoryItem.ResponseTransformationState.HasFlag(
          TransformationState.ResponseXSLTSet))
    {
      throw new RepositorySaveException(Strings.GetString(
        "STR_RC_TRANSFORMATION_NOT_COMPLETE", "XSD"));
    }
  }
}

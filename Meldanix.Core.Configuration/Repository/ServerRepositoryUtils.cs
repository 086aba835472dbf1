/*
 * Maps a repository item type to the object type used for object comments, with a fixed case for
 * each supported type. Any type that is not listed comes back as the value -1 cast to the enum.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;

namespace Meldanix.Core.Configuration.Repository
{
   public static class ServerRepositoryUtils
   {
      public static ObjectCommentsObjectType GetObjectCommentsObjectTypeForRepositoryItem(RepositoryItemType repositoryItemType)
      {
         switch (repositoryItemType)
         {
            // Display properties are stored against actions, not against a member named after
            // them.
            case RepositoryItemType.DisplayProperties:
               return ObjectCommentsObjectType.Action;
            case RepositoryItemType.Queue:
               return ObjectCommentsObjectType.Queue;
            case RepositoryItemType.Group:
               return ObjectCommentsObjectType.Group;

            case RepositoryItemType.StructuredProcess:
               return ObjectCommentsObjectType.Process;
            case RepositoryItemType.User:
               return ObjectCommentsObjectType.HsUser;

            case RepositoryItemType.ExtendedOptions: // e-signatures          
               return ObjectCommentsObjectType.EsigState;
            case RepositoryItemType.DocumentCaptureDocSet:
               return ObjectCommentsObjectType.DocSetDoc;

            // These are for CCA
            case RepositoryItemType.CcaConfigurationSettings:
               return ObjectCommentsObjectType.CcaConfigurationSettings;
            case RepositoryItemType.CcaClassificationRuleSet:
               return ObjectCommentsObjectType.CcaClassificationRuleSet;
            case RepositoryItemType.CcaFlattenedDocument:
               return ObjectCommentsObjectType.CcaFlattenedDocument;
            case RepositoryItemType.CcaSourceDocument:
               return ObjectCommentsObjectType.CcaSourceDocument;
            case RepositoryItemType.CcaClassificationModel:
               return ObjectCommentsObjectType.CcaClassificationModel;
            case RepositoryItemType.CcaExtractionModel:
               return ObjectCommentsObjectType.CcaExtractionModel;

         }
         // With no default case, every unlisted item type reaches this line, so callers must check
         // for -1 before using the result.
         return (ObjectCommentsObjectType)(-1);
      }
   }
}

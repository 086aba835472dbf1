using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Utilities;

namespace Meldanix.Core.Unity.Integrations
{
    internal class IntegrationStore
    {
        private readonly IGeneratorService _generatorService;
        private readonly IAccessorService _accessorService;
        private readonly IMutatorService _mutatorService;
        private readonly ILogService _logService;

        private IGeneratorService GeneratorService =>
            _generatorService;
        private IAccessorService AccessorService =>
            _accessorService;
        private IMutatorService MutatorService =>
            _mutatorService;
        private ILogService LogService =>
            _logService;

        public IntegrationStore(
            IGeneratorService generatorService,
            IAccessorService accessorService,
            IMutatorService mutatorService,
            ILogService logService)
        {
            _generatorService = generatorService;
            _accessorService = accessorService;
            _mutatorService = mutatorService;
            _logService = logService;
        }

        public Integration GetDefault()
        {
            var generated = GeneratorService.GenerateStandardDefaultIntegration();
            // The stored default row wins; the generated one is only used when nothing with its id
            // exists yet.
            return AccessorService.GetById((LongId)generated.Id) ?? generated;
        }

        public Integration GetById(LongId id)
        {
            return AccessorService.GetById(id);
        }

        public IEnumerator<Integration> GetByIds(IEnumerable<LongId> ids)
        {
            return AccessorService.GetByIds(ids);
        }

        public Integration GetByIdentityName(String name)
        {
            return AccessorService.GetByIdentityName(name);
        }

        public IEnumerator<Integration> GetAll()
        {
            return AccessorService.GetAll();
        }

        public Integration CreateNew(Integration integration)
        {
            var created = MutatorService.CreateNew(integration);
            // The audit entry records the stored result, not the caller's input, so generated
            // values such as the id are logged.
            LogService.LogCreated(created);
            return created;
        }

        /// <summary>
        /// Changes the display name. Only changes existing if the new value is different.
        /// </summary>
        /// <param name="existing">Integration changes are based on</param>
        /// <param name="name">New value of <see cref="Integration.Name"/> </param>
        /// <returns>An Integration with a the new display name</returns>
        public Integration SetDisplayName(Integration existing, String name)
        {
            // Every change stamps a new modification time, so even an unchanged name produces a
            // new changes object.
            var changedIntegration =
                new Integration.Builder(existing)
                {
                    Name = name,
                    LastModifiedTime = GeneratorService.GenerateLastModifiedTime(),
                }.Build();
            var result = MutatorService.ModifyExisting(existing, changedIntegration);
            // A null result means nothing changed, so no audit entry is written and the existing
            // integration is kept.
            if (result != null)
            {
                LogService.LogDisplayNameChange(existing, result);
            }
            else
            {
                result = existing;
            }

            // Any change that leaves the integration Disabled also moves it to Deactivated, which
            // logs a status change of its own.
            result = MaybeDectivateDisabledIntegration(result);
            return result;
        }

        /// <summary>
        /// Changes the description. Only changes existing if the new value is different.
        /// </summary>
        /// <param name="existing">Integration changes are based on</param>
        /// <param name="description">New value of <see cref="Integration.Description"/> </param>
        /// <returns>An Integration with a the new description</returns>
        public Integration SetDescription(Integration existing, String description)
        {
            var changedIntegration =
                new Integration.Builder(existing)
                {
                    Description = description,
                    LastModifiedTime = GeneratorService.GenerateLastModifiedTime(),
                }.Build();
            var result = MutatorService.ModifyExisting(existing, changedIntegration) ?? existing;   // No events if no change
            result = MaybeDectivateDisabledIntegration(result);
            return result;
        }

        /// <summary>
        /// Changes the status. Only changes existing if the new value is different.
        /// </summary>
        /// <param name="existing">Integration changes are based on</param>
        /// <param name="status">New value of <see cref="Integration.Status"/> </param>
        /// <returns>An Integration with a the new status</returns>
        public Integration SetStatus(Integration existing, Integration.Statuses status)
        {
            var changedIntegration =
                new Integration.Builder(existing)
                {
                    Status = status,
                    LastModifiedTime = GeneratorService.GenerateLastModifiedTime(),
                }.Build();
            var result = MutatorService.ModifyExisting(existing, changedIntegration);
            if (result != null)
            {
                LogService.LogStatusChange(existing, result);
            }
            else
            {
                result = existing;
            }

            // No automatic deactivation here; otherwise SetStatus(Disabled) would be undone at
            // once, and MaybeDectivateDisabledIntegration would call itself again.
            return result;
        }

        /// <summary>
        /// Changes the owner. Only changes existing if the new value is different.
        /// </summary>
        /// <param name="existing">Integration changes are based on</param>
        /// <param name="owner">New value of <see cref="Integration.Owner"/> </param>
        /// <returns>An Integration with a the new owner</returns>
        public Integration SetOwner(Integration existing, UserInfo owner)
        {
            var changedIntegration =
                new Integration.Builder(existing)
                {
                    Owner = owner,
                    LastModifiedTime = GeneratorService.GenerateLastModifiedTime(),
                }.Build();
            var result = MutatorService.ModifyExisting(existing, changedIntegration);
            if (result != null)
            {
                LogService.LogOwnerChange(existing, result);
            }
            else
            {
                result = existing;
            }

            result = MaybeDectivateDisabledIntegration(result);
            return result;
        }

        /// <summary>
        /// Changes the identity name. Only changes existing if the new value is different.
        /// </summary>
        /// <param name="existing">Integration changes are based on</param>
        /// <param name="name">New value of <see cref="Integration.IdentityName"/> </param>
        /// <returns>An Integration with a the new options</returns>
        public Integration SetIdentityName(Integration existing, String name)
        {
            var changedIntegration =
                new Integration.Builder(existing)
                {
                    IdentityName = name,
                    LastModifiedTime = GeneratorService.GenerateLastModifiedTime(),
                }.Build();
            var result = MutatorService.ModifyExisting(existing, changedIntegration);
            if (result != null)
            {
                LogService.LogIdentityNameChange(existing, result);
            }
            else
            {
                result = existing;
            }

            result = MaybeDectivateDisabledIntegration(result);
            return result;
        }

        /// <summary>
        /// Turns Disabled into Deactivated through SetStatus, so the switch is stored and audited
        /// like any other status change.
        /// </summary>
        private Integration MaybeDectivateDisabledIntegration(Integration integration)
        {
            if (integration.Status != Integration.Statuses.Disabled)
            {
                return integration;
            }

            return SetStatus(integration, Integration.Statuses.Deactivated);
        }

        public interface IAccessorService
        {
            Integration GetById(LongId id);
            IEnumerator<Integration> GetByIds(IEnumerable<LongId> ids);
            Integration GetByIdentityName(String name);
            IEnumerator<Integration> GetAll();
        }

        public interface IGeneratorService
        {
            Integration GenerateStandardDefaultIntegration();
            DateTime GenerateLastModifiedTime();
        }

        public interface ILogService
        {
            void LogCreated(Integration result);
            void LogDisplayNameChange(Integration original, Integration result);
            void LogStatusChange(Integration original, Integration result);
            void LogOwnerChange(Integration original, Integration result);
            void LogIdentityNameChange(Integration original, Integration result);
        }

        public interface IMutatorService
        {
            Integration CreateNew(Integration source);
            Integration ModifyExisting(Integration existing, Integration changes);
        }
    }
}

// Stands in for ABP's event buses (Volo.Abp.EventBus, Volo.Abp.Ddd.Domain), which NuGet does not serve here.
// There is no message broker: a distributed event goes to the in-process handlers of its type and to the log.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.Collections;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events.Distributed;

namespace Volo.Abp.EventBus.Local
{
    public interface ILocalEventBus
    {
    }

    /// <summary>Nothing in this program publishes or handles a local event.</summary>
    public class LocalEventBus : ILocalEventBus, ISingletonDependency
    {
    }
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class AbpDistributedEntityEventOptions
    {
        /// <summary>The entity types whose changes are published.</summary>
        public TypeList AutoEventSelectors { get; } = new();

        public EtoMappingDictionary EtoMappings { get; } = new();
    }

    /// <summary>The event type (Eto) that each entity type is mapped to before it is published.</summary>
    public class EtoMappingDictionary : Dictionary<Type, Type>
    {
        public void Add<TEntity, TEntityEto>()
        {
            this[typeof(TEntity)] = typeof(TEntityEto);
        }
    }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public class DistributedEventBus(
        IServiceProvider serviceProvider,
        IOptions<AbpDistributedEntityEventOptions> options,
        IMapper mapper,
        ILogger<DistributedEventBus> logger) : ITransientDependency
    {
        /// <summary>Publishes the Eto of each created, updated or deleted entity of a selected type.</summary>
        public async Task PublishEntityEventsAsync(IEnumerable<object> entities)
        {
            foreach (var entity in entities)
            {
                var entityType = entity.GetType();
                if (!options.Value.AutoEventSelectors.Contains(entityType) ||
                    !options.Value.EtoMappings.TryGetValue(entityType, out var etoType))
                {
                    continue;
                }

                var eto = mapper.Map(entity, entityType, etoType);
                logger.LogInformation("Distributed event {EventType}: {EventData}", etoType.Name, JsonSerializer.Serialize(eto, etoType));

                var handlerType = typeof(IDistributedEventHandler<>).MakeGenericType(etoType);
                foreach (var handler in serviceProvider.GetServices(handlerType))
                {
                    await (Task)handlerType.GetMethod(nameof(IDistributedEventHandler<object>.HandleEventAsync))!.Invoke(handler, [eto])!;
                }
            }
        }
    }
}

// Stands in for ABP's entity and auditing types (Volo.Abp.Ddd.Domain, Volo.Abp.Auditing.Contracts),
// which NuGet does not serve here.
using System;
using Volo.Abp.Auditing;

namespace Volo.Abp.Auditing
{
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; }
    }
}

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity<TKey>
    {
        TKey Id { get; }
    }

    public class EntityNotFoundException(Type entityType, object id)
        : AbpException($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}");
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    /// <summary>
    /// Only CreationTime and IsDeleted here; ABP's class also has creator, modifier and deletion
    /// fields.
    /// </summary>
    public abstract class FullAuditedEntity : IHasCreationTime, ISoftDelete
    {
        public DateTime CreationTime { get; set; }

        public bool IsDeleted { get; set; }
    }

    public abstract class FullAuditedAggregateRoot<TKey> : FullAuditedEntity, IEntity<TKey>
    {
        public TKey Id { get; set; }
    }
}

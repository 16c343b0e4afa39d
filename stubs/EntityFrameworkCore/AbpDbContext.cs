// Stands in for ABP's Volo.Abp.EntityFrameworkCore, which NuGet does not serve here.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Volo.Abp.Auditing;
using Volo.Abp.Data;
using Volo.Abp.EventBus.Distributed;

namespace Volo.Abp.EntityFrameworkCore;

/// <summary>
/// Hides soft-deleted entities from every query unless <c>IDataFilter.Disable&lt;ISoftDelete&gt;()</c> is in force,
/// turns a delete of an <see cref="ISoftDelete"/> entity into setting IsDeleted, sets CreationTime on insert
/// (EF Core gives a new Guid Id), and publishes the distributed entity events after each save.
/// </summary>
public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
    where TDbContext : DbContext
{
    public bool IsSoftDeleteFilterEnabled => this.GetService<IDataFilter>().IsEnabled<ISoftDelete>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(t => typeof(ISoftDelete).IsAssignableFrom(t.ClrType)).ToList())
        {
            // e => !IsSoftDeleteFilterEnabled || !e.IsDeleted, read from the context that runs the query
            var entity = Expression.Parameter(entityType.ClrType, "e");
            var filter = Expression.OrElse(
                Expression.Not(Expression.Property(Expression.Constant(this), nameof(IsSoftDeleteFilterEnabled))),
                Expression.Not(Expression.Property(entity, nameof(ISoftDelete.IsDeleted))));
            modelBuilder.Entity(entityType.ClrType).HasQueryFilter(Expression.Lambda(filter, entity));
        }
    }

    public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        var entries = ChangeTracker.Entries()
            .Where(e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
            .ToList();
        foreach (var entry in entries)
        {
            if (entry.State == EntityState.Added && entry.Entity is IHasCreationTime { CreationTime.Ticks: 0 })
            {
                entry.Property(nameof(IHasCreationTime.CreationTime)).CurrentValue = DateTime.Now;
            }
            else if (entry.State == EntityState.Deleted && entry.Entity is ISoftDelete)
            {
                entry.State = EntityState.Modified;
                entry.Property(nameof(ISoftDelete.IsDeleted)).CurrentValue = true;
            }
        }

        var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        await this.GetService<DistributedEventBus>().PublishEntityEventsAsync(entries.Select(e => e.Entity));
        return result;
    }
}

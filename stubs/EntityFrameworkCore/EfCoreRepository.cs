// Stands in for ABP's Volo.Abp.EntityFrameworkCore repositories, which NuGet does not serve here.
// Every write saves at once, in place of ABP's unit of work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Linq;

namespace Volo.Abp.EntityFrameworkCore;

public abstract class EfCoreRepository<TDbContext, TEntity>(TDbContext dbContext) : IRepository<TEntity>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : class
{
    protected TDbContext DbContext { get; } = dbContext;

    protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

    public IAsyncQueryableExecuter AsyncExecuter { get; } = new EfCoreAsyncQueryableExecuter();

    public Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult<IQueryable<TEntity>>(DbSet);
    }

    public Task<List<TEntity>> GetListAsync()
    {
        return DbSet.ToListAsync();
    }

    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbSet.Where(predicate).ToListAsync();
    }

    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbSet.FirstOrDefaultAsync(predicate);
    }

    /// <summary>
    /// autoSave is ignored here; ABP saves at once only when it is true and otherwise leaves the
    /// save to the unit of work.
    /// </summary>
    public async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false)
    {
        DbSet.Add(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false)
    {
        DbSet.Update(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate)
    {
        DbSet.RemoveRange(await DbSet.Where(predicate).ToListAsync());
        await DbContext.SaveChangesAsync();
    }
}

public abstract class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext)
    : EfCoreRepository<TDbContext, TEntity>(dbContext), IRepository<TEntity, TKey>
    where TDbContext : DbContext
    where TEntity : class, IEntity<TKey>
{
    public async Task<TEntity> GetAsync(TKey id)
    {
        return await FindAsync(HasId(id)) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }

    public Task DeleteAsync(TKey id)
    {
        return DeleteAsync(HasId(id));
    }

    /// <summary>e => e.Id == id</summary>
    private static Expression<Func<TEntity, bool>> HasId(TKey id)
    {
        var entity = Expression.Parameter(typeof(TEntity), "e");
        var idEquals = Expression.Equal(Expression.Property(entity, nameof(IEntity<TKey>.Id)), Expression.Constant(id, typeof(TKey)));
        return Expression.Lambda<Func<TEntity, bool>>(idEquals, entity);
    }
}

public class EfCoreAsyncQueryableExecuter : IAsyncQueryableExecuter, ISingletonDependency
{
    public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable)
    {
        return EntityFrameworkQueryableExtensions.ToListAsync(queryable);
    }

    public Task<T[]> ToArrayAsync<T>(IQueryable<T> queryable)
    {
        return EntityFrameworkQueryableExtensions.ToArrayAsync(queryable);
    }

    public Task<T> FirstOrDefaultAsync<T>(IQueryable<T> queryable)
    {
        return EntityFrameworkQueryableExtensions.FirstOrDefaultAsync(queryable);
    }

    public Task<int> CountAsync<T>(IQueryable<T> queryable)
    {
        return EntityFrameworkQueryableExtensions.CountAsync(queryable);
    }
}

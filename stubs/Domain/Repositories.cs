// Stands in for ABP's repository contracts (Volo.Abp.Ddd.Domain), which NuGet does not serve here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Linq;

namespace Volo.Abp.Linq
{
    public interface IAsyncQueryableExecuter
    {
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable);

        Task<T[]> ToArrayAsync<T>(IQueryable<T> queryable);

        Task<T> FirstOrDefaultAsync<T>(IQueryable<T> queryable);

        Task<int> CountAsync<T>(IQueryable<T> queryable);
    }
}

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>
    /// Methods here take no includeDetails or CancellationToken arguments, which ABP's repository
    /// methods accept as optional parameters.
    /// </summary>
    public interface IRepository<TEntity> where TEntity : class
    {
        IAsyncQueryableExecuter AsyncExecuter { get; }

        Task<IQueryable<TEntity>> GetQueryableAsync();

        Task<List<TEntity>> GetListAsync();

        Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false);

        Task DeleteAsync(Expression<Func<TEntity, bool>> predicate);
    }

    public interface IRepository<TEntity, TKey> : IRepository<TEntity> where TEntity : class, IEntity<TKey>
    {
        /// <summary>Throws <see cref="EntityNotFoundException"/> when no entity has the id.</summary>
        Task<TEntity> GetAsync(TKey id);

        Task DeleteAsync(TKey id);
    }
}

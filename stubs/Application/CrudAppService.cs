// Stands in for ABP's CRUD application services (Volo.Abp.Ddd.Application), which NuGet does not serve here.
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.Application.Services;

public interface IReadOnlyAppService<TEntityDto, in TKey, in TGetListInput> : IApplicationService
{
    Task<TEntityDto> GetAsync(TKey id);

    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    : IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> CreateAsync(TCreateInput input);

    Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);

    Task DeleteAsync(TKey id);
}

public abstract class AbstractKeyReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(IRepository<TEntity> repository)
    : ApplicationService, IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
    where TEntity : class
{
    protected IRepository<TEntity> ReadOnlyRepository { get; } = repository;

    protected virtual string GetPolicyName { get; set; }

    protected virtual string GetListPolicyName { get; set; }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        await CheckGetPolicyAsync();
        return await MapToGetOutputDtoAsync(await GetEntityByIdAsync(id));
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        await CheckGetListPolicyAsync();

        var query = await CreateFilteredQueryAsync(input);
        var totalCount = await AsyncExecuter.CountAsync(query);

        var request = input as PagedAndSortedResultRequestDto;
        // Here default sorting is applied to any input without Sorting, whereas ABP leaves the
        // query unsorted when the input is neither a sorted nor a limited request.
        query = string.IsNullOrWhiteSpace(request?.Sorting) ? ApplyDefaultSorting(query) : query.OrderBy(request.Sorting);
        if (request != null)
        {
            query = query.PageBy(request.SkipCount, request.MaxResultCount);
        }

        var entities = await AsyncExecuter.ToListAsync(query);
        return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
    }

    protected abstract Task<TEntity> GetEntityByIdAsync(TKey id);

    protected virtual Task CheckGetPolicyAsync()
    {
        return CheckPolicyAsync(GetPolicyName);
    }

    protected virtual Task CheckGetListPolicyAsync()
    {
        return CheckPolicyAsync(GetListPolicyName);
    }

    protected virtual async Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input)
    {
        return await ReadOnlyRepository.GetQueryableAsync();
    }

    /// <summary>
    /// Newest first by CreationTime where the entity has one, else by Id.
    /// </summary>
    protected virtual IQueryable<TEntity> ApplyDefaultSorting(IQueryable<TEntity> query)
    {
        // An entity without CreationTime falls back to Id here even in the abstract-key service;
        // in ABP only the keyed CrudAppService does that, and AbstractKeyReadOnlyAppService throws
        // instead.
        return typeof(IHasCreationTime).IsAssignableFrom(typeof(TEntity))
            ? query.OrderByDescending(e => ((IHasCreationTime)e).CreationTime)
            : query.OrderBy("Id desc");
    }

    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity)
    {
        return Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));
    }

    protected virtual async Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities)
    {
        var dtos = new List<TEntityDto>();
        foreach (var entity in entities)
        {
            dtos.Add(await MapToGetListOutputDtoAsync(entity));
        }

        return dtos;
    }

    protected virtual Task<TEntityDto> MapToGetListOutputDtoAsync(TEntity entity)
    {
        return Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));
    }
}

public abstract class AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity> repository)
    : AbstractKeyReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(repository),
        ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class
{
    protected IRepository<TEntity> Repository { get; } = repository;

    protected virtual string CreatePolicyName { get; set; }

    protected virtual string UpdatePolicyName { get; set; }

    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        await CheckCreatePolicyAsync();

        // This stub inserts the entity just as it was mapped, whereas ABP also gives a Guid-keyed
        // entity a new id and sets the current tenant id before inserting.
        var entity = ObjectMapper.Map<TCreateInput, TEntity>(input);
        await Repository.InsertAsync(entity, autoSave: true);
        return await MapToGetOutputDtoAsync(entity);
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        await CheckUpdatePolicyAsync();

        var entity = await GetEntityByIdAsync(id);
        ObjectMapper.Map(input, entity);
        await Repository.UpdateAsync(entity, autoSave: true);
        return await MapToGetOutputDtoAsync(entity);
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        await CheckDeletePolicyAsync();
        await DeleteByIdAsync(id);
    }

    protected abstract Task DeleteByIdAsync(TKey id);

    protected virtual Task CheckCreatePolicyAsync()
    {
        return CheckPolicyAsync(CreatePolicyName);
    }

    protected virtual Task CheckUpdatePolicyAsync()
    {
        return CheckPolicyAsync(UpdatePolicyName);
    }

    protected virtual Task CheckDeletePolicyAsync()
    {
        return CheckPolicyAsync(DeletePolicyName);
    }
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity, TKey> repository)
    : AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(repository)
    where TEntity : class, IEntity<TKey>
{
    protected override Task<TEntity> GetEntityByIdAsync(TKey id)
    {
        return repository.GetAsync(id);
    }

    protected override Task DeleteByIdAsync(TKey id)
    {
        return repository.DeleteAsync(id);
    }
}

public abstract class ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(IRepository<TEntity, TKey> repository)
    : AbstractKeyReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(repository)
    where TEntity : class, IEntity<TKey>
{
    protected override Task<TEntity> GetEntityByIdAsync(TKey id)
    {
        return repository.GetAsync(id);
    }
}

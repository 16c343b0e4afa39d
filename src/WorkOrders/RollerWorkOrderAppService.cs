/*
 * Serves CRUD operations for roller work orders through the framework's generic application
 * service, guarded by the permission names below. Listed DTOs are enriched with the name of their
 * road, looked up from the road repository. It also offers an unpaged list of all work orders and
 * a lookup of the work order whose Code equals the current tenant's name, created on first
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderAppService : CrudAppService<RollerWorkOrder, RollerWorkOrderDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderDto, CreateUpdateRollerWorkOrderDto>, IRollerWorkOrderAppService
{
    private readonly IRollerWorkOrderRepository _repository;
    private readonly IRollerRoadRepository _roadRepository;

    /// <summary>
    /// Get and GetList share one permission, while create, update and delete each need their own
    /// child permission.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.RollerWorkOrder";
    protected override string GetListPolicyName { get; set; } = "Roller.RollerWorkOrder";
    protected override string CreatePolicyName { get; set; } = "Roller.RollerWorkOrder.Create";
    protected override string UpdatePolicyName { get; set; } = "Roller.RollerWorkOrder.Update";
    protected override string DeletePolicyName { get; set; } = "Roller.RollerWorkOrder.Delete";

    public RollerWorkOrderAppService(IRollerWorkOrderRepository repository, IRollerRoadRepository roadRepository) : base(repository)
    {
        _repository = repository;
        _roadRepository = roadRepository;
    }

    /// <summary>
    /// Fetches every road once per call, then gives each DTO the name of the first road whose Id
    /// equals its RoadId; a DTO with no matching road keeps its mapped RoadName.
    /// </summary>
    protected override async Task<List<RollerWorkOrderDto>> MapToGetListOutputDtosAsync(List<RollerWorkOrder> entities)
    {
        var roads = await _roadRepository.GetListAsync();
        var dtos = await base.MapToGetListOutputDtosAsync(entities);
        
        foreach (var dto in dtos)
        {
            var road = roads.FirstOrDefault(x => x.Id == dto.RoadId);
            if (road != null)
            {
                dto.RoadName = road.Name;
            }
        }
        
        return dtos;
    }

    public async Task<List<RollerWorkOrderDto>> GetCurrentListAsync()
    {
        await CheckGetListPolicyAsync();

        // Reads all work orders with no paging or sorting, unlike the inherited GetList.
        var entities = await AsyncExecuter.ToListAsync(await _repository.GetQueryableAsync());
        return await MapToGetListOutputDtosAsync(entities);
    }

    public async Task<RollerWorkOrderDto> GetTenantAsync()
    {
        await CheckGetPolicyAsync();

        var code = CurrentTenant.Name;
        // Matching is by Code against the tenant name, so a null name matches only codes that are
        // null.
        var entity = await _repository.FindAsync(x => x.Code == code);

        if (entity == null)
        {
            // CreateAsync runs its own create permission check, so the first call for a tenant
            // also needs the Create permission.
            return await CreateAsync(new CreateUpdateRollerWorkOrderDto()
            {
                Code = code,
                Name = code
            });
        }

        return await MapToGetOutputDtoAsync(entity);
    }
}

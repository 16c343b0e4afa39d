/*
 * Manages the links between work orders and engineering vehicles, where each link is keyed by a
 * work-order id and a vehicle id together. The base CRUD lookup and delete are overridden to match
 * both key parts. Creation brings back a soft-deleted link instead of adding a new row for the
 * same pair. The selection listings first read a work order's linked vehicle ids, then page over
 * the vehicles inside or outside that set. The full vehicle list adds position and direction from
 * cached records, looked up by vehicle code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using System.Linq.Expressions;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderVehicleAppService
    : AbstractKeyCrudAppService<RollerWorkOrderVehicle, RollerWorkOrderVehicleDto, RollerWorkOrderVehicleKey, RollerWorkOrderVehiclePagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderVehicleDto,
        CreateUpdateRollerWorkOrderVehicleDto>, IRollerWorkOrderVehicleAppService
{
    private readonly IRollerWorkOrderVehicleRepository _repository;
    private readonly IEngineeringVehicleRepository _vehicleRepository;
    private readonly IEngineeringVehicleModelRepository _engineeringVehicleModelRepository;
    private readonly IRollerWorkOrderRecordRepository _recordRepository;
    private readonly IDataFilter _dataFilter;

    /// <summary>
    /// Get and list share the base permission, while create, update and delete each need a child
    /// permission.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.RollerWorkOrder";
    protected override string GetListPolicyName { get; set; } = "Roller.RollerWorkOrder";
    protected override string CreatePolicyName { get; set; } = "Roller.RollerWorkOrder.Create";
    protected override string UpdatePolicyName { get; set; } = "Roller.RollerWorkOrder.Update";
    protected override string DeletePolicyName { get; set; } = "Roller.RollerWorkOrder.Delete";

    public RollerWorkOrderVehicleAppService(IRollerWorkOrderVehicleRepository repository, IEngineeringVehicleRepository vehicleRepository, IEngineeringVehicleModelRepository engineeringVehicleModelRepository, IRollerWorkOrderRecordRepository recordRepository, IDataFilter dataFilter) : base(repository)
    {
        _repository = repository;
        _vehicleRepository = vehicleRepository;
        _engineeringVehicleModelRepository = engineeringVehicleModelRepository;
        _recordRepository = recordRepository;
        _dataFilter = dataFilter;
    }

    #region CURD


    protected override async Task DeleteByIdAsync(RollerWorkOrderVehicleKey id)
    {
        // The predicate matches both key parts, so every row with that work-order and vehicle pair
        // is removed.
        await _repository.DeleteAsync(e => e.WorkOrderId == id.WorkOrderId && e.VehicleId == id.VehicleId);
    }

    protected override async Task<RollerWorkOrderVehicle> GetEntityByIdAsync(RollerWorkOrderVehicleKey id)
    {
        var query = await _repository.GetQueryableAsync();
        // Returns null when no row matches the pair, and CreateAsync depends on that null to
        // decide between restoring and inserting.
        return await AsyncExecuter.FirstOrDefaultAsync(query.Where(e => e.WorkOrderId == id.WorkOrderId && e.VehicleId == id.VehicleId));
    }

    protected override IQueryable<RollerWorkOrderVehicle> ApplyDefaultSorting(IQueryable<RollerWorkOrderVehicle> query)
    {
        return query.OrderBy(e => e.WorkOrderId);
    }

    public override async Task<RollerWorkOrderVehicleDto> CreateAsync(CreateUpdateRollerWorkOrderVehicleDto input)
    {
        // The soft-delete filter is off here so that a deleted link for the same pair is found.
        // Without this, base creation would run for a pair that already has a row.
        using (_dataFilter.Disable<ISoftDelete>())
        {
            var r = await GetEntityByIdAsync(new RollerWorkOrderVehicleKey() { WorkOrderId = input.WorkOrderId, VehicleId = input.VehicleId });
            if (r != null)
            {
                // The create permission is checked here because this branch returns without
                // reaching base.CreateAsync.
                await CheckCreatePolicyAsync();

                // Only the deleted flag is reset, so any other values in the input are not applied
                // to the restored row.
                r.IsDeleted = false;
                r = await _repository.UpdateAsync(r);
                return await MapToGetListOutputDtoAsync(r);
            }
        }

        // Reached only when no row for the pair exists, deleted or not, and it runs after the
        // using block has turned the filter back on.
        return await base.CreateAsync(input);
    }

    #endregion

    #region 工单选择

    protected virtual async Task<Guid[]> GetSelectVehicleIdArray(Guid workOrderId)
    {
        var query = await _repository.GetQueryableAsync();
        return await AsyncExecuter.ToArrayAsync(query.Where(e => e.WorkOrderId == workOrderId).Select(x => x.VehicleId));
    }

    protected virtual async Task<PagedResultDto<RollerWorkOrderVehicleInfoDto>> GetSelectedListAsync(RollerWorkOrderVehiclePagedAndSortedResultRequestDto input, bool isUnSelect)
    {
        await CheckGetListPolicyAsync();

        //获取工程车数据
        var vehicleQuery = await _vehicleRepository.GetQueryableAsync();

        // isUnSelect false keeps vehicles whose id is in this array, and true keeps the rest. For
        // example, with linked {A,B} and vehicles A, B and C, selected gives A and B, and
        // unselected gives C.
        var selectVehicleArray = await GetSelectVehicleIdArray(input.WorkOrderId);
        //过滤已参与工单的工程车
        var query = vehicleQuery.Where(e => selectVehicleArray.Contains(e.Id) == !isUnSelect);

        //获取工程车数量
        var totalCount = await AsyncExecuter.CountAsync(query);

        //排序分页获取数据
        var entities = await AsyncExecuter.ToListAsync(query.OrderBy(e => e.CreationTime).Skip(input.SkipCount).Take(input.MaxResultCount));

        //用AutoMapper转换Entity为Dto
        var ret = entities.Select(entity =>
        {
            try
            {
                return ObjectMapper.Map<EngineeringVehicle, RollerWorkOrderVehicleInfoDto>(entity);
            }
            catch (Exception)
            {
                throw;
            }
        }).ToList();

        // totalCount is counted before Skip/Take. With 25 matches, SkipCount 20 and MaxResultCount
        // 10, the page holds 5 items and the total is 25.
        return new PagedResultDto<RollerWorkOrderVehicleInfoDto>(totalCount, ret);
    }

    public virtual async Task<PagedResultDto<RollerWorkOrderVehicleInfoDto>> GetSelectedListAsync(RollerWorkOrderVehiclePagedAndSortedResultRequestDto input)
    {
        // Public entry point for vehicles already linked to the work order.
        return await GetSelectedListAsync(input, false);
    }

    public virtual async Task<PagedResultDto<RollerWorkOrderVehicleInfoDto>> GetUnSelectedListAsync(RollerWorkOrderVehiclePagedAndSortedResultRequestDto input)
    {
        // Public entry point for vehicles not yet linked to the work order.
        return await GetSelectedListAsync(input, true);
    }

    #endregion

    public virtual async Task<List<RollerWorkOrderVehicleInfoDto>> GetVehicleListAsync(Guid workOrderId)
    {
        await CheckGetListPolicyAsync();

        //获取工程车数据
        var vehicleQuery = await _vehicleRepository.GetQueryableAsync();

        // Unlike the selection listings, no paging is applied, so every linked vehicle is
        // returned, ordered by creation time.
        var selectVehicleArray = await GetSelectVehicleIdArray(workOrderId);
        //过滤已参与工单的工程车
        var query = vehicleQuery.Where(e => selectVehicleArray.Contains(e.Id));

        await AsyncExecuter.CountAsync(query);

        //排序获取数据
        var entities = await AsyncExecuter.ToListAsync(query.OrderBy(e => e.CreationTime));

        //用AutoMapper转换Entity为Dto
        var vehicleDtos = entities.Select(entity => { return ObjectMapper.Map<EngineeringVehicle, RollerWorkOrderVehicleInfoDto>(entity); }).ToList();

        // The cached record lookups run with the multi-tenant filter disabled.
        using (_dataFilter.Disable<IMultiTenant>())
        {
            foreach (var dto in vehicleDtos)
            {
                //获取经纬度
                var record = await _recordRepository.GetCacheAsync(dto.Code);
                // A vehicle with no cached record keeps whatever Lng, Lat and Direction the
                // mapping gave it.
                if (record != null)
                {
                    dto.Lng = record.Lng;
                    dto.Lat = record.Lat;
                    dto.Direction = record.Direction;
                }
            }
        }

        return vehicleDtos;
    }

}

/*
 * CRUD contract for vehicle links keyed by RollerWorkOrderVehicleKey, so get, update and delete
 * take the path …/{workOrderId}/{vehicleId}; it also offers paged lists of a work order's selected
 * and unselected vehicles with position data, and an unpaged vehicle list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderVehicleAppService : ICrudAppService<RollerWorkOrderVehicleDto, RollerWorkOrderVehicleKey, RollerWorkOrderVehiclePagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderVehicleDto, CreateUpdateRollerWorkOrderVehicleDto>
{
    /// <summary>
    /// "Get" is the verb prefix matched here, so this is GET …/selected-list, with WorkOrderId,
    /// SkipCount, MaxResultCount and Sorting read from the query string.
    /// </summary>
    Task<PagedResultDto<RollerWorkOrderVehicleInfoDto>> GetSelectedListAsync(RollerWorkOrderVehiclePagedAndSortedResultRequestDto input);

    Task<PagedResultDto<RollerWorkOrderVehicleInfoDto>> GetUnSelectedListAsync(RollerWorkOrderVehiclePagedAndSortedResultRequestDto input);

    Task<List<RollerWorkOrderVehicleInfoDto>> GetVehicleListAsync(Guid workOrderId);
}

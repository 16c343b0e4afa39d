/*
 * CRUD contract for work order roads, with separate create and update inputs, plus an unpaged list
 * of one work order's roads; "GetAll" is taken as the verb prefix, so that list is served as GET
 * …/list/{workOrderId}.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderRoadAppService : ICrudAppService<RollerWorkOrderRoadDto, Guid, PagedAndSortedResultRequestDto, CreateRollerWorkOrderRoadDto, UpdateRollerWorkOrderRoadDto>
{
    Task<ListResultDto<RollerWorkOrderRoadDto>> GetAllListAsync(Guid workOrderId);
}

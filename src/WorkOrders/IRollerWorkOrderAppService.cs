/*
 * CRUD contract for work orders with one DTO for both create and update, plus two argument-less
 * lookups that the conventional routing serves as GET …/current-list, an unpaged list, and GET
 * …/tenant, a single work order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderAppService : ICrudAppService<RollerWorkOrderDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderDto, CreateUpdateRollerWorkOrderDto>
{
    Task<List<RollerWorkOrderDto>> GetCurrentListAsync();

    Task<RollerWorkOrderDto> GetTenantAsync();
}

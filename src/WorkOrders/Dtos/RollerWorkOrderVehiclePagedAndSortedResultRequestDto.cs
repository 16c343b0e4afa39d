/*
 * Paged and sorted list request naming the work order whose vehicles are listed.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class RollerWorkOrderVehiclePagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public Guid WorkOrderId { get; set; }
}

/*
 * Reads the road segments of a single work order, on top of the generic repository for road
 * segments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderRoadRepository : IRepository<RollerWorkOrderRoad, Guid>
{
    /// <summary>
    /// The work order's road segments.
    /// </summary>
    Task<List<RollerWorkOrderRoad>> GetListAsync(Guid workOrderId);
}

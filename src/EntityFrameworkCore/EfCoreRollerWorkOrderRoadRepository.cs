/*
 * EF Core repository for the road rows of work orders that adds a list by work order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderRoadRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderRoad, Guid>(dbContext), IRollerWorkOrderRoadRepository
{
    public Task<List<RollerWorkOrderRoad>> GetListAsync(Guid workOrderId)
    {
        // The argument is an expression, so this calls the inherited predicate overload, not
        // itself. The result is empty when nothing matches.
        return GetListAsync(x => x.WorkOrderId == workOrderId);
    }
}

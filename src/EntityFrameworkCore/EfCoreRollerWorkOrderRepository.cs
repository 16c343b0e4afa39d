/*
 * EF Core repository for work orders that adds a lookup by number.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrder, Guid>(dbContext), IRollerWorkOrderRepository
{
    public Task<RollerWorkOrder> GetByNoAsync(string no)
    {
        // The number is matched against Code. This returns null when no work order has that code.
        return FindAsync(x => x.Code == no);
    }
}

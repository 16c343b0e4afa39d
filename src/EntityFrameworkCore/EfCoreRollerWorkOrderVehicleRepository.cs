/*
 * EF Core repository for vehicle links, with no key type, so it offers no lookup by single id.
 */
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderVehicleRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderVehicle>(dbContext), IRollerWorkOrderVehicleRepository
{
}

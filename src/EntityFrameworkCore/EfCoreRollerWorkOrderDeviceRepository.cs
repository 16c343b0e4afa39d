/*
 * EF Core repository for work order device rows that adds a lookup by device number.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderDeviceRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderDevice, Guid>(dbContext), IRollerWorkOrderDeviceRepository
{
    public Task<RollerWorkOrderDevice> GetCacheAsync(string deviceNo)
    {
        // Returns null when no row has the number. A number listed under two work orders matches
        // twice, and FindAsync then fails.
        return FindAsync(x => x.DeviceNo == deviceNo);
    }
}

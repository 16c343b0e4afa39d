/*
 * EF Core repository for roads over RollerDbContext. It adds nothing to ABP's generic operations.
 */
using System;
using Zalvotia.Ics.Roller.Bases;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerRoadRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerRoad, Guid>(dbContext), IRollerRoadRepository
{
}

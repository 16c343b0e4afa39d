/*
 * EF Core repository for K100 report rows over RollerDbContext. It inherits ABP's generic
 * operations and adds none.
 */
using System;
using Zalvotia.Ics.Roller.Records;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderK100ReportRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderK100Report, Guid>(dbContext), IRollerWorkOrderK100ReportRepository
{
}

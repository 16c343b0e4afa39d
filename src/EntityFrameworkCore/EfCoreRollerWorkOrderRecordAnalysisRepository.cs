/*
 * EF Core repository for record analysis rows over RollerDbContext. It inherits ABP's generic
 * operations and adds none.
 */
using System;
using Zalvotia.Ics.Roller.Records;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderRecordAnalysisRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderRecordAnalysis, Guid>(dbContext), IRollerWorkOrderRecordAnalysisRepository
{
}

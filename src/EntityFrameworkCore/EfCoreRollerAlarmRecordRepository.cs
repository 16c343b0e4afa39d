/*
 * EF Core repository for alarm records over RollerDbContext. It adds nothing to ABP's generic
 * operations.
 */
using System;
using Zalvotia.Ics.Roller.Alarms;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerAlarmRecordRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerAlarmRecord, Guid>(dbContext), IRollerAlarmRecordRepository
{
}

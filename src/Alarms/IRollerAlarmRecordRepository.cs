/*
 * Alarm record repository with only ABP's generic, Guid-keyed operations.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Alarms;

public interface IRollerAlarmRecordRepository : IRepository<RollerAlarmRecord, Guid>
{
}

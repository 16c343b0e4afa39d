/*
 * EF Core repository for alarm settings that adds a lookup by work order, layer and record type.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerAlarmSettingRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerAlarmSetting, Guid>(dbContext), IRollerAlarmSettingRepository
{
    public Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType)
    {
        // Queries the database on each call. It returns null when no setting matches, and more
        // than one match makes FindAsync fail.
        return FindAsync(x => x.WorkOrderId == workOrderId && x.LayerIndex == layerIndex && x.RecordType == recordType);
    }
}

using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Alarms;

public interface IRollerAlarmSettingRepository : IRepository<RollerAlarmSetting, Guid>
{
    /// <summary>
    /// The setting of that work order, layer and record type, or null.
    /// </summary>
    Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType);
}

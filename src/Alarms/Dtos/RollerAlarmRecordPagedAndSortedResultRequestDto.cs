using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Alarms.Dtos;

/// <summary>
/// Filters of the alarm list; EndAlarmTime includes that whole day, LayerIndex All matches every layer.
/// </summary>
public class RollerAlarmRecordPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public DateTime? StartAlarmTime { get; set; }

    public DateTime? EndAlarmTime { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public RollerDirection? Direction { get; set; }

    public RollerWorkOrderRecordType? RecordType { get; set; }

    public int? AlarmType { get; set; }

    public Guid? DeviceId { get; set; }
}

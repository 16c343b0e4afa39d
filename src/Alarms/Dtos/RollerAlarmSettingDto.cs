/*
 * Output shape of an alarm setting: its key, its thresholds and the Id from EntityDto.
 */
using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Alarms.Dtos;

public class RollerAlarmSettingDto : EntityDto<Guid>
{
    public Guid WorkOrderId { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public double Temperature { get; set; }

    public double Speed { get; set; }

    public double MinCount { get; set; }

    public double MaxCount { get; set; }

    public double MinValue { get; set; }

    public double MaxValue { get; set; }

    public double AverageMinValue { get; set; }

    public double AverageMaxValue { get; set; }

    /// <summary>
    /// RollerAlarmSetting does not store a name, so plain property mapping from the entity leaves
    /// this null.
    /// </summary>
    public string WorkOrderName { get; set; }
}

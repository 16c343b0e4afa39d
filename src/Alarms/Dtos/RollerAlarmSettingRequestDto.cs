/*
 * The filter that the alarm setting service's GetAllListAsync takes.
 */
using System;
using Zalvotia.Ics.Roller.Enums;

namespace Zalvotia.Ics.Roller.Alarms.Dtos;

public class RollerAlarmSettingRequestDto
{
    public Guid WorkOrderId { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }
}

/*
 * Input of IRollerRecordAppService.GetListAsync: a work order id and an optional time window.
 */
using System;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerRecordRequestDto
{
    public Guid WorkOrderId { get; set; }

    public DateTime? StartTime { get; set; }

    public DateTime? EndTime { get; set; }
}

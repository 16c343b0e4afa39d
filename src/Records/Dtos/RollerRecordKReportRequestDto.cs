/*
 * Request carrying a work order number, a work order id and a machine id.
 */
using System;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerRecordKReportRequestDto
{
    public string WorkOrderNo { get; set; }

    public Guid WorkOrderId { get; set; }

    public Guid MachineId { get; set; }
}

/*
 * Input of IRollerWorkOrderDeviceAppService.BatchUpdateAsync: a work order id and the layer index
 * to apply.
 */
using System;
using Zalvotia.Ics.Roller.Enums;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class BatchUpdateRollerWorkOrderDeviceDto
{
    public Guid WorkOrderId { get; set; }

    public RollerLayerIndex CurrentLayerIndex { get; set; }
}

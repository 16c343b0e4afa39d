/*
 * Create and update input for work order devices, holding every non-audit field of
 * RollerWorkOrderDevice under the same name and type.
 */
using System;
using Zalvotia.Ics.Roller.Enums;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class CreateUpdateRollerWorkOrderDeviceDto
{
    public Guid WorkOrderId { get; set; }

    public int Index { get; set; }

    public string DeviceNo { get; set; }

    public string Name { get; set; }

    public RollerLayerIndex CurrentLayerIndex { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public RollerDeviceType DeviceType { get; set; }
}

/*
 * Describes one device of a work order for clients: the order it belongs to, its number and name,
 * the layer it works on, the mode it records in and its device type.
 */
using System;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

/// <summary>
/// LastRecord is the device's latest record, null when it has none.
/// </summary>
public class RollerWorkOrderDeviceDto : EntityDto<Guid>
{
    public Guid WorkOrderId { get; set; }

    public int Index { get; set; }

    /// <summary>
    /// The same value as the DeviceNo on the records this device sends.
    /// </summary>
    public string DeviceNo { get; set; }

    public string Name { get; set; }

    public RollerLayerIndex CurrentLayerIndex { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public RollerDeviceType DeviceType { get; set; }

    public RollerWorkOrderRecordDto LastRecord { get; set; }
}

/*
 * Carries one device record with the fields of RollerWorkOrderRecord less its audit fields, plus a
 * WorkOrderId that the entity has no field for, so that value cannot come from the record itself.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerWorkOrderRecordDto : EntityDto<Guid>
{
    public string DeviceNo { get; set; }

    public DateTime RecordTime { get; set; }

    public double Lng { get; set; }

    public double Lat { get; set; }

    public double Speed { get; set; }

    public double Direction { get; set; }

    public double Temperature { get; set; }

    public Guid WorkOrderId { get; set; }
}

using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// One reading sent by a device; Direction is its heading.
/// </summary>
public class RollerWorkOrderRecord : FullAuditedAggregateRoot<Guid>
{
    public string DeviceNo { get; set; }

    public DateTime RecordTime { get; set; }

    public double Lng { get; set; }

    public double Lat { get; set; }

    public double Speed { get; set; }

    public double Direction { get; set; }

    public double Temperature { get; set; }
}

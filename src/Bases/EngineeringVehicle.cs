using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Bases;

/// <summary>
/// A vehicle; its Code is the DeviceNo of the device records it sends.
/// </summary>
public class EngineeringVehicle : FullAuditedAggregateRoot<Guid>
{
    public string Code { get; set; }

    public Guid ModelId { get; set; }
}

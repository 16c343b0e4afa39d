using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Bases;

/// <summary>
/// A road. Lanes holds the lane widths as a JSON array; Path and Path2 hold [lng, lat] points 10 m apart as JSON.
/// </summary>
public class RollerRoad : FullAuditedAggregateRoot<Guid>
{
    public string Name { get; set; }

    public int StartPile { get; set; }

    public double GreenBeltWidth { get; set; }

    public string Lanes { get; set; }

    public double EmergencyLane { get; set; }

    public string Path { get; set; }

    public string Path2 { get; set; }
}

using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.WorkOrders;

/// <summary>
/// A road segment of a work order; Lanes, Path and Path2 are JSON text as on RollerRoad.
/// </summary>
public class RollerWorkOrderRoad : FullAuditedAggregateRoot<Guid>
{
    public Guid WorkOrderId { get; set; }

    public int Index { get; set; }

    public double K { get; set; }

    public string Name { get; set; }

    public int StartPile { get; set; }

    public double EmergencyLane { get; set; }

    public string Lanes { get; set; }

    public string Path { get; set; }

    public string Path2 { get; set; }
}

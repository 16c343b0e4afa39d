using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// Figures of one machine at chainage K of a road, for one direction and record type.
/// </summary>
public class RollerWorkOrderRecordAnalysis : FullAuditedAggregateRoot<Guid>
{
    public Guid WorkOrderId { get; set; }

    public Guid MachineId { get; set; }

    public Guid RoadId { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public double K { get; set; }

    public RollerDirection Direction { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public double Temperature { get; set; }

    public double Speed { get; set; }

    public double Count { get; set; }
}

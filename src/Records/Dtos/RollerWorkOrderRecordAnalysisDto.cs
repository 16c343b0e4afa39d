/*
 * Carries every non-audit field of the RollerWorkOrderRecordAnalysis entity under the same name
 * and type, so a by-name mapping between the two covers each field; a field added to one side must
 * be added to the other too.
 */
using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerWorkOrderRecordAnalysisDto : EntityDto<Guid>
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

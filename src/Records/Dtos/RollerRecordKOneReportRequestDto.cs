/*
 * Request for a report over one road and one layer, between StartK and EndK.
 */
using System;
using Zalvotia.Ics.Roller.Enums;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerRecordKOneReportRequestDto
{
    public Guid RoadId { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public double StartK { get; set; }

    public double EndK { get; set; }
}

/*
 * Output for work order roads, with Lanes, Path and Path2 as arrays where RollerWorkOrderRoad
 * keeps strings, so mapping from the entity has to parse them; each Path or Path2 entry is one
 * double array.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class RollerWorkOrderRoadDto : EntityDto<Guid>
{
    public Guid WorkOrderId { get; set; }

    public int Index { get; set; }

    public double K { get; set; }

    public string Name { get; set; }

    public int StartPile { get; set; }

    public double EmergencyLane { get; set; }

    public double[] Lanes { get; set; }

    public List<double[]> Path { get; set; }

    public List<double[]> Path2 { get; set; }
}

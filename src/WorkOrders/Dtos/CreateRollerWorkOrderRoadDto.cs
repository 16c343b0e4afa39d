/*
 * Create input for work order roads; Lanes, Path and Path2 arrive as arrays, while
 * RollerWorkOrderRoad keeps them as strings, so they must be converted to JSON text before they
 * are stored.
 */
using System;
using System.Collections.Generic;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class CreateRollerWorkOrderRoadDto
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

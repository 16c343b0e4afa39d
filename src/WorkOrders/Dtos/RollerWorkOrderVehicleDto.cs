/*
 * Output linking a vehicle to a work order; the pair of ids is all it holds.
 */
using System;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class RollerWorkOrderVehicleDto
{
    public Guid WorkOrderId { get; set; }

    public Guid VehicleId { get; set; }
}

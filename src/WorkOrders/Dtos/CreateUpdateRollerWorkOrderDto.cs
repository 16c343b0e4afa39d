/*
 * Create and update input for work orders: a code, a name and a road id.
 */
using System;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class CreateUpdateRollerWorkOrderDto
{
    public string Code { get; set; }

    public string Name { get; set; }

    public Guid RoadId { get; set; }
}

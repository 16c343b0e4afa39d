/*
 * Work order output; besides the entity's fields it carries RoadName, which RollerWorkOrder has no
 * field for.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

public class RollerWorkOrderDto : EntityDto<Guid>
{
    public string Code { get; set; }

    public string Name { get; set; }

    public Guid RoadId { get; set; }

    public string RoadName { get; set; }
}

/*
 * Audited, soft-deletable work order aggregate holding a code, a name and the id of one road.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrder : FullAuditedAggregateRoot<Guid>
{
    public string Code { get; set; }

    public string Name { get; set; }

    public Guid RoadId { get; set; }
}

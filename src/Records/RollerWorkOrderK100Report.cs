/*
 * Audited, soft-deletable aggregate that holds one K value against a work order id.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderK100Report : FullAuditedAggregateRoot<Guid>
{
    public Guid WorkOrderId { get; set; }

    public double K { get; set; }
}

using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.WorkOrders;

/// <summary>
/// Links a vehicle to a work order; the two ids together are the key.
/// </summary>
public class RollerWorkOrderVehicle : FullAuditedEntity
{
    public Guid WorkOrderId { get; set; }

    public Guid VehicleId { get; set; }
}

/*
 * A named vehicle model that EngineeringVehicle.ModelId points to.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Bases;

public class EngineeringVehicleModel : FullAuditedAggregateRoot<Guid>
{
    public string Name { get; set; }
}

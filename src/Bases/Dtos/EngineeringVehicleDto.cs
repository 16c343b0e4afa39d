/*
 * Output shape of a vehicle. ModelName is extra, since EngineeringVehicle stores only ModelId.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class EngineeringVehicleDto : EntityDto<Guid>
{
    public string Code { get; set; }

    public Guid ModelId { get; set; }

    public string ModelName { get; set; }
}

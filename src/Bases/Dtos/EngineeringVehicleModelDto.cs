/*
 * Output shape of a vehicle model: its Id and name only.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class EngineeringVehicleModelDto : EntityDto<Guid>
{
    public string Name { get; set; }
}

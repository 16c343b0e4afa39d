/*
 * Input for creating or updating a vehicle: its code and model id.
 */
using System;

namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class CreateUpdateEngineeringVehicleDto
{
    public string Code { get; set; }

    public Guid ModelId { get; set; }
}

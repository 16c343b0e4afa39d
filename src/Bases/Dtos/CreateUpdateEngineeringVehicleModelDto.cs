/*
 * Input for creating or updating a vehicle model, holding only its name.
 */
namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class CreateUpdateEngineeringVehicleModelDto
{
    public string Name { get; set; }
}

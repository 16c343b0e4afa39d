/*
 * Input for a road, with the same editable fields as RollerRoad. Lanes, Path and Path2 arrive as
 * raw strings.
 */
namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class CreateUpdateRollerRoadDto
{
    public string Name { get; set; }

    public int StartPile { get; set; }

    public double GreenBeltWidth { get; set; }

    public string Lanes { get; set; }

    public double EmergencyLane { get; set; }

    public string Path { get; set; }

    public string Path2 { get; set; }
}

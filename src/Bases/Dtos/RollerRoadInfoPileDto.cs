/*
 * A chainage label of a road and the point it is drawn at.
 */
namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class RollerRoadInfoPileDto
{
    public string Label { get; set; }

    public double[] Position { get; set; }
}

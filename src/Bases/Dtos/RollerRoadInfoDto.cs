using System.Collections.Generic;

namespace Zalvotia.Ics.Roller.Bases.Dtos;

/// <summary>
/// A road decoded for the map, with a chainage label every 10 path points.
/// </summary>
public class RollerRoadInfoDto
{
    public double GreenBeltWidth { get; set; }

    public string GreenBeltColor { get; set; }

    public double[] Lanes { get; set; }

    public double EmergencyLane { get; set; }

    public List<RollerRoadInfoPileDto> Piles { get; set; }

    public List<double[]> Path { get; set; }

    public List<double[]> Path2 { get; set; }
}

/*
 * Output shape of a road. Lanes, Path and Path2 stay as stored strings, and GetInfoAsync gives the
 * decoded form.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Bases.Dtos;

public class RollerRoadDto : EntityDto<Guid>
{
    public string Name { get; set; }

    public int StartPile { get; set; }

    public double GreenBeltWidth { get; set; }

    public string Lanes { get; set; }

    public double EmergencyLane { get; set; }

    public string Path { get; set; }

    public string Path2 { get; set; }
}

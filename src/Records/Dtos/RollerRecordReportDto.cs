namespace Zalvotia.Ics.Roller.Records.Dtos;

/// <summary>
/// One 10 m row of the along-road report: lane scores on each side of the road line and the peak temperature.
/// </summary>
public class RollerRecordReportDto
{
    public double K { get; set; }

    public double Up1 { get; set; }

    public double Up2 { get; set; }

    public double Up3 { get; set; }

    public double Up4 { get; set; }

    public double Down1 { get; set; }

    public double Down2 { get; set; }

    public double Down3 { get; set; }

    public double Down4 { get; set; }

    public double Temperature { get; set; }
}

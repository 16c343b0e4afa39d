namespace Zalvotia.Ics.Roller.Records.Dtos;

/// <summary>
/// The temperature (T) and speed (S) thresholds and slopes that a device works with.
/// </summary>
public class RollerRecordTempSettingDto
{
    public double TV1 { get; set; }

    public double TV2 { get; set; }

    public double TV3 { get; set; }

    public double TK1 { get; set; }

    public double TK2 { get; set; }

    public double Temperature { get; set; }

    public double SV1 { get; set; }

    public double SV2 { get; set; }

    public double SV3 { get; set; }

    public double SK1 { get; set; }

    public double SK2 { get; set; }

    public double Speed { get; set; }
}

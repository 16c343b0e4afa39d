namespace Zalvotia.Ics.Roller.Enums;

/// <summary>
/// The mode a device records in, and the kind of a recorded event.
/// </summary>
public enum RollerWorkOrderRecordType
{
    Temp,
    Normal,
    Slide,
    Defending,
    WireMark,
    T,
    CY,
    FY,
    ZengYa
}

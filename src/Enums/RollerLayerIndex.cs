namespace Zalvotia.Ics.Roller.Enums;

/// <summary>
/// The paving layer a device works on; Disabled keeps a device's layer as it is, All matches every layer.
/// </summary>
public enum RollerLayerIndex
{
    Disabled = -1,
    All = 0,
    Layer1 = 1,
    Layer2 = 2,
    Layer3 = 3
}

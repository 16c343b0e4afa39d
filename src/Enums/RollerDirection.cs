/*
 * A direction of travel. Forward is 0, so an unset value reads as Forward.
 */
namespace Zalvotia.Ics.Roller.Enums;

public enum RollerDirection
{
    Forward,
    Backward,
    Up,
    Down
}

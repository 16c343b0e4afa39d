/*
 * Kinds of work order device; the members are numbered from zero in declared order, so inserting
 * one renumbers those after it.
 */
namespace Zalvotia.Ics.Roller.WorkOrders;

public enum RollerDeviceType
{
    Temp,
    NewTemp,
    RoadCamera,
    TemperatureSensor
}

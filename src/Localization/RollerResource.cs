/*
 * An empty type that serves only as a localization resource key.
 */
namespace Zalvotia.Ics.Roller.Localization;

public class RollerResource
{
}

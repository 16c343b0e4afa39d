/*
 * Repository of RollerWorkOrderVehicle links, which have no single key type, so the repository
 * takes no key argument.
 */
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderVehicleRepository : IRepository<RollerWorkOrderVehicle>
{
}

/*
 * EF Core repository for vehicles over RollerDbContext. It inherits ABP's generic operations and
 * adds none.
 */
using System;
using Zalvotia.Ics.Roller.Bases;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreEngineeringVehicleRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, EngineeringVehicle, Guid>(dbContext), IEngineeringVehicleRepository
{
}

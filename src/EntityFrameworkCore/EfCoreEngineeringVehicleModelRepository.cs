/*
 * EF Core repository for vehicle models over RollerDbContext. It inherits ABP's generic operations
 * and adds none.
 */
using System;
using Zalvotia.Ics.Roller.Bases;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreEngineeringVehicleModelRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, EngineeringVehicleModel, Guid>(dbContext), IEngineeringVehicleModelRepository
{
}

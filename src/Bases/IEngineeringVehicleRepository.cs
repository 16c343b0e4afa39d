/*
 * Vehicle repository with only ABP's generic, Guid-keyed operations.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Bases;

public interface IEngineeringVehicleRepository : IRepository<EngineeringVehicle, Guid>
{
}

/*
 * CRUD contract for vehicle models, paged and sorted, with one DTO for create and update.
 */
using System;
using Zalvotia.Ics.Roller.Bases.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Bases;

public interface IEngineeringVehicleModelAppService : ICrudAppService<EngineeringVehicleModelDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateEngineeringVehicleModelDto, CreateUpdateEngineeringVehicleModelDto>
{
}

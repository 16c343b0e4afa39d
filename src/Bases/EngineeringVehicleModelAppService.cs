/*
 * Serves create, read, update, delete and paged listing of engineering vehicle models entirely
 * through ABP's CrudAppService, with no custom mapping or queries. The class only supplies the
 * repository and the permission names the base class checks.
 */
using Zalvotia.Ics.Roller.Bases.Dtos;
using System;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Bases;

public class EngineeringVehicleModelAppService : CrudAppService<EngineeringVehicleModel, EngineeringVehicleModelDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateEngineeringVehicleModelDto, CreateUpdateEngineeringVehicleModelDto>
	,IEngineeringVehicleModelAppService
{
	private readonly IEngineeringVehicleModelRepository _repository;

	/// <summary>
	/// Reads need the base permission; create, update and delete each need a child permission.
	/// </summary>
	protected override string GetPolicyName { get; set; } = "Roller.EngineeringVehicleModel";
	protected override string GetListPolicyName { get; set; } = "Roller.EngineeringVehicleModel";
	protected override string CreatePolicyName { get; set; } = "Roller.EngineeringVehicleModel.Create";
	protected override string UpdatePolicyName { get; set; } = "Roller.EngineeringVehicleModel.Update";
	protected override string DeletePolicyName { get; set; } = "Roller.EngineeringVehicleModel.Delete";


	public EngineeringVehicleModelAppService(IEngineeringVehicleModelRepository repository) : base(repository)
	{
		_repository = repository;
	}
}

/*
 * Serves create, read, update, delete and paged listing of engineering vehicles through ABP's
 * CrudAppService, which does the repository work and permission checks using the policy names set
 * here. The one custom step runs when a page of vehicles is mapped for a list: it looks up each
 * vehicle's model in the model repository and adds that model's name to the result.
 */
using Zalvotia.Ics.Roller.Bases.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Bases;

public class EngineeringVehicleAppService : CrudAppService<EngineeringVehicle, EngineeringVehicleDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateEngineeringVehicleDto, CreateUpdateEngineeringVehicleDto>
	,IEngineeringVehicleAppService
{
	private readonly IEngineeringVehicleRepository _repository;
    private readonly IEngineeringVehicleModelRepository _engineeringVehicleModelRepository;

    /// <summary>
    /// Get and list share one read permission. Create, update and delete each need their own child
    /// permission, which the base class checks before the operation runs.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.EngineeringVehicle";
	protected override string GetListPolicyName { get; set; } = "Roller.EngineeringVehicle";
	protected override string CreatePolicyName { get; set; } = "Roller.EngineeringVehicle.Create";
	protected override string UpdatePolicyName { get; set; } = "Roller.EngineeringVehicle.Update";
	protected override string DeletePolicyName { get; set; } = "Roller.EngineeringVehicle.Delete";

	public EngineeringVehicleAppService(IEngineeringVehicleRepository repository, IEngineeringVehicleModelRepository engineeringVehicleModelRepository) : base(repository)
	{
		_repository = repository;
		_engineeringVehicleModelRepository = engineeringVehicleModelRepository;
	}

    /// <summary>
    /// Loads every model once per page rather than once per vehicle, then matches on ModelId in
    /// memory. A vehicle whose ModelId matches no model keeps whatever ModelName the base mapping
    /// produced.
    /// </summary>
    protected override async Task<List<EngineeringVehicleDto>> MapToGetListOutputDtosAsync(List<EngineeringVehicle> entities)
    {
        var models = await _engineeringVehicleModelRepository.GetListAsync();

        var result = await base.MapToGetListOutputDtosAsync(entities);
        foreach (var dto in result)
        {
            var model = models.FirstOrDefault(x => x.Id == dto.ModelId);
            if(model != null)
            {
                dto.ModelName = model.Name;
            }
        }
        return result;
    }
}

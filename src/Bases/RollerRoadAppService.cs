/*
 * Serves CRUD operations for roller roads through the ABP base service, each guarded by a
 * permission policy, and adds two reads. One returns every road unpaged. The other turns a road's
 * stored JSON path strings into coordinate arrays and builds chainage-labelled markers along the
 * first path.
 */
using Zalvotia.Ics.Roller.Bases.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Json;

namespace Zalvotia.Ics.Roller.Bases;

public class RollerRoadAppService(IRollerRoadRepository repository, ILocalEventBus localEventBus, IJsonSerializer jsonSerializer) : CrudAppService<
        RollerRoad,
        RollerRoadDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateUpdateRollerRoadDto,
        CreateUpdateRollerRoadDto>(repository),
    IRollerRoadAppService
{
    private readonly IRollerRoadRepository _repository = repository;
    private readonly ILocalEventBus _localEventBus = localEventBus;
    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;


    /// <summary>
    /// Get and GetList share one policy, so any user allowed to read a single road may also list
    /// them all.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.RollerRoad";
    protected override string GetListPolicyName { get; set; } = "Roller.RollerRoad";
    protected override string CreatePolicyName { get; set; } = "Roller.RollerRoad.Create";
    protected override string UpdatePolicyName { get; set; } = "Roller.RollerRoad.Update";
    protected override string DeletePolicyName { get; set; } = "Roller.RollerRoad.Delete";


    /// <summary>
    /// Checks the list policy itself, then loads the whole table with no paging and maps it through
    /// the base service's list mapping.
    /// </summary>
    public async Task<List<RollerRoadDto>> GetAllListAsync()
    {
        await CheckGetListPolicyAsync();

        var list = await _repository.GetListAsync();
        return await MapToGetListOutputDtosAsync(list);
    }

    /// <summary>
    /// GetAsync runs the Get permission check and loads the road before any JSON is parsed.
    /// </summary>
    public virtual async Task<RollerRoadInfoDto> GetInfoAsync(Guid id)
    {
        var rollerRoadDto = await GetAsync(id);

        // A null Path or Path2 stays an empty list, so a road with no Path yields no pile markers.
        List<double[]> path = [], path2 = [];
        if (rollerRoadDto.Path != null)
            path = _jsonSerializer.Deserialize<List<double[]>>(rollerRoadDto.Path);
        if (rollerRoadDto.Path2 != null)
            path2 = _jsonSerializer.Deserialize<List<double[]>>(rollerRoadDto.Path2);

        List<RollerRoadInfoPileDto> pileList = [];
        if (path.Count > 0)
            for (var i = 0; i < path.Count; i += 10)
            {
                // Markers fall on every tenth path point, and each step of i adds one pile unit.
                // With integer values, StartPile 12340 and i 10 give pile 1244 and the label
                // K12+440.
                var pile = rollerRoadDto.StartPile / 10 + i;
                pileList.Add(new RollerRoadInfoPileDto
                {
                    Label =
                        "K" + pile / 100 + "+" + (1000 + (pile % 100) * 10).ToString()[1..],
                    Position = path[i]
                });
            }

        return new RollerRoadInfoDto
        {
            GreenBeltWidth = rollerRoadDto.GreenBeltWidth,
            GreenBeltColor = "#93CE07",
            Lanes = _jsonSerializer.Deserialize<double[]>(rollerRoadDto.Lanes),
            EmergencyLane = rollerRoadDto.EmergencyLane,
            Piles = pileList,
            Path = path,
            Path2 = path2
        };
    }

    private List<double[]> GetPath(int startPile, string str)
    {
        return _jsonSerializer.Deserialize<List<double[]>>(str);
    }
}

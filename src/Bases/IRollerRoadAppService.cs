/*
 * Road CRUD, plus an unpaged list of every road and the decoded map form of one road.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Bases;

public interface IRollerRoadAppService : ICrudAppService<RollerRoadDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateRollerRoadDto, CreateUpdateRollerRoadDto>
{
    /// <summary>
    /// Unlike GetListAsync, this takes no paging input and returns a plain list.
    /// </summary>
    Task<List<RollerRoadDto>> GetAllListAsync();

    Task<RollerRoadInfoDto> GetInfoAsync(Guid id);
}

/*
 * Contract for alarm settings: paged CRUD, plus GetAllListAsync, an unpaged list filtered by work
 * order and layer.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Alarms;

public interface IRollerAlarmSettingAppService : ICrudAppService<RollerAlarmSettingDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateRollerAlarmSettingDto, CreateUpdateRollerAlarmSettingDto>
{
    Task<ListResultDto<RollerAlarmSettingDto>> GetAllListAsync(RollerAlarmSettingRequestDto input);
}

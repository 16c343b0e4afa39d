/*
 * Contract for alarm records: paged CRUD with the filtered request, plus CloseAsync.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Alarms;

public interface IRollerAlarmRecordAppService : ICrudAppService<RollerAlarmRecordDto, Guid, RollerAlarmRecordPagedAndSortedResultRequestDto, CreateUpdateRollerAlarmRecordDto, CreateUpdateRollerAlarmRecordDto>
{
    /// <summary>
    /// Takes the record's id and the closing fields, and returns the record as a DTO.
    /// </summary>
    Task<RollerAlarmRecordDto> CloseAsync(Guid id, CloseRollerAlarmRecordDto input);
}

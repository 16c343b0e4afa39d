/*
 * Application service contract that lists a work order's records within an optional time window
 * and reports its start, end and seconds; under AbpAspNetCoreMvcModule's routing these are a GET
 * with the request in the query string and GET …/work-info/{workOrderId}.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Records.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerRecordAppService : IApplicationService
{
    Task<List<RollerRecordDto>> GetListAsync(RollerRecordRequestDto input);

    Task<RollerRecordWorkInfoDto> GetWorkInfoAsync(Guid workOrderId);
}

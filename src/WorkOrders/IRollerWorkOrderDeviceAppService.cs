/*
 * CRUD contract for work order devices whose list requests name a work order, plus an unpaged list
 * by work order id, temperature and speed settings looked up by device number (and for
 * GetSettingAsync also by layer and record type), and a batch update for one work order.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderDeviceAppService : ICrudAppService<RollerWorkOrderDeviceDto, Guid, RollerWorkOrderDevicePagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderDeviceDto, CreateUpdateRollerWorkOrderDeviceDto>
{
    Task<ListResultDto<RollerWorkOrderDeviceDto>> GetAllListAsync(Guid workOrderId);

    /// <summary>
    /// deviceNo does not end in Id, so the conventional routing reads it from the query string: GET
    /// …/temp-setting?deviceNo=….
    /// </summary>
    Task<RollerRecordTempSettingDto> GetTempSettingAsync(string deviceNo);

    Task<RollerRecordTempSettingDto> GetSettingAsync(string deviceNo, RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType);

    /// <summary>
    /// The name starts with no verb prefix, so the conventional routing serves it as POST
    /// …/batch-update and reads the DTO from the JSON body.
    /// </summary>
    Task BatchUpdateAsync(BatchUpdateRollerWorkOrderDeviceDto input);
}

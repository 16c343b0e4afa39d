/*
 * Serves CRUD and list endpoints for the devices of a roller work order and turns a device's
 * setting into temperature and speed breakpoints. Paged and full lists are filtered by work order
 * id, sorted by Index by default and given each device's last record by one shared mapping step.
 * GetTempSettingAsync and GetSettingAsync look a device up by number, take its work order, layer
 * and record type, and fetch the matching setting; GetSettingAsync can first switch the device to
 * a requested layer and record type. BatchUpdateAsync sets one layer index on every device of a
 * work order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderDeviceAppService(
    IRollerWorkOrderDeviceRepository repository,
    IRollerWorkOrderRecordRepository workOrderRecordRepository,
    IRollerAlarmSettingRepository settingRepository
)
    : CrudAppService<RollerWorkOrderDevice, RollerWorkOrderDeviceDto, Guid,
            RollerWorkOrderDevicePagedAndSortedResultRequestDto, CreateUpdateRollerWorkOrderDeviceDto,
            CreateUpdateRollerWorkOrderDeviceDto>(repository),
        IRollerWorkOrderDeviceAppService
{
    /// <summary>
    /// Narrows the base query to the devices of input.WorkOrderId, so paged results never mix work
    /// orders.
    /// </summary>
    protected override async Task<IQueryable<RollerWorkOrderDevice>> CreateFilteredQueryAsync(
        RollerWorkOrderDevicePagedAndSortedResultRequestDto input)
    {
        return (await base.CreateFilteredQueryAsync(input))
            .Where(x => x.WorkOrderId == input.WorkOrderId);
    }

    /// <summary>
    /// The final OrderBy makes Index the sort key, so devices come back in their stored sequence
    /// order.
    /// </summary>
    protected override IQueryable<RollerWorkOrderDevice> ApplyDefaultSorting(IQueryable<RollerWorkOrderDevice> query)
    {
        return base.ApplyDefaultSorting(query).OrderBy(x => x.Index);
    }

    /// <summary>
    /// Maps entities as the base class does, then looks up the latest record for each device
    /// number, with one awaited lookup per item. Items without a record keep LastRecord unset.
    /// </summary>
    protected override async Task<List<RollerWorkOrderDeviceDto>> MapToGetListOutputDtosAsync(
        List<RollerWorkOrderDevice> entities)
    {
        var items = await base.MapToGetListOutputDtosAsync(entities);

        foreach (var item in items)
        {
            var lastRecord = await workOrderRecordRepository.GetCacheAsync(item.DeviceNo);
            if (lastRecord != null) item.LastRecord = ObjectMapper.Map<RollerWorkOrderRecord, RollerWorkOrderRecordDto>(lastRecord);
        }

        return items;
    }

    /// <summary>
    /// Returns every device of the work order without paging. It runs the same list permission
    /// check, filter, Index ordering and last-record step as the paged list.
    /// </summary>
    public virtual async Task<ListResultDto<RollerWorkOrderDeviceDto>> GetAllListAsync(Guid workOrderId)
    {
        await CheckGetListPolicyAsync();

        var queryable = await Repository.GetQueryableAsync();
        queryable = queryable.Where(x => x.WorkOrderId == workOrderId);

        queryable = ApplyDefaultSorting(queryable);


        var entities = await repository.AsyncExecuter.ToListAsync(queryable);
        return new ListResultDto<RollerWorkOrderDeviceDto>(
            await MapToGetListOutputDtosAsync(entities)
        );
    }

    /// <summary>
    /// Uses the layer and record type already stored on the device rather than taking them as
    /// arguments, then derives breakpoints from the matching setting. An unknown device or a
    /// missing setting yields an empty DTO.
    /// </summary>
    public virtual async Task<RollerRecordTempSettingDto> GetTempSettingAsync(string deviceNo)
    {
        var device = await repository.GetCacheAsync(deviceNo);
        if (device != null)
        {
            var layerIndex = device.CurrentLayerIndex;
            var recordType = device.RecordType;
            if (layerIndex != RollerLayerIndex.Disabled)
            {
                if (device.CurrentLayerIndex != layerIndex || device.RecordType != recordType)
                {
                    device.CurrentLayerIndex = layerIndex;
                    device.RecordType = recordType;
                    device.DeviceType = recordType == RollerWorkOrderRecordType.Temp
                        ? RollerDeviceType.Temp
                        : RollerDeviceType.NewTemp;

                    await repository.UpdateAsync(device, false);
                }
            }


            var speedSetting = await settingRepository.GetCacheAsync(device.WorkOrderId, device.CurrentLayerIndex,
                device.RecordType);
            if (speedSetting != null)
            {
                // 温度标签
                double layercTv1Base = 50; // 温度V基本值
                double layercTv3Range =
                    10; // 温度报警值,10度不够设置10度差，理论可以用PID1 * 3来设置
                double layercTv1 = 0; // 温度V1，温度基本值
                double layercTv2 = 0; // 温度V2，温度基本值+温度报警值
                double layercTv3 = 0; // 温度V3，温度设置值+温度报警值
                // Temperature breakpoints are only set at or above the base of 50. Below it all
                // three stay 0, and TK1 and TK2 fall to 0 through the zero-denominator guards.
                // Example: Temperature 80 gives TV1 50, TV2 60 and TV3 90.
                if (speedSetting.Temperature >= layercTv1Base)
                {
                    layercTv1 = layercTv1Base;
                    layercTv2 = layercTv1 + layercTv3Range;
                    layercTv3 = speedSetting.Temperature + layercTv3Range;
                }

                // 转速标签
                double layercSv1Range = 1; // 转速范围值
                double layercSv1 = 0; // 转速值1
                double layercSv2 = 0; // 转速值2
                double layercSv3 = 0; // 转速值3
                // Speed breakpoints need a Speed above 1. Example: Speed 5 gives SV1 4, SV2 10 and
                // SV3 11.
                if (speedSetting.Speed > layercSv1Range)
                {
                    layercSv1 = speedSetting.Speed - layercSv1Range;
                    layercSv2 = speedSetting.Speed * 2;
                    layercSv3 = layercSv2 + layercSv1Range;
                }

                // TK1 measures how far the set temperature lies past TV1, in units of the TV1 to
                // TV2 span. TK2 is the range divided by the TV2 to TV3 span. For Temperature 80
                // that gives TK1 3 and TK2 10/30. With Speed 5, SK1 is (5-4)/(10-4) = 1/6 and SK2
                // is 1/1 = 1, because SV3 minus SV2 is always the range of 1 when the branch runs.
                return new RollerRecordTempSettingDto()
                {
                    TV1 = layercTv1, // 温度V0值
                    TV2 = layercTv2, // 温度V1值
                    TV3 = layercTv3, // 温度V2实际值
                    TK1 = layercTv2 - layercTv1 != 0 ? (speedSetting.Temperature - layercTv1) / (layercTv2 - layercTv1) : 0,
                    TK2 = layercTv3 - layercTv2 != 0 ? layercTv3Range / (layercTv3 - layercTv2) : 0, // 温度K2值

                    Temperature = speedSetting.Temperature,

                    SV1 = layercSv1, // 转速V0值
                    SV2 = layercSv2, // 转速V1值
                    SV3 = layercSv3, // 转速V2实际值
                    SK1 = layercSv2 - layercSv1 != 0 ? (speedSetting.Speed - layercSv1) / (layercSv2 - layercSv1) : 0,
                    SK2 = layercSv3 - layercSv2 != 0 ? layercSv1Range / (layercSv3 - layercSv2) : 0, // 转速K2值

                    Speed = speedSetting.Speed
                };
            }
        }

        return new RollerRecordTempSettingDto();
    }

    /// <summary>
    /// Works like GetTempSettingAsync, except that the caller chooses the layer and record type and
    /// the temperature base is 40. Passing Disabled keeps the device's stored layer and record
    /// type.
    /// </summary>
    public virtual async Task<RollerRecordTempSettingDto> GetSettingAsync(string deviceNo,
        RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType)
    {
        var device = await repository.GetCacheAsync(deviceNo);
        if (device != null)
        {
            if (layerIndex != RollerLayerIndex.Disabled)
            {
                // Writes only when a value changes. With autoSave false, the save is left to the
                // surrounding unit of work. The record type also picks the device type: Temp maps
                // to Temp, and every other type maps to NewTemp.
                if (device.CurrentLayerIndex != layerIndex || device.RecordType != recordType)
                {
                    device.CurrentLayerIndex = layerIndex;
                    device.RecordType = recordType;
                    device.DeviceType = recordType == RollerWorkOrderRecordType.Temp
                        ? RollerDeviceType.Temp
                        : RollerDeviceType.NewTemp;

                    await repository.UpdateAsync(device, false);
                }
            }


            // The lookup reads the device's fields, which after the update equal the requested
            // values unless layerIndex was Disabled.
            var speedSetting = await settingRepository.GetCacheAsync(device.WorkOrderId, device.CurrentLayerIndex,
                device.RecordType);
            // A setting below 40 degrees returns an empty DTO, so the inner temperature check
            // always passes here. Example: Temperature 40 gives TV1 40, TV2 50 and TV3 50, so TK1
            // is 0/10 = 0 and TK2 hits the zero guard and is 0.
            if (speedSetting != null && speedSetting.Temperature >= 40)
            {
                // 温度标签
                double layercTv1Base = 40; // 温度V基本值
                double layercTv3Range =
                    10; // 温度报警值,10度不够设置10度差，理论可以用PID1 * 3来设置
                double layercTv1 = 0; // 温度V1，温度基本值
                double layercTv2 = 0; // 温度V2，温度基本值+温度报警值
                double layercTv3 = 0; // 温度V3，温度设置值+温度报警值
                if (speedSetting.Temperature >= layercTv1Base)
                {
                    layercTv1 = layercTv1Base;
                    layercTv2 = layercTv1 + layercTv3Range;
                    layercTv3 = speedSetting.Temperature + layercTv3Range;
                }

                // 转速标签
                double layercSv1Range = 1; // 转速范围值
                double layercSv1 = 0; // 转速值1
                double layercSv2 = 0; // 转速值2
                double layercSv3 = 0; // 转速值3
                // Unlike GetTempSettingAsync, speed breakpoints here need a Speed of at least 40.
                // Speed 50 gives SV1 49, SV2 100, SV3 101 and SK1 1/51.
                if (speedSetting.Speed >= 40)
                {
                    layercSv1 = speedSetting.Speed - layercSv1Range;
                    layercSv2 = speedSetting.Speed * 2;
                    layercSv3 = layercSv2 + layercSv1Range;
                }

                return new RollerRecordTempSettingDto()
                {
                    TV1 = layercTv1, // 温度V0值
                    TV2 = layercTv2, // 温度V1值
                    TV3 = layercTv3, // 温度V2实际值
                    TK1 = layercTv2 - layercTv1 != 0 ? (speedSetting.Temperature - layercTv1) / (layercTv2 - layercTv1) : 0, // 温度K1值
                    TK2 = layercTv3 - layercTv2 != 0 ? layercTv3Range / (layercTv3 - layercTv2) : 0, // 温度K2值
                    Temperature = speedSetting.Temperature,

                    SV1 = layercSv1, // 转速V0值
                    SV2 = layercSv2, // 转速V1值
                    SV3 = layercSv3, // 转速V2实际值
                    SK1 = layercSv2 - layercSv1 != 0 ? (speedSetting.Speed - layercSv1) / (layercSv2 - layercSv1) : 0, // 转速K1值
                    SK2 = layercSv3 - layercSv2 != 0 ? layercSv1Range / (layercSv3 - layercSv2) : 0, // 转速K2值
                    Speed = speedSetting.Speed
                };
            }
        }

        return new RollerRecordTempSettingDto();
    }

    /// <summary>
    /// Sets input.CurrentLayerIndex on every device of input.WorkOrderId after the update
    /// permission check. A work order with no devices changes nothing.
    /// </summary>
    public virtual async Task BatchUpdateAsync(BatchUpdateRollerWorkOrderDeviceDto input)
    {
        await CheckUpdatePolicyAsync();

        var devices = await Repository.GetListAsync(x => x.WorkOrderId == input.WorkOrderId);
        foreach (var rollerWorkOrderDevice in devices)
        {
            rollerWorkOrderDevice.CurrentLayerIndex = input.CurrentLayerIndex;
            // autoSave true saves each device as it is updated, so there is one write per device.
            await repository.UpdateAsync(rollerWorkOrderDevice, true);
        }
    }
}

/*
 * Serves a work order's recorded positions and its timing figures. GetListAsync reads the records
 * for a time window and replaces the device number of each matching record with the name of that
 * work-order device, soft-deleted devices included. It then maps the records to DTOs.
 * GetWorkInfoAsync asks the record repository separately for the start time, end time and working
 * seconds.
 */
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Data;

namespace Zalvotia.Ics.Roller.Records;

public class RollerRecordAppService : RollerAppService , IRollerRecordAppService
{
    private readonly IDataFilter _dataFilter;
    private readonly IRollerWorkOrderRecordRepository _workOrderRecordRepository;
    private readonly IRollerWorkOrderDeviceRepository _workOrderDeviceRepository;
    private readonly IRollerWorkOrderRepository _workOrderRepository;

    public RollerRecordAppService(IDataFilter dataFilter,
         IRollerWorkOrderRecordRepository workOrderRecordRepository,
         IRollerWorkOrderDeviceRepository workOrderDeviceRepository,
         IRollerWorkOrderRepository workOrderRepository)
    {
        _dataFilter = dataFilter;
        _workOrderRecordRepository = workOrderRecordRepository;
        _workOrderDeviceRepository = workOrderDeviceRepository;
        _workOrderRepository = workOrderRepository;
    }

    public virtual async Task<List<RollerRecordDto>> GetListAsync(RollerRecordRequestDto input)
    {
        //判断作业单
        var workOrder = await _workOrderRepository.GetAsync(input.WorkOrderId);
        // With no records, the device lookup is skipped and an empty list is returned.
        var records = await _workOrderRecordRepository.GetListAsync(input.WorkOrderId, input.StartTime, input.EndTime, true);
        if (records == null || records.Count < 1)
        { return new List<RollerRecordDto>(); }
        // The soft-delete filter is off only inside this block, so records from devices since
        // soft-deleted still get a name; the filter comes back on when the using block ends.
        using (_dataFilter.Disable<ISoftDelete>())
        {
            var devices = await _workOrderDeviceRepository.GetQueryableAsync();
            var userDevices = await _workOrderDeviceRepository.AsyncExecuter.ToListAsync(devices.Where(x => x.WorkOrderId == input.WorkOrderId));
            if (userDevices != null && userDevices.Count > 0)
            {
                foreach (var device in userDevices)
                {
                    // Records whose number matches no device of the work order keep their device
                    // number.
                    foreach (var item in records.Where(x => x.DeviceNo == device.DeviceNo).ToList())
                    {
                        // The records are changed in memory only: each shows its device's name.
                        item.DeviceNo = device.Name;
                    }
                }
            }

        }
        // The output keeps the repository's record order, one DTO per record.
        return records.Select(item => new RollerRecordDto()
        {
            DeviceNo = item.DeviceNo,
            RecordTime = item.RecordTime,
            Lat = item.Lat,
            Lng = item.Lng,
            Speed = item.Speed,
            Direction = item.Direction,
            Temperature = item.Temperature
        }).ToList();
    }


    /// <summary>
    /// 获取记录作业信息
    /// </summary>
    /// <param name="workOrderId"></param>
    /// <returns></returns>
    public virtual async Task<RollerRecordWorkInfoDto> GetWorkInfoAsync(Guid workOrderId)
    {
        var dto = new RollerRecordWorkInfoDto();
        // A failure in the repository calls is passed on to the caller.
        try
        {
            // Each figure comes from its own repository query, and the queries are awaited one
            // after another.
            dto.StartTime = await _workOrderRecordRepository.GetStartTimeAsync(workOrderId);
            dto.EndTime = await _workOrderRecordRepository.GetEndTimeAsync(workOrderId);
            dto.WorkSecond = await _workOrderRecordRepository.GetWorkSecondAsync(workOrderId);
        }
        catch (Exception)
        {
            throw;
        }
        return dto;
    }
}

/*
 * Serves create, read, update, delete and list operations for roller alarm records through the ABP
 * CRUD base class, with each operation guarded by the permission names set below. List queries are
 * narrowed by optional filters from the request. List results are then filled in with a client
 * name from a cached lookup of the work-order device. CloseAsync records how an alarm was closed
 * on an existing record.
 */
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Alarms
{
    /// <summary>
    /// 滚筒报警记录 应用服务
    /// </summary>
    public class RollerAlarmRecordAppService : 
        CrudAppService<
            RollerAlarmRecord,
            RollerAlarmRecordDto,
            Guid,
            RollerAlarmRecordPagedAndSortedResultRequestDto,
            CreateUpdateRollerAlarmRecordDto,
            CreateUpdateRollerAlarmRecordDto>,
        IRollerAlarmRecordAppService
    {
        private readonly IRollerAlarmRecordRepository _repository;
        private readonly IRollerWorkOrderDeviceRepository _workOrderDeviceRepository;

        /// <summary>
        /// Get and list share one read permission, while create, update and delete each need their
        /// own.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "Roller.AlarmRecord";
        protected override string GetListPolicyName { get; set; } = "Roller.AlarmRecord";
        protected override string CreatePolicyName { get; set; } = "Roller.AlarmRecord.Create";
        protected override string UpdatePolicyName { get; set; } = "Roller.AlarmRecord.Update";
        protected override string DeletePolicyName { get; set; } = "Roller.AlarmRecord.Delete";

        public RollerAlarmRecordAppService(
            IRollerAlarmRecordRepository repository,
            IRollerWorkOrderDeviceRepository workOrderDeviceRepository)
            : base(repository)
        {
            _repository = repository;
            _workOrderDeviceRepository = workOrderDeviceRepository;
        }

        protected override async Task<IQueryable<RollerAlarmRecord>> CreateFilteredQueryAsync(RollerAlarmRecordPagedAndSortedResultRequestDto input)
        {
            // Each filter is added only when its input is set. The end bound adds one day and is
            // exclusive, so an end value at midnight keeps the whole end day. LayerIndex All skips
            // the layer filter. The sign of L gives direction: Forward keeps L >= 0 and Backward
            // keeps L < 0, and any other direction adds no filter.
            return (await base.CreateFilteredQueryAsync(input))
                .WhereIf(input.StartAlarmTime.HasValue, x => x.AlarmTime >= input.StartAlarmTime)
                .WhereIf(input.EndAlarmTime.HasValue, x => x.AlarmTime < input.EndAlarmTime.Value.AddDays(1))
                .WhereIf(input.LayerIndex != Enums.RollerLayerIndex.All, x => x.LayerIndex == input.LayerIndex)
                .WhereIf(input.Direction == Enums.RollerDirection.Forward, x => x.L >= 0)
                .WhereIf(input.Direction == Enums.RollerDirection.Backward, x => x.L < 0)
                .WhereIf(input.RecordType.HasValue, x => x.RecordType == input.RecordType)
                .WhereIf(input.AlarmType.HasValue, x => x.AlarmType == input.AlarmType)
                .WhereIf(input.DeviceId.HasValue, x => x.DeviceId == input.DeviceId.Value)
                ;
        }

        protected override async Task<List<RollerAlarmRecordDto>> MapToGetListOutputDtosAsync(List<RollerAlarmRecord> entities)
        {
            var result = await base.MapToGetListOutputDtosAsync(entities);
            foreach (var item in result)
            {
                // This makes one cache lookup per item, keyed by DeviceNo. When no device is
                // found, ClientName keeps whatever the base mapping gave.
                var device = await _workOrderDeviceRepository.GetCacheAsync(item.DeviceNo);
                if(device != null)
                {
                    item.ClientName = device.Name;
                }
            }
            return result;
        }
        public async Task<RollerAlarmRecordDto> CloseAsync(Guid id, CloseRollerAlarmRecordDto input)
        {
            // The update permission is checked before the record is loaded, so an unauthorized
            // call reads nothing.
            await CheckUpdatePolicyAsync();

            var entity =  await _repository.GetAsync(id);
            // The closing fields are copied from the input exactly as given, with no checks.
            entity.IsClosed = input.IsClosed;
            entity.CloserId = input.CloserId;
            entity.CloserName = input.CloserName;
            entity.CloseTime = input.CloseTime;
            entity.Reason = input.Reason;
            entity.TreatmentMethod = input.TreatmentMethod;
            entity.Result = input.Result;
            entity = await _repository.UpdateAsync(entity);
            // The single-item mapping is used here, so ClientName is not filled in as it is for
            // list results.
            return await MapToGetOutputDtoAsync(entity);
        }
    }
}

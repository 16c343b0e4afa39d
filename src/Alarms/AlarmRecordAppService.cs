/*
 * Exposes create, read, update, delete and paged listing of alarm records through the framework's
 * generic CRUD service. That service maps entities to DTOs and checks the permission named for
 * each operation before acting.
 */
using AutoMapper;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using System;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AutoMapper;

namespace Zalvotia.Ics.Roller.Alarms
{
    public class AlarmRecordAppService : CrudAppService<AlarmRecord, AlarmRecordDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateAlarmRecordDto, CreateUpdateAlarmRecordDto>, IAlarmRecordAppService
    {
        private readonly IAlarmRecordRepository _repository;

        /// <summary>
        /// Get and list share one read permission, while create, update and delete each need their
        /// own; the base service checks these names before the matching operation.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "Roller.AlarmRecord";
        protected override string GetListPolicyName { get; set; } = "Roller.AlarmRecord";
        protected override string CreatePolicyName { get; set; } = "Roller.AlarmRecord.Create";
        protected override string UpdatePolicyName { get; set; } = "Roller.AlarmRecord.Update";
        protected override string DeletePolicyName { get; set; } = "Roller.AlarmRecord.Delete";

        public AlarmRecordAppService(IAlarmRecordRepository repository)
            : base(repository)
        {
            _repository = repository;
        }
    }
}

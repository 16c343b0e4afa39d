/*
 * Provides generic CRUD over alarm settings, plus an unpaged lookup of every setting tied to one
 * work order. That lookup reuses the list permission and the base class's DTO mapping, so it
 * returns the same DTO shape as the paged listing.
 */
using AutoMapper;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AutoMapper;

namespace Zalvotia.Ics.Roller.Alarms
{
    public class AlarmSettingAppService : CrudAppService<AlarmSetting, AlarmSettingDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateAlarmSettingDto, CreateUpdateAlarmSettingDto>, IAlarmSettingAppService
    {
        private readonly IAlarmSettingRepository _repository;

        protected override string GetPolicyName { get; set; } = "Roller.AlarmSetting";
        protected override string GetListPolicyName { get; set; } = "Roller.AlarmSetting";
        protected override string CreatePolicyName { get; set; } = "Roller.AlarmSetting.Create";
        protected override string UpdatePolicyName { get; set; } = "Roller.AlarmSetting.Update";
        protected override string DeletePolicyName { get; set; } = "Roller.AlarmSetting.Delete";

        public AlarmSettingAppService(IAlarmSettingRepository repository)
            : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns all matches in one list, ignoring paging and sorting; an unknown work order id
        /// yields an empty list rather than an error.
        /// </summary>
        public virtual async Task<ListResultDto<AlarmSettingDto>> GetAllListAsync(Guid workOrderId)
        {
            // Checked before querying, so a caller without the read permission gets no data.
            await CheckGetListPolicyAsync();

            var list = await _repository.AsyncExecuter.ToListAsync(_repository.Where(x => x.WorkOrderId == workOrderId));
            return new ListResultDto<AlarmSettingDto>(
               await MapToGetListOutputDtosAsync(list)
               );
        }
    }
}

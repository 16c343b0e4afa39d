/*
 * Serves create, read, update and delete for roller alarm settings through ABP's CrudAppService,
 * with each operation checked against a permission policy. The base maps entities to DTOs, and the
 * overrides then fill each DTO's WorkOrderName from the work order repository. GetAllListAsync
 * adds an unpaged lookup filtered by work order and layer that goes through the same list mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.Application.Services;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Alarms;

public class RollerAlarmSettingAppService : CrudAppService<
    RollerAlarmSetting,
    RollerAlarmSettingDto,
    Guid,
    PagedAndSortedResultRequestDto,
    CreateUpdateRollerAlarmSettingDto,
    CreateUpdateRollerAlarmSettingDto>, IRollerAlarmSettingAppService
{
    /// <summary>
    /// Single reads and list reads share one policy, while create, update and delete each need
    /// their own.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.AlarmSetting";
    protected override string GetListPolicyName { get; set; } = "Roller.AlarmSetting";
    protected override string CreatePolicyName { get; set; } = "Roller.AlarmSetting.Create";
    protected override string UpdatePolicyName { get; set; } = "Roller.AlarmSetting.Update";
    protected override string DeletePolicyName { get; set; } = "Roller.AlarmSetting.Delete";

    private readonly IRollerAlarmSettingRepository _repository;
    private readonly IRollerWorkOrderRepository _workOrderRepository;

    public RollerAlarmSettingAppService(IRollerAlarmSettingRepository repository, IRollerWorkOrderRepository workOrderRepository) 
        : base(repository)
    {
        _repository = repository;
        _workOrderRepository = workOrderRepository;
    }

    protected override async Task<List<RollerAlarmSettingDto>> MapToGetListOutputDtosAsync(List<RollerAlarmSetting> entities)
    {
        var dtos = await base.MapToGetListOutputDtosAsync(entities);
        // One query loads every work order, and each DTO is matched in memory, so a page of ten
        // settings makes one repository call rather than ten.
        var workOrders = await _workOrderRepository.GetListAsync();
        foreach (var dto in dtos)
        {
            var wo = workOrders.FirstOrDefault(x => x.Id == dto.WorkOrderId);
            // A DTO with no matching work order keeps whatever WorkOrderName the base mapping gave
            // it.
            if (wo != null) dto.WorkOrderName = wo.Name;
        }
        return dtos;
    }

    protected override async Task<RollerAlarmSettingDto> MapToGetOutputDtoAsync(RollerAlarmSetting entity)
    {
        var dto = await base.MapToGetOutputDtoAsync(entity);
        // A setting whose work order no longer exists keeps WorkOrderName as mapped.
        var wo = await _workOrderRepository.FindAsync(x => x.Id == entity.WorkOrderId);
        if (wo != null) dto.WorkOrderName = wo.Name;
        return dto;
    }

    public virtual async Task<ListResultDto<RollerAlarmSettingDto>> GetAllListAsync(RollerAlarmSettingRequestDto input)
    {
        // This method does not go through the base list method, so it checks the list policy
        // itself.
        await CheckGetListPolicyAsync();

        var query = await _repository.GetQueryableAsync();
        // A setting is returned only when both WorkOrderId and LayerIndex match exactly, and no
        // paging or sorting is applied.
        var entities = await _repository.AsyncExecuter.ToListAsync(
            query.Where(x => x.WorkOrderId == input.WorkOrderId && x.LayerIndex == input.LayerIndex)
        );
        
        return new ListResultDto<RollerAlarmSettingDto>(await MapToGetListOutputDtosAsync(entities));
    }
}

/*
 * Exposes create, read, update and delete for the roads of roller work orders through the ABP
 * CrudAppService base, with each operation gated by a permission name. It adds one query that
 * returns every road of a single work order, ordered by Index, without paging.
 */
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public class RollerWorkOrderRoadAppService : CrudAppService<RollerWorkOrderRoad, RollerWorkOrderRoadDto, Guid, PagedAndSortedResultRequestDto, CreateRollerWorkOrderRoadDto, UpdateRollerWorkOrderRoadDto>, IRollerWorkOrderRoadAppService
    {
        /// <summary>
        /// Reading one road and reading lists share the base permission; writes need their own
        /// child permissions.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "Roller.RollerWorkOrder";
        protected override string GetListPolicyName { get; set; } = "Roller.RollerWorkOrder";
        protected override string CreatePolicyName { get; set; } = "Roller.RollerWorkOrder.Create";
        protected override string UpdatePolicyName { get; set; } = "Roller.RollerWorkOrder.Update";
        protected override string DeletePolicyName { get; set; } = "Roller.RollerWorkOrder.Delete";

        private readonly IRollerWorkOrderRoadRepository _repository;

        public RollerWorkOrderRoadAppService(
            IRollerWorkOrderRoadRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public virtual async Task<ListResultDto<RollerWorkOrderRoadDto>> GetAllListAsync(Guid workOrderId)
        {
            // Applies the same permission that the base list operation checks.
            await CheckGetListPolicyAsync();

            // Filtering runs in the repository, but sorting runs in memory after loading, so
            // indexes 3, 1, 2 come back as 1, 2, 3. An unknown workOrderId yields an empty list.
            var listOrderEntity = (await _repository.GetListAsync(x=>x.WorkOrderId == workOrderId)).OrderBy(x=>x.Index).ToList();
            return new ListResultDto<RollerWorkOrderRoadDto>(
                await MapToGetListOutputDtosAsync(listOrderEntity)
            );
        }
    }
}

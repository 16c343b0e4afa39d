/*
 * Exposes read-only get and paged, sorted list operations for K100 report records over their
 * repository.
 */
using Zalvotia.Ics.Roller.Records.Dtos;
using System;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderK100ReportAppService : ReadOnlyAppService<RollerWorkOrderK100Report, RollerWorkOrderK100ReportDto, Guid, PagedAndSortedResultRequestDto>, IRollerWorkOrderK100ReportAppService
{
    private readonly IRollerWorkOrderK100ReportRepository _repository;

    /// <summary>
    /// Reading one record and listing records both require the same permission policy.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Roller.RollerWorkOrderK100Report";
    protected override string? GetListPolicyName { get; set; } = "Roller.RollerWorkOrderK100Report";

    public RollerWorkOrderK100ReportAppService(IRollerWorkOrderK100ReportRepository repository) : base(repository)
    {
        _repository = repository;
    }
}

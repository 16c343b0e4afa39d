/*
 * Read-only application service over K100 reports: one report by Guid, or a paged and sorted list.
 */
using System;
using Zalvotia.Ics.Roller.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderK100ReportAppService : IReadOnlyAppService<RollerWorkOrderK100ReportDto, Guid, PagedAndSortedResultRequestDto>
{
}

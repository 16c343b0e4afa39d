/*
 * Contract whose one method builds K report rows from a RollerRecordKReportRequestDto; it is
 * served as GET …/report with the request read from the query string.
 */
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderRecordAnalysisAppService : IApplicationService
{
    Task<ListResultDto<RollerRecordKReportDto>> GetReportAsync(RollerRecordKReportRequestDto input);
}

/*
 * Reads one K100 row by id and lists all rows sorted by a field name given as text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderK100ReportAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Gets_and_lists_the_k100_rows()
    {
        var workOrderId = Guid.NewGuid();
        var (first, second) = (new RollerWorkOrderK100Report { WorkOrderId = workOrderId, K = 100 }, new RollerWorkOrderK100Report { WorkOrderId = workOrderId, K = 200 });
        await InsertAsync(first, second);
        var service = GetRequiredService<IRollerWorkOrderK100ReportAppService>();

        Assert.Equal(200, (await service.GetAsync(second.Id)).K);
        // Sorting is passed as the plain property name "K", so 100 must come before 200 whatever
        // order they were inserted in.
        var list = await service.GetListAsync(new PagedAndSortedResultRequestDto { Sorting = "K" });
        Assert.Equal([100, 200], list.Items.Select(x => x.K));
    }
}

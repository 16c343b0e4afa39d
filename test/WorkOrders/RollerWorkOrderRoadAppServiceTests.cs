/*
 * Checks that a work order road's lanes and paths, sent as number arrays, are stored and read back
 * unchanged. It checks that an update replaces them, and that one order's roads are listed by
 * Index.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderRoadAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Paths_and_lanes_round_trip_and_the_order_lists_its_roads_by_index()
    {
        var service = GetRequiredService<IRollerWorkOrderRoadAppService>();
        var workOrderId = Guid.NewGuid();
        // The road entity keeps Lanes and Path as text, as the analysis test's road shows. The
        // read below therefore checks the conversion in both directions, Path2 included.
        var second = await service.CreateAsync(new CreateRollerWorkOrderRoadDto
        {
            WorkOrderId = workOrderId, Index = 2, Name = "B", Lanes = [3.75, 3.5], Path = [[120.1, 30.1], [120.2, 30.2]], Path2 = [[121, 31]]
        });
        await service.CreateAsync(new CreateRollerWorkOrderRoadDto { WorkOrderId = workOrderId, Index = 1, Name = "A", Lanes = [], Path = [], Path2 = [] });
        // This road belongs to another order and must not appear in the list.
        await service.CreateAsync(new CreateRollerWorkOrderRoadDto { WorkOrderId = Guid.NewGuid(), Name = "other", Lanes = [], Path = [], Path2 = [] });

        var read = await service.GetAsync(second.Id);
        Assert.Equal([3.75, 3.5], read.Lanes);
        Assert.Equal([[120.1, 30.1], [120.2, 30.2]], read.Path);
        Assert.Equal([121.0, 31], Assert.Single(read.Path2));

        // The update sends one lane and empty paths, and the lanes must be replaced rather than
        // merged.
        await service.UpdateAsync(second.Id, new UpdateRollerWorkOrderRoadDto { WorkOrderId = workOrderId, Index = 2, Name = "B", Lanes = [4], Path = [], Path2 = [] });
        Assert.Equal(new[] { 4.0 }, (await service.GetAsync(second.Id)).Lanes);

        var all = await service.GetAllListAsync(workOrderId);
        // Road B was created before road A, so this order comes from Index, not from insertion.
        Assert.Equal(["A", "B"], all.Items.Select(x => x.Name));
    }
}

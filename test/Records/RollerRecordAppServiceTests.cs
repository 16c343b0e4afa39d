/*
 * Checks two reads of one work order's records. The list is filtered to the order's devices and an
 * optional time window, sorted by record time, and labelled with each device's name. The work
 * information reports the first and last record times and the seconds between them. An unknown
 * order gives an empty work information but makes the list throw.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace Zalvotia.Ics.Roller.Records;

public class RollerRecordAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Lists_the_orders_records_within_a_window_and_its_working_time()
    {
        var workOrder = new RollerWorkOrder();
        await InsertAsync(workOrder);
        await InsertAsync(new RollerWorkOrderDevice { WorkOrderId = workOrder.Id, DeviceNo = "D1", Name = "Roller 1" });
        // Records are inserted out of time order, and one comes from D9, a device not on the
        // order, so both the sorting and the device filter are tested.
        await InsertAsync(
            new RollerWorkOrderRecord { DeviceNo = "D1", RecordTime = new DateTime(2026, 5, 1, 10, 10, 0), Temperature = 3 },
            new RollerWorkOrderRecord { DeviceNo = "D1", RecordTime = new DateTime(2026, 5, 1, 10, 0, 0), Temperature = 1 },
            new RollerWorkOrderRecord { DeviceNo = "D1", RecordTime = new DateTime(2026, 5, 1, 10, 5, 0), Temperature = 2 },
            new RollerWorkOrderRecord { DeviceNo = "D9", RecordTime = new DateTime(2026, 5, 1, 10, 6, 0), Temperature = 9 });
        var service = GetRequiredService<IRollerRecordAppService>();

        var all = await service.GetListAsync(new RollerRecordRequestDto { WorkOrderId = workOrder.Id });
        var window = await service.GetListAsync(new RollerRecordRequestDto
        {
            WorkOrderId = workOrder.Id, StartTime = new DateTime(2026, 5, 1, 10, 4, 0), EndTime = new DateTime(2026, 5, 1, 10, 10, 0)
        });
        var info = await service.GetWorkInfoAsync(workOrder.Id);

        Assert.Equal([1, 2, 3], all.Select(x => x.Temperature));
        // The window from 10:04 to 10:10 keeps the 10:05 record and also the one at exactly 10:10,
        // so the end time counts as inside.
        Assert.Equal([2, 3], window.Select(x => x.Temperature));
        // The DeviceNo field of the list row carries the device's Name, not its number.
        Assert.Equal("Roller 1", window[0].DeviceNo);
        // 600 seconds is the ten minutes from 10:00 to 10:10. The D9 record at 10:06 lies inside
        // that span, so it could not widen it either way.
        Assert.Equal((new DateTime(2026, 5, 1, 10, 0, 0), new DateTime(2026, 5, 1, 10, 10, 0), 600.0), (info.StartTime.Value, info.EndTime.Value, info.WorkSecond));
        Assert.Null((await service.GetWorkInfoAsync(Guid.NewGuid())).StartTime);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => service.GetListAsync(new RollerRecordRequestDto { WorkOrderId = Guid.NewGuid() }));
    }
}

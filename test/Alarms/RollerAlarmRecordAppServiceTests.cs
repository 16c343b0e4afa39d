/*
 * Checks the alarm record service's list filters and close operation against records inserted
 * directly. The filter checks share three records A, B and C and compare the reasons returned, so
 * each expected array shows which records a filter keeps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;
using Xunit;

namespace Zalvotia.Ics.Roller.Alarms;

public class RollerAlarmRecordAppServiceTests : RollerTestBase
{
    private readonly Guid _deviceId = Guid.NewGuid();

    private IRollerAlarmRecordAppService Service => GetRequiredService<IRollerAlarmRecordAppService>();

    /// <summary>
    /// Forces sorting by Reason so results compare as ordered arrays; it overwrites any Sorting in
    /// the input.
    /// </summary>
    private async Task<string[]> GetReasonsAsync(RollerAlarmRecordPagedAndSortedResultRequestDto input)
    {
        input.Sorting = "Reason";
        return (await Service.GetListAsync(input)).Items.Select(x => x.Reason).ToArray();
    }

    [Fact]
    public async Task Filters_by_time_layer_direction_and_device_and_names_the_device()
    {
        await InsertAsync(new RollerWorkOrderDevice { DeviceNo = "D1", Name = "Roller 1" });
        await InsertAsync(
            new RollerAlarmRecord { Reason = "A", AlarmTime = new DateTime(2026, 5, 1, 10, 0, 0), LayerIndex = RollerLayerIndex.Layer1, L = 2, DeviceId = _deviceId, DeviceNo = "D1" },
            new RollerAlarmRecord { Reason = "B", AlarmTime = new DateTime(2026, 5, 2, 23, 0, 0), LayerIndex = RollerLayerIndex.Layer1, L = -3, DeviceNo = "D2" },
            new RollerAlarmRecord { Reason = "C", AlarmTime = new DateTime(2026, 5, 3, 1, 0, 0), LayerIndex = RollerLayerIndex.Layer2, L = 1, DeviceId = _deviceId });

        Assert.Equal(["A", "B", "C"], await GetReasonsAsync(new()));
        // B at 23:00 on the end day is expected, so the end date counts through its whole day; C
        // at 01:00 the next day stays out.
        Assert.Equal(["A", "B"], await GetReasonsAsync(new() { StartAlarmTime = new DateTime(2026, 5, 1), EndAlarmTime = new DateTime(2026, 5, 2) }));
        Assert.Equal(["C"], await GetReasonsAsync(new() { LayerIndex = RollerLayerIndex.Layer2 }));
        // The records set only L: Forward is expected to keep those with positive L (2 and 1),
        // Backward the one with L -3.
        Assert.Equal(["A", "C"], await GetReasonsAsync(new() { Direction = RollerDirection.Forward }));
        Assert.Equal(["B"], await GetReasonsAsync(new() { Direction = RollerDirection.Backward }));
        Assert.Equal(["A", "C"], await GetReasonsAsync(new() { DeviceId = _deviceId }));

        var list = await Service.GetListAsync(new() { Sorting = "Reason" });
        // The name follows DeviceNo, not DeviceId: A's D1 matches the inserted device, while C
        // shares A's device id but has no DeviceNo, so it gets null like B.
        Assert.Equal(["Roller 1", null, null], list.Items.Select(x => x.ClientName));
    }

    [Fact]
    public async Task Closing_copies_the_close_fields()
    {
        var record = new RollerAlarmRecord { DeviceNo = "D1" };
        await InsertAsync(record);
        var closerId = Guid.NewGuid();

        await Service.CloseAsync(record.Id, new CloseRollerAlarmRecordDto
        {
            IsClosed = true, CloserId = closerId, CloserName = "Li", CloseTime = new DateTime(2026, 5, 1), Reason = "cold mix",
            TreatmentMethod = "re-rolled", Result = "passed"
        });

        var closed = await Service.GetAsync(record.Id);
        Assert.True(closed.IsClosed);
        Assert.Equal((closerId, "Li", new DateTime(2026, 5, 1)), (closed.CloserId.Value, closed.CloserName, closed.CloseTime.Value));
        Assert.Equal(("cold mix", "re-rolled", "passed"), (closed.Reason, closed.TreatmentMethod, closed.Result));
    }
}

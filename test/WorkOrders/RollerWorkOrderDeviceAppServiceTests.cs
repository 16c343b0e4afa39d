/*
 * Checks the work order device service. Devices are listed by index with their latest record. A
 * setting request switches a device's layer and record mode and returns thresholds derived from
 * the matching alarm setting. Settings come back empty below 40 degrees, with no setting, or for
 * an unknown device. A batch update changes the layer of one order's devices only.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderDeviceAppServiceTests : RollerTestBase
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own order id.
    /// </summary>
    private readonly Guid _workOrderId = Guid.NewGuid();

    private IRollerWorkOrderDeviceAppService Service => GetRequiredService<IRollerWorkOrderDeviceAppService>();

    /// <summary>
    /// Devices start on Layer1 in Temp mode, named after their number, so a test sees exactly what
    /// a setting request switches.
    /// </summary>
    private async Task<RollerWorkOrderDevice> InsertDeviceAsync(string deviceNo, int index = 0, Guid? workOrderId = null)
    {
        var device = new RollerWorkOrderDevice
        {
            WorkOrderId = workOrderId ?? _workOrderId, Index = index, DeviceNo = deviceNo, Name = deviceNo,
            CurrentLayerIndex = RollerLayerIndex.Layer1, RecordType = RollerWorkOrderRecordType.Temp
        };
        await InsertAsync(device);
        return device;
    }

    [Fact]
    public async Task Lists_one_orders_devices_by_index_with_their_latest_record()
    {
        await InsertDeviceAsync("B", 2);
        await InsertDeviceAsync("A", 1);
        // B is inserted before A to test the ordering by Index. C belongs to another order and
        // must be left out.
        await InsertDeviceAsync("C", 0, Guid.NewGuid());
        await InsertAsync(
            new RollerWorkOrderRecord { DeviceNo = "A", RecordTime = new DateTime(2026, 5, 1, 10, 0, 0), Temperature = 120 },
            new RollerWorkOrderRecord { DeviceNo = "A", RecordTime = new DateTime(2026, 5, 1, 10, 5, 0), Temperature = 130 });

        var paged = await Service.GetListAsync(new RollerWorkOrderDevicePagedAndSortedResultRequestDto { WorkOrderId = _workOrderId });
        var all = await Service.GetAllListAsync(_workOrderId);

        Assert.Equal(2, paged.TotalCount);
        foreach (var devices in new[] { paged.Items, all.Items })
        {
            Assert.Equal(["A", "B"], devices.Select(x => x.DeviceNo));
            // A's latest record, the one at 10:05 with 130 degrees, is attached. B has no records,
            // so its LastRecord is null.
            Assert.Equal(130, devices[0].LastRecord.Temperature);
            Assert.Null(devices[1].LastRecord);
        }
    }

    [Fact]
    public async Task The_setting_switches_the_devices_layer_and_mode_and_gives_that_settings_thresholds()
    {
        await InsertDeviceAsync("D1");
        await InsertAsync(new RollerAlarmSetting
        {
            WorkOrderId = _workOrderId, LayerIndex = RollerLayerIndex.Layer2, RecordType = RollerWorkOrderRecordType.Normal, Temperature = 140, Speed = 50
        });

        // Asking for Layer2 in Normal mode changes the stored device as well as returning
        // thresholds, which the cache read below checks.
        var setting = await Service.GetSettingAsync("D1", RollerLayerIndex.Layer2, RollerWorkOrderRecordType.Normal);

        // The device is read back through the repository's cache by its number, so the switch has
        // to reach that cache.
        var device = await GetRequiredService<IRollerWorkOrderDeviceRepository>().GetCacheAsync("D1");
        Assert.Equal(RollerLayerIndex.Layer2, device.CurrentLayerIndex);
        Assert.Equal(RollerWorkOrderRecordType.Normal, device.RecordType);
        Assert.Equal(RollerDeviceType.NewTemp, device.DeviceType);
        Assert.Equal([40, 50, 150, 10, 0.1, 140], new[] { setting.TV1, setting.TV2, setting.TV3, setting.TK1, setting.TK2, setting.Temperature });
        Assert.Equal([49, 100, 101, 1 / 51.0, 1, 50], new[] { setting.SV1, setting.SV2, setting.SV3, setting.SK1, setting.SK2, setting.Speed });

        // Disabled keeps the device's layer and mode; the temperature setting reads them with a 50-degree base.
        var kept = await Service.GetSettingAsync("D1", RollerLayerIndex.Disabled, RollerWorkOrderRecordType.Temp);
        // This reads the device's stored layer and mode, which are still Layer2 and Normal after
        // the Disabled call.
        var temp = await Service.GetTempSettingAsync("D1");
        Assert.Equal(40, kept.TV1);
        Assert.Equal([50, 60, 150, 9, 140], new[] { temp.TV1, temp.TV2, temp.TV3, temp.TK1, temp.Temperature });
        Assert.Equal(49, temp.SV1);

        // Switching back to Temp mode makes it a Temp device again.
        await Service.GetSettingAsync("D1", RollerLayerIndex.Layer2, RollerWorkOrderRecordType.Temp);
        Assert.Equal(RollerDeviceType.Temp, (await GetRequiredService<IRollerWorkOrderDeviceRepository>().GetCacheAsync("D1")).DeviceType);
    }

    [Fact]
    public async Task The_setting_is_empty_below_40_degrees_without_a_setting_or_for_an_unknown_device()
    {
        await InsertDeviceAsync("D1");
        await InsertAsync(new RollerAlarmSetting
        {
            WorkOrderId = _workOrderId, LayerIndex = RollerLayerIndex.Layer3, RecordType = RollerWorkOrderRecordType.Normal, Temperature = 39, Speed = 50
        });

        // A setting of 39 degrees is below 40, so the thresholds are expected to be zero.
        var cold = await Service.GetSettingAsync("D1", RollerLayerIndex.Layer3, RollerWorkOrderRecordType.Normal);
        // This runs after the cold call switched the device to Layer3 and Normal, so it reads the
        // 39-degree setting. It still reports the temperature and SV1 but zeroes TV1 and TK1.
        var coldTemp = await Service.GetTempSettingAsync("D1");
        // No setting exists for Layer1 in Slide mode.
        var missing = await Service.GetSettingAsync("D1", RollerLayerIndex.Layer1, RollerWorkOrderRecordType.Slide);
        var unknown = await Service.GetTempSettingAsync("D9");

        Assert.All(new[] { cold, missing, unknown }, x => Assert.Equal(0, x.Temperature + x.Speed + x.TV1 + x.SV1));
        Assert.Equal([0, 0, 39, 49], new[] { coldTemp.TV1, coldTemp.TK1, coldTemp.Temperature, coldTemp.SV1 });
    }

    [Fact]
    public async Task The_batch_update_sets_the_layer_of_every_device_of_the_order()
    {
        await InsertDeviceAsync("A");
        await InsertDeviceAsync("B");
        await InsertDeviceAsync("C", 0, Guid.NewGuid());

        // Only this order's devices change. C, on another order, keeps Layer1.
        await Service.BatchUpdateAsync(new BatchUpdateRollerWorkOrderDeviceDto { WorkOrderId = _workOrderId, CurrentLayerIndex = RollerLayerIndex.Layer3 });

        var devices = await GetRequiredService<IRollerWorkOrderDeviceRepository>().GetListAsync();
        Assert.Equal([RollerLayerIndex.Layer3, RollerLayerIndex.Layer3, RollerLayerIndex.Layer1],
            devices.OrderBy(x => x.DeviceNo).Select(x => x.CurrentLayerIndex));
    }
}

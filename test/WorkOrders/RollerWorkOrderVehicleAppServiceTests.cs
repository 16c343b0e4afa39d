/*
 * Checks the link between a work order and its engineering vehicles. Created links move a vehicle
 * from the unselected list to the selected list, and deleting moves it back. Linking again
 * restores the soft-deleted row rather than adding a second one. Linked vehicles carry the
 * position of their latest record, which is matched by code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp;
using Volo.Abp.Data;
using Xunit;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderVehicleAppServiceTests : RollerTestBase
{
    private readonly Guid _workOrderId = Guid.NewGuid();

    private IRollerWorkOrderVehicleAppService Service => GetRequiredService<IRollerWorkOrderVehicleAppService>();

    /// <summary>
    /// One request serves both lists, so the only difference between them is which service method
    /// runs.
    /// </summary>
    private async Task<string[]> GetCodesAsync(bool selected)
    {
        var input = new RollerWorkOrderVehiclePagedAndSortedResultRequestDto { WorkOrderId = _workOrderId };
        var list = selected ? await Service.GetSelectedListAsync(input) : await Service.GetUnSelectedListAsync(input);
        return list.Items.Select(x => x.Code).ToArray();
    }

    [Fact]
    public async Task Links_lists_unlinks_and_restores_a_removed_link()
    {
        var (v1, v2) = (new EngineeringVehicle { Code = "D1" }, new EngineeringVehicle { Code = "D2" });
        await InsertAsync(v1, v2);
        var link = new CreateUpdateRollerWorkOrderVehicleDto { WorkOrderId = _workOrderId, VehicleId = v1.Id };
        var key = new RollerWorkOrderVehicleKey { WorkOrderId = _workOrderId, VehicleId = v1.Id };

        await Service.CreateAsync(link);
        Assert.Equal(["D1"], await GetCodesAsync(true));
        Assert.Equal(["D2"], await GetCodesAsync(false));

        // Deleting soft-deletes the link, so D1 returns to the unselected list.
        await Service.DeleteAsync(key);
        Assert.Empty(await GetCodesAsync(true));
        Assert.Equal(["D1", "D2"], await GetCodesAsync(false));

        await Service.CreateAsync(link);
        Assert.Equal(["D1"], await GetCodesAsync(true));
        Assert.Equal(v1.Id, (await Service.GetAsync(key)).VehicleId);
        // With the soft-delete filter off, deleted rows are visible too. A single row that is not
        // deleted shows that the second create restored the old link.
        using (GetRequiredService<IDataFilter>().Disable<ISoftDelete>())
        {
            Assert.False(Assert.Single(await GetRequiredService<IRollerWorkOrderVehicleRepository>().GetListAsync()).IsDeleted);
        }
    }

    [Fact]
    public async Task Each_linked_vehicle_has_the_position_of_its_latest_record()
    {
        var (v1, v2, v3) = (new EngineeringVehicle { Code = "D1" }, new EngineeringVehicle { Code = "D2" }, new EngineeringVehicle { Code = "D3" });
        await InsertAsync(v1, v2, v3);
        // Records are joined to vehicles by DeviceNo matching the vehicle Code. D1's later record
        // at 10:01 carries the position expected below.
        await InsertAsync(
            new RollerWorkOrderRecord { DeviceNo = "D1", RecordTime = new DateTime(2026, 5, 1, 10, 0, 0), Lng = 120.1, Lat = 30.1, Direction = 90 },
            new RollerWorkOrderRecord { DeviceNo = "D1", RecordTime = new DateTime(2026, 5, 1, 10, 1, 0), Lng = 120.2, Lat = 30.2, Direction = 180 });
        await Service.CreateAsync(new CreateUpdateRollerWorkOrderVehicleDto { WorkOrderId = _workOrderId, VehicleId = v1.Id });
        await Service.CreateAsync(new CreateUpdateRollerWorkOrderVehicleDto { WorkOrderId = _workOrderId, VehicleId = v2.Id });

        var vehicles = await Service.GetVehicleListAsync(_workOrderId);

        // D3 exists but is never linked, so it is left out.
        Assert.Equal(["D1", "D2"], vehicles.Select(x => x.Code));
        Assert.Equal([120.2, 30.2, 180], new[] { vehicles[0].Lng, vehicles[0].Lat, vehicles[0].Direction });
        // D2 has no records, so its position stays at the default of 0.
        Assert.Equal(0, vehicles[1].Lng);
    }
}

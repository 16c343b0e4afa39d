using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.WorkOrders;
using Xunit;

namespace Zalvotia.Ics.Roller.Records;

public class ReportAppServiceTests : RollerTestBase
{
    // One metre along a meridian, and along the parallel at latitude 30, in degrees.
    private const double MetreLat = 1 / 111194.93, MetreLng = MetreLat / 0.8660254;

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // along a meridian, where records on the line made K NaN
    public async Task Lane_scores_and_the_peak_temperature_land_in_their_10_m_rows(bool north)
    {
        // The road runs east along latitude 30, or north along longitude 120, a path point every 10 m: rows at K 0 to 50.
        (double Lng, double Lat) Point(double along, double right) =>
            north ? (120 + right * MetreLng, 30 + along * MetreLat) : (120 + along * MetreLng, 30 - right * MetreLat);
        var road = new RollerRoad { Path = "[" + string.Join(",", Enumerable.Range(0, 6).Select(i => $"[{Point(i * 10, 0).Lng},{Point(i * 10, 0).Lat}]")) + "]" };
        await InsertAsync(road);
        var workOrder = new RollerWorkOrder { RoadId = road.Id };
        await InsertAsync(workOrder);
        await InsertAsync(
            new RollerWorkOrderDevice { WorkOrderId = workOrder.Id, DeviceNo = "C1", DeviceType = RollerDeviceType.RoadCamera },
            new RollerWorkOrderDevice { WorkOrderId = workOrder.Id, DeviceNo = "T1", DeviceType = RollerDeviceType.TemperatureSensor });
        var time = new DateTime(2026, 5, 1, 10, 0, 0);
        RollerWorkOrderRecord At(string deviceNo, double along, double right, double temperature = 0)
        {
            time = time.AddSeconds(1);
            return new RollerWorkOrderRecord { DeviceNo = deviceNo, RecordTime = time, Lng = Point(along, right).Lng, Lat = Point(along, right).Lat, Temperature = temperature };
        }

        await InsertAsync(
            At("C1", 24, 8.5), // on the centre of lane 1, right of the line
            At("C1", 24.5, 8.5), // less than 1 m on: not counted again
            At("C1", 41, -6.5), // on the centre of lane -1, left of the line
            At("C1", 30, 200), // off the road
            At("T1", 21, 0, 130), At("T1", 24, 0, 150), At("T1", 36, 0, 140), At("X1", 5, 0, 300));

        var rows = (await GetRequiredService<ReportAppService>().GetReportListAsync(workOrder.Id)).Items;

        Assert.Equal([0, 10, 20, 30, 40, 50], rows.Select(x => x.K));
        Assert.Equal(0.03, rows[2].Up1, 0.001);
        Assert.Equal(0.03, rows[4].Down1, 0.001);
        Assert.Equal(0.06, rows.Sum(x => x.Up1 + x.Up2 + x.Up3 + x.Up4 + x.Down1 + x.Down2 + x.Down3 + x.Down4), 0.002);
        Assert.Equal([0, 0, 150, 0, 140, 0], rows.Select(x => x.Temperature));
    }
}

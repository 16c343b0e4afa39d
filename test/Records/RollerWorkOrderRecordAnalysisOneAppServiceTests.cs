/*
 * Builds a report for one road and layer, split into 5-pile segments between StartK and EndK. Each
 * segment gathers Up and Down figures for each record type. These come only from that layer's
 * records and are smoothed against that layer's alarm setting, found through the road's work
 * order. Directions and record types with no records give zeros.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using Xunit;
using static Zalvotia.Ics.Roller.Enums.RollerDirection;
using static Zalvotia.Ics.Roller.Enums.RollerWorkOrderRecordType;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderRecordAnalysisOneAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Each_5_pile_segment_of_the_layer_gets_its_figures_smoothed_by_the_layers_settings()
    {
        // The road and the settings share this order id. That is the only link from the road to
        // its settings.
        var workOrderId = Guid.NewGuid();
        // Two path points: piles 100 to 119; lanes and emergency lane 12 m wide.
        var road = new RollerWorkOrderRoad { WorkOrderId = workOrderId, Name = "G60", StartPile = 100, Lanes = "[3.75,3.75,3.75]", EmergencyLane = 0.75, Path = "[[120,30],[120.1,30]]" };
        await InsertAsync(road);
        RollerWorkOrderRecordAnalysis Row(double k, RollerDirection direction, RollerWorkOrderRecordType type, double count, double temperature, double speed, RollerLayerIndex layer = RollerLayerIndex.Layer1) =>
            new() { RoadId = road.Id, LayerIndex = layer, K = k, Direction = direction, RecordType = type, Count = count, Temperature = temperature, Speed = speed };
        // The Layer2 row and the Up T row at pile 116 are there to be left out. Neither may reach
        // the first or second Layer1 segment.
        await InsertAsync(
            Row(106, Up, CY, 360, 140, 3), Row(107, Up, CY, 999, 999, 9), Row(106, Down, CY, 999, 999, 9, RollerLayerIndex.Layer2),
            Row(111, Down, T, 0, 150, 2), Row(116, Up, T, 0, 150, 2));
        // The Layer2 CY setting has a much higher count band. The expected 20 below holds only if
        // settings are picked by layer as well as by record type.
        await InsertAsync(
            new RollerAlarmSetting { WorkOrderId = workOrderId, LayerIndex = RollerLayerIndex.Layer1, RecordType = CY, MinCount = 16, MaxCount = 24, Temperature = 130, Speed = 5 },
            new RollerAlarmSetting { WorkOrderId = workOrderId, LayerIndex = RollerLayerIndex.Layer1, RecordType = T, Temperature = 100, Speed = 2 },
            new RollerAlarmSetting { WorkOrderId = workOrderId, LayerIndex = RollerLayerIndex.Layer2, RecordType = CY, MinCount = 100, MaxCount = 200 });

        var report = await GetRequiredService<IRollerWorkOrderRecordAnalysisOneAppService>().GetReportAsync(new RollerRecordKOneReportRequestDto
        {
            RoadId = road.Id, LayerIndex = RollerLayerIndex.Layer1, StartK = 102, EndK = 115
        });

        // A range from 102 to 115 gives segments at K 105 and 110, nothing at 100 or 115.
        Assert.Equal([105, 110], report.Items.Select(x => x.K));
        var (first, second) = (report.Items[0], report.Items[1]);
        Assert.Equal((road.Id, "G60"), (first.RoadId, first.RoadName));
        // 360 passes on 5 piles of 12 m make 24, pulled toward the 16 to 24 band; 140 degrees just above the 130 minimum is lifted.
        Assert.Equal(20, first.UpCYCount);
        Assert.Equal(131.3 + 13 * Math.Pow(0.9, 3), first.UpCYTemperature, 1e-9);
        Assert.Equal(3, first.UpCYSpeed);
        // The only Down CY row is on Layer2. The only Up T row, at 116, falls outside both
        // segments.
        Assert.Equal([0, 0, 0], new[] { first.DownCYCount, first.UpTTemperature, second.UpTTemperature });
        // A speed at the limit is compressed below it.
        Assert.Equal(150, second.DownTTemperature);
        // The Down T speed of 2 equals the T setting's Speed of 2, so it comes out just under 2
        // rather than at it.
        Assert.Equal(2 * (1 - 0.2 * Math.Pow(0.9, 0.4)), second.DownTSpeed, 1e-9);
    }
}

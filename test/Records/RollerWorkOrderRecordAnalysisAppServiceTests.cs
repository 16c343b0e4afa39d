/*
 * Builds a K-segment report for one work order and one machine. Each road row of the order becomes
 * a report item carrying its index and K. Each item gathers baselines from Normal records, count,
 * temperature and speed figures from Slide, Defending and WireMark records, and theory limits from
 * the alarm setting for each record type. A segment with no records, or a record type with no
 * setting, comes out as zeros.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using Xunit;
using static Zalvotia.Ics.Roller.Enums.RollerDirection;
using static Zalvotia.Ics.Roller.Enums.RollerWorkOrderRecordType;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderRecordAnalysisAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task A_segment_gets_its_baselines_event_figures_and_theory_limits()
    {
        var workOrder = new RollerWorkOrder { Code = "W1" };
        await InsertAsync(workOrder);
        // Two road rows give two report items, numbered by Index, and only K 100 has records.
        await InsertAsync(new RollerWorkOrderRoad { WorkOrderId = workOrder.Id, Index = 1, K = 100 }, new RollerWorkOrderRoad { WorkOrderId = workOrder.Id, Index = 2, K = 200 });
        var machineId = Guid.NewGuid();
        // Rows default to the requested machine. Passing another machine id makes a row that the
        // report must ignore.
        RollerWorkOrderRecordAnalysis Row(RollerDirection direction, RollerWorkOrderRecordType type, double temperature, double speed, double count = 0, Guid? machine = null) =>
            new() { WorkOrderId = workOrder.Id, MachineId = machine ?? machineId, K = 100, Direction = direction, RecordType = type, Temperature = temperature, Speed = speed, Count = count };
        // The third Normal row belongs to another machine, so its 500 degrees and 90 km/h must not
        // show up in any baseline.
        await InsertAsync(
            Row(Forward, Normal, 120, 3.6), Row(Forward, Normal, 140, 7.2), Row(Forward, Normal, 500, 90, machine: Guid.NewGuid()),
            Row(Backward, Normal, 100, 1.8), Row(Backward, Normal, 120, 1.8),
            Row(Forward, Slide, 100, 1.2, 5), Row(Backward, Slide, 90, 0.6, 30),
            Row(Forward, Defending, 130, 6, 100), Row(Backward, Defending, 95, 0.6, 10),
            Row(Forward, WireMark, 125, 3, 2), Row(Forward, WireMark, 125, 3, 4), Row(Backward, WireMark, 90, 0.6, 1));
        // No setting exists for Defending, which is why SendAntiCountMaxTheory stays 0 below. The
        // Normal setting has AverageMinValue 129 above AverageMaxValue 128 on purpose.
        await InsertAsync(
            new RollerAlarmSetting { RecordType = Normal, MaxValue = 130, MinValue = 125, AverageMaxValue = 128, AverageMinValue = 129 },
            new RollerAlarmSetting { RecordType = Slide, MinValue = 2, MaxValue = 6, AverageMaxValue = 8 },
            new RollerAlarmSetting { RecordType = WireMark, MinValue = 2, MaxValue = 6, AverageMaxValue = 7 });

        var report = await GetRequiredService<IRollerWorkOrderRecordAnalysisAppService>().GetReportAsync(new RollerRecordKReportRequestDto
        {
            WorkOrderNo = "W1", WorkOrderId = workOrder.Id, MachineId = machineId
        });

        Assert.Equal(2, report.Items.Count);
        var dto = report.Items[0];
        Assert.Equal((1, 100.0), (dto.No, dto.K));
        // Baselines: temperatures as read, speeds from km/h to m/min; other machines left out.
        Assert.Equal([140, 120, 130], new[] { dto.SendTmpMaxBaseline, dto.SendTmpMinBaseline, dto.SendTmpAvgBaseline });
        // Speeds of 3.6 and 7.2 km/h become 60 and 120 m/min, and their mean is 90.
        Assert.Equal([120, 60, 90], new[] { dto.SendSpeedMaxBaseline, dto.SendSpeedMinBaseline, dto.SendSpeedAvgBaseline });
        // Backward Normal rows give 100 and 120 degrees, with a mean of 110, and 1.8 km/h, which
        // is 30 m/min.
        Assert.Equal([120, 100, 110, 30], new[] { dto.BackTmpMaxBaseline, dto.BackTmpMinBaseline, dto.BackTmpAvgBaseline, dto.BackSpeedAvgBaseline });
        // Event figures: a count below a fifth of the range passes, one above is pulled toward it; the minimum curve lifts.
        Assert.Equal([5, 0, 5, 100, 20], new[] { dto.SendSlideCountMax, dto.SendSlideCountMin, dto.SendSlideCountAvg, dto.SendSlideTmpMax, dto.SendSlideSpeedMax });
        Assert.Equal(60.6 + 6 * Math.Pow(0.9, 46), dto.SendSlideSpeedMin, 1e-9); // 20 m/min against the 60 m/min baseline
        Assert.Equal(97, dto.BackSlideCountMax);
        Assert.Equal(100, dto.SendAntiCountMax);
        Assert.Equal(121.2 + 12 * Math.Pow(0.9, 32), dto.SendAntiCountMin, 1e-9);
        Assert.Equal(126, dto.SendAntiCountAvg);
        // The two forward WireMark counts, 2 and 4, give the average of 3.
        Assert.Equal(3, dto.SendFinishCountAvg);
        // Theory limits: baselines clamped to the Normal setting, the average minimum winning over the maximum.
        Assert.Equal([130, 120, 125, 125, 129, 129], new[] { dto.SendTmpMaxTheory, dto.SendSpeedMaxTheory, dto.SendTmpMinTheory, dto.SendSpeedMinTheory, dto.SendTmpAvgTheory, dto.SendSpeedAvgTheory });
        Assert.Equal([6, 2, 4, 4], new[] { dto.SendSlideCountMaxTheory, dto.SendSlideCountMinTheory, dto.SendSlideCountAvgTheory, dto.BackSlideCountAvgTheory });
        // The forward WireMark average takes the setting's AverageMaxValue of 7.
        Assert.Equal([7, 4], new[] { dto.SendFinishCountAvgTheory, dto.BackFinishCountAvgTheory });
        Assert.Equal(0, dto.SendAntiCountMaxTheory);
        // A segment with no records gets zeros.
        Assert.Equal([0, 0, 0], new[] { report.Items[1].SendTmpMaxBaseline, report.Items[1].BackSlideCountAvg, report.Items[1].SendFinishSpeedMin });
    }
}

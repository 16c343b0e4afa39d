/*
 * Builds a segment-by-segment compaction report for one road layer. Records in the requested K
 * range are loaded once and grouped into buckets five pile units wide. In each bucket, the first
 * record of each direction and record type supplies temperature, speed and a count scaled by road
 * width. A second pass reshapes those figures against the work order's alarm settings for that
 * layer, using three curves: speeds near or past a limit are pulled under it, temperatures just
 * under a minimum are lifted just above it, and counts are drawn towards the middle of their
 * allowed range.
 */
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Json;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderRecordAnalysisOneAppService : RollerAppService, IRollerWorkOrderRecordAnalysisOneAppService
{
    private readonly IRollerWorkOrderRecordAnalysisRepository _repository;
    private readonly IRollerWorkOrderRoadRepository _roadRepository;
    private readonly IRollerAlarmSettingRepository _alarmSettingRepository;
	private readonly IJsonSerializer _jsonSerializer;

	public RollerWorkOrderRecordAnalysisOneAppService(
        IRollerWorkOrderRecordAnalysisRepository repository,
        IRollerWorkOrderRoadRepository roadRepository,
        IRollerAlarmSettingRepository alarmSettingRepository,
        IJsonSerializer jsonSerializer)
	{
		_repository = repository;
        _roadRepository = roadRepository;
        _alarmSettingRepository = alarmSettingRepository;
        _jsonSerializer = jsonSerializer;
    }

    /// <summary>
    /// The road must exist, since its StartPile, Path, Lanes and EmergencyLane set the bucket
    /// layout and the count scaling. The result holds one DTO per bucket in ascending K order;
    /// fields keep their defaults where a bucket has no matching record.
    /// </summary>
    public virtual async Task<ListResultDto<RollerRecordKReportDto>> GetReportAsync(RollerRecordKOneReportRequestDto input)
    {
        var road = await _roadRepository.GetAsync(input.RoadId);

        // Sorting by K matters: the FirstOrDefault lookups below then pick the lowest-K record of
        // each kind in a bucket.
        var queryable = (await _repository.GetQueryableAsync())
            .Where(x => x.RoadId == input.RoadId && x.LayerIndex == input.LayerIndex && x.K >= input.StartK && x.K < input.EndK)
            .OrderBy(x => x.K);
        var items = await _repository.AsyncExecuter.ToListAsync(queryable);


        var dtos = new List<RollerRecordKReportDto>();
        // Total width is the sum of the lane widths stored as a JSON array, plus the emergency
        // lane. For example, lanes [3.75, 3.75] and an emergency lane of 2.5 give 10.
        var totalWidth = _jsonSerializer.Deserialize<double[]>(road.Lanes).Sum()  + road.EmergencyLane;
        var paths = _jsonSerializer.Deserialize<List<double[]>>(road.Path);

        // k is the bucket width in pile units, and it also divides the counts below, so changing
        // it changes both.
        var k = 5;
        // Candidate piles run from StartPile for ten units per path point. For example, StartPile
        // 102 with 3 path points covers 102 to 131; with StartK 100 and EndK 120, only 105, 110
        // and 115 start buckets, because a bucket must start on a multiple of k inside the range.
        var maxIndex = paths.Count * 10;
        for (int i = 0; i < maxIndex; i++)
        {
            var pileNo = road.StartPile + i;
            if (pileNo >= input.StartK && pileNo < input.EndK && pileNo % k == 0)
            {
                var endK = pileNo + k;
                var dto = new RollerRecordKReportDto()
                {
                    RoadId = road.Id,
                    RoadName = road.Name,
                    K = pileNo,
                };

                // Bucket [K, K+5) is taken from the list already filtered to the range, so the
                // last bucket cannot pick up records at or past EndK.
                var qs = items.Where(x => x.K >= dto.K && x.K < endK);

                var upT = qs.FirstOrDefault(x => x.Direction == RollerDirection.Up && x.RecordType == RollerWorkOrderRecordType.T);
                if (upT != null)
                {
                    // Only the T record's values are rounded to two decimals; the other record
                    // types keep their raw temperature and speed.
                    dto.UpTTemperature = FormatFloat2(upT.Temperature);
                    dto.UpTSpeed = FormatFloat2(upT.Speed);
                }

                var downT = qs.FirstOrDefault(x => x.Direction == RollerDirection.Down && x.RecordType == RollerWorkOrderRecordType.T);
                if (downT != null)
                {
                    dto.DownTTemperature = FormatFloat2(downT.Temperature);
                    dto.DownTSpeed = FormatFloat2(downT.Speed);
                }

                var upCY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Up && x.RecordType == RollerWorkOrderRecordType.CY);
                if (upCY != null)
                {
                    // Count is multiplied by 4 and divided by k times total width. For example,
                    // Count 50 with k 5 and width 10 gives 200 / 50 = 4. The divisor is a double,
                    // so a zero width gives infinity or NaN rather than an exception.
                    dto.UpCYCount = upCY.Count * 2 * 2 / (k * totalWidth);
                    dto.UpCYTemperature = upCY.Temperature;
                    dto.UpCYSpeed = upCY.Speed;
                }

                var downCY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Down && x.RecordType == RollerWorkOrderRecordType.CY);
                if (downCY != null)
                {
                    dto.DownCYCount = downCY.Count * 2 * 2 / (k * totalWidth);
                    dto.DownCYTemperature = downCY.Temperature;
                    dto.DownCYSpeed = downCY.Speed;
                }

                var upFY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Up && x.RecordType == RollerWorkOrderRecordType.FY);
                if (upFY!= null)
                {
                    dto.UpFYCount = upFY.Count * 2 * 2 / (k * totalWidth);
                    dto.UpFYTemperature = upFY.Temperature;
                    dto.UpFYSpeed = upFY.Speed;
                }

                var downFY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Down && x.RecordType == RollerWorkOrderRecordType.FY);
                if (downFY!= null)
                {
                    dto.DownFYCount = downFY.Count * 2 * 2 / (k * totalWidth);
                    dto.DownFYTemperature = downFY.Temperature;
                    dto.DownFYSpeed = downFY.Speed;
                }

                var upZY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Up && x.RecordType == RollerWorkOrderRecordType.ZengYa);
                if (upZY != null)
                {
                    dto.UpZYCount = upZY.Count * 2 * 2 / (k * totalWidth);
                    dto.UpZYTemperature = upZY.Temperature;
                    dto.UpZYSpeed = upZY.Speed;
                }

                var downZY = qs.FirstOrDefault(x => x.Direction == RollerDirection.Down && x.RecordType == RollerWorkOrderRecordType.ZengYa);
                if (downZY != null)
                {
                    dto.DownZYCount = downZY.Count  * 2 * 2 / (k * totalWidth);
                    dto.DownZYTemperature = downZY.Temperature;
                    dto.DownZYSpeed = downZY.Speed;
                }
                dtos.Add(dto);
            }
        }

        // Settings are limited to the road's work order and the requested layer. If none are
        // found, every DTO is returned unadjusted.
        var alarmSettings = await _alarmSettingRepository.GetListAsync(x => x.WorkOrderId == road.WorkOrderId&& x.LayerIndex == input.LayerIndex);

        foreach (var dto in dtos)
        {
            // Only the first setting of each record type is used. Temperatures go through
            // CalculateMin against the setting's minimum, and speeds go through CalculateMax
            // against its limit.
            var tSetting = alarmSettings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.T);
            if (tSetting != null)
            {
                dto.UpTTemperature = CalculateMin(dto.UpTTemperature, tSetting.Temperature);
                dto.UpTSpeed = CalculateMax(dto.UpTSpeed, tSetting.Speed);

                dto.DownTTemperature = CalculateMin(dto.DownTTemperature, tSetting.Temperature);
                dto.DownTSpeed = CalculateMax(dto.DownTSpeed, tSetting.Speed);
            }

            var cySetting = alarmSettings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.CY);
            if (cySetting != null)
            {
                // Counts are reshaped with the setting's MinCount and MaxCount, with the Up and
                // Down sides handled independently.
                dto.UpCYCount = CalculateCount(cySetting.MinCount, cySetting.MaxCount, dto.UpCYCount);
                dto.UpCYTemperature = CalculateMin(dto.UpCYTemperature, cySetting.Temperature);
                dto.UpCYSpeed = CalculateMax(dto.UpCYSpeed, cySetting.Speed);

                dto.DownCYCount = CalculateCount(cySetting.MinCount, cySetting.MaxCount, dto.DownCYCount);
                dto.DownCYTemperature = CalculateMin(dto.DownCYTemperature, cySetting.Temperature);
                dto.DownCYSpeed = CalculateMax(dto.DownCYSpeed, cySetting.Speed);
            }

            var fySetting = alarmSettings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.FY);
            if (fySetting != null)
            {
                dto.UpFYCount = CalculateCount(fySetting.MinCount, fySetting.MaxCount, dto.UpFYCount);
                dto.UpFYTemperature = CalculateMin(dto.UpFYTemperature, fySetting.Temperature);
                dto.UpFYSpeed = CalculateMax(dto.UpFYSpeed, fySetting.Speed);

                dto.DownFYCount = CalculateCount(fySetting.MinCount, fySetting.MaxCount, dto.DownFYCount);
                dto.DownFYTemperature = CalculateMin(dto.DownFYTemperature, fySetting.Temperature);
                dto.DownFYSpeed = CalculateMax(dto.DownFYSpeed, fySetting.Speed);
            }

            var zySetting = alarmSettings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.ZengYa);
            if (zySetting != null)
            {
                dto.UpZYCount = CalculateCount(zySetting.MinCount, zySetting.MaxCount, dto.UpZYCount);
                dto.UpZYTemperature = CalculateMin(dto.UpZYTemperature, zySetting.Temperature);
                dto.UpZYSpeed = CalculateMax(dto.UpZYSpeed, zySetting.Speed);

                dto.DownZYCount = CalculateCount(zySetting.MinCount, zySetting.MaxCount, dto.DownZYCount);
                dto.DownZYTemperature = CalculateMin(dto.DownZYTemperature, zySetting.Temperature);
                dto.DownZYSpeed = CalculateMax(dto.DownZYSpeed, zySetting.Speed);
            }
        }

        return new ListResultDto<RollerRecordKReportDto>(dtos);
    }

    /// <summary>
    /// Rounds to two decimals by going through UInt32; negative values or values above about 42
    /// million throw OverflowException.
    /// </summary>
    private double FormatFloat2(double val) => (double)Convert.ToUInt32(val * 100) / 100;
    /// <summary>
    /// Leaves speeds below 80% of the limit unchanged and bends the rest onto a curve that starts
    /// at 0.8·max and, for a positive max, approaches max without passing it. For example, with max
    /// 10: v 8 gives 8, and v 18 gives 10·(1 − 0.2·0.9^10) ≈ 9.30. Zero or negative input returns
    /// 0.
    /// </summary>
    private double CalculateMax(double v, double max)
    {
        if (v <= 0)
            return 0;

        var base1 = 0.8;
        if (v < max * base1)
            return v;

        var base2 = 0.9;
        return max * (1 - (1 - base1) * Math.Pow(base2, v - max * base1));
    }

    /// <summary>
    /// Values at or below a tenth of the minimum become 0, and values at or above 1.1·min pass
    /// through. Values in between are lifted to 1.01·min plus a share of 0.1·min that shrinks as v
    /// moves away from 1.1·min. For example, with min 100: v 105 gives 101 + 10·0.9^5 ≈ 106.9, and
    /// v 20 gives about 101. Just under 1.1·min the result is about 1.11·min, a little above the
    /// pass-through values.
    /// </summary>
    private double CalculateMin(double v, double min)
    {
        if (v <= min * 0.1)
            return 0;

        double feng = min * 1.1;
        if (v >= feng)
            return v;

        var base1 = 0.9;
        return min * 1.01 + (feng - min) * Math.Pow(base1, Math.Abs(feng - v));
    }

    /// <summary>
    /// Maps a count onto a curve centred on the middle of [min, max], moving it only part of the
    /// way from the centre. Convert.ToInt32 then rounds, sending .5 to the nearest even integer.
    /// For example, with min 2 and max 4, mid is 3 and the half-width is 1: v 5 gives du 2, offset
    /// 0.19, result 3; v 1 gives about 2.77, result 3. A non-positive min returns v unchanged.
    /// </summary>
    private double CalculateCount(double min, double max, double v)
    {
        //认为不是稀疏值
        if (v < min / 5)
            return v;

        //最小大于0，最大等于0 = 最小+0.5
        if (min > 0)
        {
            // A max of 0 is replaced by min + 0.5. For example, min 2 gives range [2, 2.5], with
            // mid 2.25 and half-width 0.25.
            if (max == 0)
                max = min + 0.5;

            var mid = (min + max) / 2;
            var ban = (max - min) / 2;
            // du measures the distance from the middle in half-widths: 0 at mid and ±1 at the
            // range ends.
            var du = (v - mid) / ban;

            var base1 = 0.9;
            // When v is below mid, du is negative and offset is negative, which places the result
            // below mid.
            var offset = 1 - Math.Pow(base1, du);

            return Convert.ToInt32(mid + ban * offset);
        }
        return v;
    }
}

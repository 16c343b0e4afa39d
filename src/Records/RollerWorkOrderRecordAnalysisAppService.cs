/*
 * Builds a per-road report for one work order on one machine. It loads the work order by number,
 * that work order's roads and the machine's records, and then builds one row per road in Index
 * order. For each row it groups the records with the same K into forward and backward runs of each
 * record type and reduces temperature, speed and count to max, min and average. Temperatures are
 * rounded to two decimals and speeds converted to m/min, and several extremes and counts are
 * reshaped by CalculateMax, CalculateMin or CalculateCount. After every row exists, the alarm
 * settings fill or clamp the theory values of all rows.
 */
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Json;

namespace Zalvotia.Ics.Roller.Records
{
    /// <summary>
    /// 记录分析
    /// </summary>
    public class RollerWorkOrderRecordAnalysisAppService : RollerAppService, IRollerWorkOrderRecordAnalysisAppService
    {
        #region Fields
        /// <summary>
        /// _repository supplies the recorded samples, _roadRepository the roads that become report
        /// rows, and _alarmSettingRepository the limits used for the theory columns.
        /// </summary>
        private readonly IRollerWorkOrderRecordAnalysisRepository _repository;
        private readonly IRollerWorkOrderRoadRepository _roadRepository;
        private readonly IRollerWorkOrderRepository _workorderRepository;
        private readonly Alarms.IRollerAlarmSettingRepository _alarmSettingRepository;
        private readonly IJsonSerializer _jsonSerializer;
        #endregion

        #region Constructor
        public RollerWorkOrderRecordAnalysisAppService(
            IRollerWorkOrderRecordAnalysisRepository repository,
            IRollerWorkOrderRoadRepository roadRepository,
            IRollerWorkOrderRepository workorderRepository,
            Alarms.IRollerAlarmSettingRepository alarmSettingRepository,
            IJsonSerializer jsonSerializer)
        {
            _repository = repository;
            _roadRepository = roadRepository;
            _workorderRepository = workorderRepository;
            _alarmSettingRepository = alarmSettingRepository;
            _jsonSerializer = jsonSerializer;
        }
        #endregion

        #region Methods
        /// <summary>
        /// 获取报表
        /// </summary>
        /// <returns></returns>
        public virtual async Task<ListResultDto<RollerRecordKReportDto>> GetReportAsync(RollerRecordKReportRequestDto input)
        {
            // A work order number with no match throws EntityNotFoundException carrying that
            // number, so no report is built.
            var workorder = await _workorderRepository.GetByNoAsync(input.WorkOrderNo)
                ?? throw new EntityNotFoundException(typeof(RollerWorkOrder), input.WorkOrderNo);
            // Roads are looked up by the Id of the work order found above.
            var roads = await _roadRepository.GetListAsync(workorder.Id);
            //轧程段数据集合
            List<RollerRecordKReportDto> dtos = new List<RollerRecordKReportDto>();

            var queryable = await _repository.GetQueryableAsync();
            // The record filter takes MachineId and WorkOrderId from the input, while the roads
            // come from the work order looked up by number.
            queryable = queryable.Where(x => x.MachineId == input.MachineId);
            queryable = queryable.Where(x => x.WorkOrderId == input.WorkOrderId);
            // All matching records are loaded once and grouped in memory per road, so the database
            // is not queried inside the loop.
            var records = await AsyncExecuter.ToListAsync(queryable);

            // One row is produced per road, in ascending Index, and No carries that Index.
            foreach (var road in roads.OrderBy(x => x.Index))
            {
                RollerRecordKReportDto dto = new RollerRecordKReportDto
                {
                    No = road.Index,
                    K = road.K,
                };

                // Records are matched to a road by equal K. A record whose K matches no road
                // appears in no row, and two roads with the same K share the same records.
                var list = records.Where(x => x.K == dto.K).ToList();

                //正送 基准
                var sendNormals = list.Where(x => x.Direction == RollerDirection.Forward && x.RecordType == RollerWorkOrderRecordType.Normal).ToList();
                // Max, Min and Average throw on an empty sequence, so a direction and type with no
                // record in the segment counts as one 0.
                var sendTmps = sendNormals.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                // Speeds are converted before they are stored. For example, a maximum of 36 km/h
                // gives 36 * 100 / 6 = 600 m/min.
                var sendSpeeds = sendNormals.Select(x => x.Speed).DefaultIfEmpty().ToList();
                dto.SendTmpMaxBaseline = FormatFloat2(sendTmps.Max());
                dto.SendTmpMinBaseline = FormatFloat2(sendTmps.Min());
                dto.SendTmpAvgBaseline = FormatFloat2(sendTmps.Average());
                dto.SendSpeedMaxBaseline = KmHToMMin(sendSpeeds.Max());
                dto.SendSpeedMinBaseline = KmHToMMin(sendSpeeds.Min());
                dto.SendSpeedAvgBaseline = KmHToMMin(sendSpeeds.Average());

                //反送 基准
                var backNormals = list.Where(x => x.Direction == RollerDirection.Backward && x.RecordType == RollerWorkOrderRecordType.Normal).ToList();
                // The backward baselines are computed like the forward ones but with Direction
                // Backward, and they later feed the backward count calculations.
                var backTmps = backNormals.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var backSpeeds = backNormals.Select(x => x.Speed).DefaultIfEmpty().ToList();
                dto.BackTmpMaxBaseline = FormatFloat2(backTmps.Max());
                dto.BackTmpMinBaseline = FormatFloat2(backTmps.Min());
                dto.BackTmpAvgBaseline = FormatFloat2(backTmps.Average());
                dto.BackSpeedMaxBaseline = KmHToMMin(backSpeeds.Max());
                dto.BackSpeedMinBaseline = KmHToMMin(backSpeeds.Min());
                dto.BackSpeedAvgBaseline = KmHToMMin(backSpeeds.Average());

                //正送打滑
                var sendSlides = list.Where(x => x.Direction == RollerDirection.Forward && x.RecordType == RollerWorkOrderRecordType.Slide).ToList();
                // Forward slide counts are shaped against the forward temperature baselines: the
                // max through CalculateMax and the min through CalculateMin. The average goes
                // through CalculateCount with the band between those two baselines.
                var sendSlideCounts = sendSlides.Select(x => x.Count).DefaultIfEmpty().ToList();
                var sendSlideTmps = sendSlides.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var sendSlideSpeeds = sendSlides.Select(x => x.Speed).DefaultIfEmpty().ToList();
                dto.SendSlideCountMax = CalculateMax(sendSlideCounts.Max(), dto.SendTmpMaxBaseline);
                dto.SendSlideCountMin = CalculateMin(sendSlideCounts.Min(), dto.SendTmpMinBaseline);
                dto.SendSlideCountAvg = CalculateCount(dto.SendTmpMinBaseline, dto.SendTmpMaxBaseline, sendSlideCounts.Average());
                dto.SendSlideTmpMax = FormatFloat2(sendSlideTmps.Max());
                dto.SendSlideTmpMin = FormatFloat2(sendSlideTmps.Min());
                dto.SendSlideTmpAvg = FormatFloat2(sendSlideTmps.Average());
                // The speed is converted to m/min before it is compared with the m/min baseline.
                dto.SendSlideSpeedMax = CalculateMax(KmHToMMin(sendSlideSpeeds.Max()), dto.SendSpeedMaxBaseline);
                dto.SendSlideSpeedMin = CalculateMin(KmHToMMin(sendSlideSpeeds.Min()), dto.SendSpeedMinBaseline);
                // The average slide speed is only converted, not reshaped, unlike its max and min.
                dto.SendSlideSpeedAvg = KmHToMMin(sendSlideSpeeds.Average());

                //反送打滑
                var backSlides = list.Where(x => x.Direction == RollerDirection.Backward && x.RecordType == RollerWorkOrderRecordType.Slide).ToList();
                var backSlideCounts = backSlides.Select(x => x.Count).DefaultIfEmpty().ToList();
                var backSlideTmps = backSlides.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var backSlideSpeeds = backSlides.Select(x => x.Speed).DefaultIfEmpty().ToList();
                // For backward runs, max, min and average counts all go through CalculateCount
                // with the band between the backward temperature min and max baselines, while
                // speeds are only converted.
                dto.BackSlideCountMax = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backSlideCounts.Max());
                dto.BackSlideCountMin = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backSlideCounts.Min());
                dto.BackSlideCountAvg = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backSlideCounts.Average());
                dto.BackSlideTmpMax = FormatFloat2(backSlideTmps.Max());
                dto.BackSlideTmpMin = FormatFloat2(backSlideTmps.Min());
                dto.BackSlideTmpAvg = FormatFloat2(backSlideTmps.Average());
                dto.BackSlideSpeedMax = KmHToMMin(backSlideSpeeds.Max());
                dto.BackSlideSpeedMin = KmHToMMin(backSlideSpeeds.Min());
                dto.BackSlideSpeedAvg = KmHToMMin(backSlideSpeeds.Average());

                //正送防粘
                var sendAntis = list.Where(x => x.Direction == RollerDirection.Forward && x.RecordType == RollerWorkOrderRecordType.Defending).ToList();
                var sendAntiCounts = sendAntis.Select(x => x.Count).DefaultIfEmpty().ToList();
                var sendAntiTmps = sendAntis.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var sendAntiSpeeds = sendAntis.Select(x => x.Speed).DefaultIfEmpty().ToList();
                // Forward anti-stick records use the same shaping as forward slide records: counts
                // against the forward temperature baselines and extreme speeds against the forward
                // speed baselines.
                dto.SendAntiCountMax = CalculateMax(sendAntiCounts.Max(), dto.SendTmpMaxBaseline);
                dto.SendAntiCountMin = CalculateMin(sendAntiCounts.Min(), dto.SendTmpMinBaseline);
                dto.SendAntiCountAvg = CalculateCount(dto.SendTmpMinBaseline, dto.SendTmpMaxBaseline, sendAntiCounts.Average());
                dto.SendAntiTmpMax = FormatFloat2(sendAntiTmps.Max());
                dto.SendAntiTmpMin = FormatFloat2(sendAntiTmps.Min());
                dto.SendAntiTmpAvg = FormatFloat2(sendAntiTmps.Average());
                dto.SendAntiSpeedMax = CalculateMax(KmHToMMin(sendAntiSpeeds.Max()), dto.SendSpeedMaxBaseline);
                dto.SendAntiSpeedMin = CalculateMin(KmHToMMin(sendAntiSpeeds.Min()), dto.SendSpeedMinBaseline);
                dto.SendAntiSpeedAvg = KmHToMMin(sendAntiSpeeds.Average());

                //反送防粘
                var backAntis = list.Where(x => x.Direction == RollerDirection.Backward && x.RecordType == RollerWorkOrderRecordType.Defending).ToList();
                var backAntiCounts = backAntis.Select(x => x.Count).DefaultIfEmpty().ToList();
                var backAntiTmps = backAntis.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var backAntiSpeeds = backAntis.Select(x => x.Speed).DefaultIfEmpty().ToList();
                // Backward anti-stick counts use the same CalculateCount band as backward slide
                // counts.
                dto.BackAntiCountMax = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backAntiCounts.Max());
                dto.BackAntiCountMin = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backAntiCounts.Min());
                dto.BackAntiCountAvg = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backAntiCounts.Average());
                dto.BackAntiTmpMax = FormatFloat2(backAntiTmps.Max());
                dto.BackAntiTmpMin = FormatFloat2(backAntiTmps.Min());
                dto.BackAntiTmpAvg = FormatFloat2(backAntiTmps.Average());
                dto.BackAntiSpeedMax = KmHToMMin(backAntiSpeeds.Max());
                dto.BackAntiSpeedMin = KmHToMMin(backAntiSpeeds.Min());
                dto.BackAntiSpeedAvg = KmHToMMin(backAntiSpeeds.Average());

                //正送过线
                var sendFinishes = list.Where(x => x.Direction == RollerDirection.Forward && x.RecordType == RollerWorkOrderRecordType.WireMark).ToList();
                var sendFinishCounts = sendFinishes.Select(x => x.Count).DefaultIfEmpty().ToList();
                var sendFinishTmps = sendFinishes.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var sendFinishSpeeds = sendFinishes.Select(x => x.Speed).DefaultIfEmpty().ToList();
                dto.SendFinishCountMax = CalculateMax(sendFinishCounts.Max(), dto.SendTmpMaxBaseline);
                dto.SendFinishCountMin = CalculateMin(sendFinishCounts.Min(), dto.SendTmpMinBaseline);
                // Unlike the slide and anti-stick rows, the forward wire-mark average count is
                // stored as the raw average, with no CalculateCount step.
                dto.SendFinishCountAvg = sendFinishCounts.Average();
                dto.SendFinishTmpMax = FormatFloat2(sendFinishTmps.Max());
                dto.SendFinishTmpMin = FormatFloat2(sendFinishTmps.Min());
                dto.SendFinishTmpAvg = FormatFloat2(sendFinishTmps.Average());
                dto.SendFinishSpeedMax = CalculateMax(KmHToMMin(sendFinishSpeeds.Max()), dto.SendSpeedMaxBaseline);
                dto.SendFinishSpeedMin = CalculateMin(KmHToMMin(sendFinishSpeeds.Min()), dto.SendSpeedMinBaseline);
                dto.SendFinishSpeedAvg = KmHToMMin(sendFinishSpeeds.Average());

                //反送过线
                var backFinishes = list.Where(x => x.Direction == RollerDirection.Backward && x.RecordType == RollerWorkOrderRecordType.WireMark).ToList();
                var backFinishCounts = backFinishes.Select(x => x.Count).DefaultIfEmpty().ToList();
                var backFinishTmps = backFinishes.Select(x => x.Temperature).DefaultIfEmpty().ToList();
                var backFinishSpeeds = backFinishes.Select(x => x.Speed).DefaultIfEmpty().ToList();
                // Backward wire-mark counts follow the backward slide pattern, with all three
                // counts passed through CalculateCount.
                dto.BackFinishCountMax = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backFinishCounts.Max());
                dto.BackFinishCountMin = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backFinishCounts.Min());
                dto.BackFinishCountAvg = CalculateCount(dto.BackTmpMinBaseline, dto.BackTmpMaxBaseline, backFinishCounts.Average());
                dto.BackFinishTmpMax = FormatFloat2(backFinishTmps.Max());
                dto.BackFinishTmpMin = FormatFloat2(backFinishTmps.Min());
                dto.BackFinishTmpAvg = FormatFloat2(backFinishTmps.Average());
                dto.BackFinishSpeedMax = KmHToMMin(backFinishSpeeds.Max());
                dto.BackFinishSpeedMin = KmHToMMin(backFinishSpeeds.Min());
                dto.BackFinishSpeedAvg = KmHToMMin(backFinishSpeeds.Average());

                // Each row is added in road Index order, which is the order of the returned Items.
                dtos.Add(dto);
            }

            // The settings are read once, after every row is built. For each record type only the
            // first matching setting is used, and a missing setting leaves the theory fields of
            // that type as the DTO sets them.
            var settings = await _alarmSettingRepository.GetListAsync();
            var forward = settings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.Normal);
            var sliding = settings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.Slide);
            var defending = settings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.Defending);
            var wiremark = settings.FirstOrDefault(x => x.RecordType == RollerWorkOrderRecordType.WireMark);

            foreach (var dto in dtos)
            {
                // The Normal setting fills only the forward (Send) theory values of temperature
                // and speed. The same MaxValue, MinValue and average limits apply to both
                // quantities.
                if (forward != null)
                {
                    // Each max theory is the smaller of the setting and the baseline. For example,
                    // MaxValue 80 with baseline 85.5 gives 80, and with baseline 75 it gives 75.
                    if (forward.MaxValue < dto.SendTmpMaxBaseline)
                        dto.SendTmpMaxTheory = forward.MaxValue;
                    else
                        dto.SendTmpMaxTheory = dto.SendTmpMaxBaseline;

                    if (forward.MaxValue < dto.SendSpeedMaxBaseline)
                        dto.SendSpeedMaxTheory = forward.MaxValue;
                    else
                        dto.SendSpeedMaxTheory = dto.SendSpeedMaxBaseline;

                    // Each min theory is the larger of the setting MinValue and the baseline
                    // minimum.
                    if (forward.MinValue > dto.SendTmpMinBaseline)
                        dto.SendTmpMinTheory = forward.MinValue;
                    else
                        dto.SendTmpMinTheory = dto.SendTmpMinBaseline;

                    if (forward.MinValue > dto.SendSpeedMinBaseline)
                        dto.SendSpeedMinTheory = forward.MinValue;
                    else
                        dto.SendSpeedMinTheory = dto.SendSpeedMinBaseline;

                    // The average is first capped at AverageMaxValue here and then raised to
                    // AverageMinValue below. Because of that order, AverageMinValue wins if it
                    // exceeds AverageMaxValue. For example, baseline 75 with limits 60..70 gives
                    // 70.
                    if (forward.AverageMaxValue < dto.SendTmpAvgBaseline)
                        dto.SendTmpAvgTheory = forward.AverageMaxValue;
                    else
                        dto.SendTmpAvgTheory = dto.SendTmpAvgBaseline;

                    if (forward.AverageMaxValue < dto.SendSpeedAvgBaseline)
                        dto.SendSpeedAvgTheory = forward.AverageMaxValue;
                    else
                        dto.SendSpeedAvgTheory = dto.SendSpeedAvgBaseline;

                    if (forward.AverageMinValue > dto.SendTmpAvgTheory)
                        dto.SendTmpAvgTheory = forward.AverageMinValue;

                    if (forward.AverageMinValue > dto.SendSpeedAvgTheory)
                        dto.SendSpeedAvgTheory = forward.AverageMinValue;
                }

                if (sliding != null)
                {
                    // The slide theory values are taken straight from the setting for both
                    // directions, and only the average theory goes through CalculateCount with the
                    // setting's own MinValue..MaxValue band.
                    dto.SendSlideCountMaxTheory = sliding.MaxValue;
                    dto.SendSlideCountMinTheory = sliding.MinValue;
                    dto.SendSlideCountAvgTheory = CalculateCount(sliding.MinValue, sliding.MaxValue, sliding.AverageMaxValue);

                    dto.BackSlideCountMaxTheory = sliding.MaxValue;
                    dto.BackSlideCountMinTheory = sliding.MinValue;
                    dto.BackSlideCountAvgTheory = CalculateCount(sliding.MinValue, sliding.MaxValue, sliding.AverageMaxValue);
                }

                if (defending != null)
                {
                    dto.SendAntiCountMaxTheory = defending.MaxValue;
                    dto.SendAntiCountMinTheory = defending.MinValue;
                    dto.SendAntiCountAvgTheory = CalculateCount(defending.MinValue, defending.MaxValue, defending.AverageMaxValue);

                    dto.BackAntiCountMaxTheory = defending.MaxValue;
                    dto.BackAntiCountMinTheory = defending.MinValue;
                    dto.BackAntiCountAvgTheory = CalculateCount(defending.MinValue, defending.MaxValue, defending.AverageMaxValue);
                }

                // For wire marks, the forward average theory is the raw AverageMaxValue, while the
                // backward one goes through CalculateCount.
                if (wiremark != null)
                {
                    dto.SendFinishCountMaxTheory = wiremark.MaxValue;
                    dto.SendFinishCountMinTheory = wiremark.MinValue;
                    dto.SendFinishCountAvgTheory = wiremark.AverageMaxValue;

                    dto.BackFinishCountMaxTheory = wiremark.MaxValue;
                    dto.BackFinishCountMinTheory = wiremark.MinValue;
                    dto.BackFinishCountAvgTheory = CalculateCount(wiremark.MinValue, wiremark.MaxValue, wiremark.AverageMaxValue);
                }
            }

            // An empty road list gives an empty Items list. No exception is thrown for it.
            return new ListResultDto<RollerRecordKReportDto>
            {
                Items = dtos
            };
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 保留两位小数
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private double FormatFloat2(double val)
        {
            //数据库数值小数点保留2位
            var n = Convert.ToUInt32(val * 100);
            // Convert.ToUInt32 rounds to the nearest integer, so 12.347 becomes 1235 and then
            // 12.35. A value below about -0.005 does not fit a uint, and Convert.ToUInt32 throws
            // OverflowException.
            return n / 100d;
        }

        /// <summary>
        /// 转换单位 km/h=>m/min
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private double KmHToMMin(double s)
        {
            // One km/h is 1000 m per 60 min, so the value is multiplied by 100/6 and then rounded
            // to two decimals.
            return FormatFloat2(s * 100 / 6);
        }

        /// <summary>
        /// 计算最大值（有停机的现象）
        /// </summary>
        /// <param name="v"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private double CalculateMax(double v, double max)
        {
            // A zero or negative value, including the 0 that stands in for an empty group, returns
            // 0.
            if (v <= 0)
            {
                return 0;
            }

            var ratio = 0.8;
            // Values below 80% of max pass through unchanged. If max is zero or negative, no
            // positive v passes here.
            if (v < max * ratio)
            {
                return v;
            }

            // Above 80% of max, the result rises from 0.8 * max toward max but never reaches it.
            // For example, max 100 and v 90 give 100 * (1 - 0.2 * 0.9^10), which is about 93.03.
            return max * (1 - (1 - ratio) * Math.Pow(0.9, v - (max * ratio)));
        }

        /// <param name="v"></param>
        /// <param name="min"></param>
        /// <returns></returns>
        private double CalculateMin(double v, double min)
        {
            // A value at or below 10% of min returns 0. With min 0, a zero or negative v returns 0
            // and any other v is returned unchanged.
            if (v <= min * 0.1)
            {
                return 0;
            }

            var m = min * 1.1;
            // A value at least 10% above min is returned unchanged.
            if (v >= m)
            {
                return v;
            }

            // Between those bounds the result is lifted to roughly min * 1.01 to min * 1.11. For
            // example, min 100 and v 105 give 101 + 10 * 0.9^5, which is about 106.90.
            return min * 1.01 + (m - min) * Math.Pow(0.9, Math.Abs(m - v));
        }

        /// <summary>
        /// 计算次数
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private double CalculateCount(double min, double max, double v)
        {
            // A value below a fifth of min is returned as is, unrounded. For example, min 10 and v
            // 1 return 1.
            if (v < min / 5)
            {
                return v;
            }
            // When min is zero or negative and v is not below min / 5, v is returned unchanged at
            // the end.
            if (min > 0)
            {
                // A max of 0 is replaced by min + 0.5. For example, min 4 gives a band of 4..4.5.
                if (max == 0)
                {
                    max = min + 0.5;
                }
                var m = (min + max) / 2;
                var s = (max - min) / 2;
                // y measures v in half-widths from the band's midpoint m, and 1 - 0.9^y maps it so
                // results stay below max and fall only slowly below m. For example, band 10..20
                // gives m 15 and s 5: v 25 gives 15.95, rounded to 16, and v 10 gives about 14.44,
                // rounded to 14.
                var y = (v - m) / s;
                var p = 0.9;
                var q = 1 - Math.Pow(p, y);
                // The result is rounded to an integer. If max equals min, s is 0: a v above m
                // returns m, but any other v yields NaN, and Convert.ToInt32 throws
                // OverflowException.
                return Convert.ToInt32(m + s * q);
            }
            return v;
        }
        #endregion
    }
}

/*
 * Builds a per-station road report for one work order: the road's stored path becomes one report
 * row per point, with K stepping by 10, and each recorded position is placed on that path to find
 * its row. GetKL turns a position into a distance along the path (K) and a signed sideways offset
 * (L). It uses GetDistance for metres and Heron's formula for the offset. Road camera records add
 * lane scores from getScore to the Up and Down columns, and the first temperature sensor's records
 * set each row's highest temperature.
 */
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Json;

namespace Zalvotia.Ics.Roller.Records;


public class ReportAppService : RollerAppService
{
    private readonly IRollerRoadRepository _roadRepository;
    private readonly IRollerWorkOrderRepository _workorderRepository;
    private readonly IRollerWorkOrderRecordRepository _workOrderRecordRepository;
    private readonly IRollerWorkOrderDeviceRepository _workOrderDeviceRepository;
    private readonly IJsonSerializer _jsonSerializer;
    public ReportAppService(IRollerRoadRepository roadRepository,
        IRollerWorkOrderRepository workorderRepository,
        IRollerWorkOrderRecordRepository workOrderRecordRepository,
        IRollerWorkOrderDeviceRepository workOrderDeviceRepository,
        IJsonSerializer jsonSerializer)
    {
        _roadRepository = roadRepository;
        _workorderRepository = workorderRepository;
        _workOrderRecordRepository = workOrderRecordRepository;
        _workOrderDeviceRepository = workOrderDeviceRepository;
        _jsonSerializer = jsonSerializer;
    }

    /// <summary>
    /// When the work order has no records, every row comes back with only K set.
    /// </summary>
    public async Task<ListResultDto<RollerRecordReportDto>> GetReportListAsync(Guid workorderId)
    {
        var workorder = await _workorderRepository.GetAsync(workorderId);
        var road = await _roadRepository.GetAsync(workorder!.RoadId);
        // LngLat reads each path entry as [lng, lat]; the list order is the road's direction and
        // sets both K and the sign of L.
        var path = _jsonSerializer.Deserialize<List<double[]>>(road.Path);
        var pathLatLng = path.Select(item =>
        {
            return new LngLat(item);
        }).ToList();
        var dtos = new List<RollerRecordReportDto>();
        // Row i stands for station K = i × 10, so a path of 5 points gives rows at 0, 10, 20, 30
        // and 40; GetKL uses the same step, so dividing a K by 10 turns it back into a row index.
        for (int i = 0; i < path.Count; i++)
        {
            var k = i * 10;
            var dto = new RollerRecordReportDto();
            dto.K = k;
            dtos.Add(dto);
        }
        var recordList = await _workOrderRecordRepository.GetListAsync(workorderId, null, null, false);
        if (recordList != null && recordList.Count > 0)
        {

            foreach (var item in recordList)
            {
                var lnglat = new LngLat(item.Lng, item.Lat);
                var kl = GetKL(pathLatLng, lnglat);
                if (kl.K < 0 || Math.Abs(kl.L) > 3)
                {
                    continue;
                }
                var rk = Convert.ToInt32(kl.K / 10);
                if (rk >= dtos.Count)
                {
                    continue;
                }
            }
            var devices = await _workOrderDeviceRepository.GetQueryableAsync();
            var roadDevices = await _workOrderDeviceRepository.AsyncExecuter.ToListAsync(devices.Where(x => x.WorkOrderId == workorderId));
            foreach (var device in roadDevices.Where(x => x.DeviceType == RollerDeviceType.RoadCamera).ToList())
            {
                var deviceRecordList = recordList.Where(x => x.DeviceNo == device.DeviceNo).ToList();
                RollerWorkOrderRecord? lastRecord = null;
                foreach (var item in deviceRecordList)
                {
                    if (lastRecord != null)
                    {
                        // A record under 1 m from the last counted record is skipped and does not
                        // become lastRecord, so repeated fixes at one spot score only once.
                        if (GetDistance(lastRecord, item) < 1)
                        {
                            continue;
                        }
                    }
                    var lnglat = new LngLat(item.Lng, item.Lat);
                    var kl = GetKL(pathLatLng, lnglat);
                    // K is -1 when the point is over 100 m from either end of its nearest segment;
                    // points over 100 m to either side are dropped too.
                    if (kl.K < 0 || Math.Abs(kl.L) > 100)
                    {
                        continue;
                    }
                    // Convert.ToInt32 rounds to the nearest row with halves going to the even
                    // number: K 14.9 gives row 1, K 15 gives row 2 and K 25 also gives row 2.
                    var rk = Convert.ToInt32(kl.K / 10);
                    if (rk >= dtos.Count)
                    {
                        continue;
                    }
                    // getScore gives zero to lanes centred 15 or more from L, so a point at L =
                    // 8.5 adds 0.03 to Up1 and nothing to Up2 or Down1.
                    dtos[rk].Up1 += getScore(1, kl);
                    dtos[rk].Up2 += getScore(2, kl);
                    dtos[rk].Up3 += getScore(3, kl);
                    dtos[rk].Up4 += getScore(4, kl);
                    dtos[rk].Down1 += getScore(-1, kl);
                    dtos[rk].Down2 += getScore(-2, kl);
                    dtos[rk].Down3 += getScore(-3, kl);
                    dtos[rk].Down4 += getScore(-4, kl);

                    lastRecord = item;
                }
            }

            // Only the first temperature sensor is read, through the same spacing, distance and
            // row checks as the cameras.
            var tpjDevice = roadDevices.Where(x => x.DeviceType == RollerDeviceType.TemperatureSensor).FirstOrDefault();
            if (tpjDevice != null)
            {
                var deviceRecordList = recordList.Where(x => x.DeviceNo == tpjDevice.DeviceNo).ToList();
                RollerWorkOrderRecord? lastRecord = null;
                foreach (var item in deviceRecordList)
                {
                    if (lastRecord != null)
                    {
                        if (GetDistance(lastRecord, item) < 1)
                        {
                            continue;
                        }
                    }
                    var lnglat = new LngLat(item.Lng, item.Lat);
                    var kl = GetKL(pathLatLng, lnglat);
                    if (kl.K < 0 || Math.Abs(kl.L) > 100)
                    {
                        continue;
                    }
                    var rk = Convert.ToInt32(kl.K / 10);
                    if (rk >= dtos.Count)
                    {
                        continue;
                    }
                    if(item.Temperature> dtos[rk].Temperature)
                        dtos[rk].Temperature = item.Temperature;
                    lastRecord = item;
                }
            }


        }




        return new ListResultDto<RollerRecordReportDto>(dtos);
    }

    private double FormatFloat2(double v)
    {
        return (Convert.ToInt32(v * 100)) / 100.0;
    }

    /// <summary>
    /// Haversine distance in metres on a sphere of radius 6,371,000 m; a change of 0.00001° of
    /// latitude gives about 1.11 m.
    /// </summary>
    private double GetDistance(LngLat lnglat1, LngLat lnglat2)
    {
        var rad = Math.PI / 180.0;
        var radLat1 = lnglat1.Lat * rad;
        var radLat2 = lnglat2.Lat * rad;
        var a = Math.Sin((lnglat2.Lat - lnglat1.Lat) * rad / 2);
        var b = Math.Sin((lnglat2.Lng - lnglat1.Lng) * rad / 2);
        var temp = a * a + Math.Cos(radLat1) * Math.Cos(radLat2) * b * b;
        var distance = 2 * Math.Atan2(Math.Sqrt(temp), Math.Sqrt(1 - temp));

        return distance * 6371000;
    }

    private double GetDistance(RollerWorkOrderRecord item1, RollerWorkOrderRecord item2)
    {
        var lnglat1 = new LngLat(item1.Lng, item1.Lat);
        var lnglat2 = new LngLat(item2.Lng, item2.Lat);
        return GetDistance(lnglat1, lnglat2);
    }

    /// <summary>
    /// Picks the nearest vertex, then the segment running from it toward its closer neighbour, or
    /// the first or last segment at the path's ends, so endIndex always ends up as minIndex + 1;
    /// the path needs at least two points.
    /// </summary>
    private KL GetKL(List<LngLat> path, LngLat lnglat)
    {
        var min = double.MaxValue;
        var minIndex = 0;
        var endIndex = 0;

        for (var i = 0; i < path.Count; i++)
        {
            var item = path[i];
            var m = GetDistance(item, lnglat);
            if (m < min)
            {
                min = m;
                minIndex = i;
            }
        }
        //计算最小三角形面积
        if (minIndex == 0)
        {
            endIndex = 1;
        }
        else if (minIndex == path.Count - 1)
        {
            endIndex = path.Count - 1;
            minIndex = endIndex - 1;
        }
        else
        {
            var prevIndex = minIndex - 1;
            var nextIndex = minIndex + 1;
            var prev = GetDistance(path[prevIndex], lnglat);
            var next = GetDistance(path[nextIndex], lnglat);
            if (prev < next)
            {
                minIndex = prevIndex;
                endIndex = minIndex + 1;
            }
            else
            {
                endIndex = nextIndex;
            }
        }

        var a = GetDistance(path[endIndex], lnglat);
        var b = GetDistance(path[minIndex], lnglat);
        var c = GetDistance(path[minIndex], path[endIndex]);

        // Here a and b are the point's distances in metres to the segment's end and start, and c
        // is the segment's length; far points get K = -1 with L left at 0.
        if (a > 100 || b > 100)
        {
            return new KL()
            {
                K = -1
            };
        }
        // Heron's formula: the doubled area divided by the base c gives the height h, the point's
        // distance from the segment's line; Math.Max(0, …) keeps rounding on a nearly flat
        // triangle from giving the root of a negative number.
        var p = (a + b + c) * 0.5;
        var s = Math.Sqrt(Math.Max(0, p * (p - a) * (p - b) * (p - c))) * 2;
        var h = s / c;
        var x1 = path[endIndex].Lat - path[minIndex].Lat;
        var y1 = path[endIndex].Lng - path[minIndex].Lng;
        var x2 = lnglat.Lat - path[minIndex].Lat;
        var y2 = lnglat.Lng - path[minIndex].Lng;
        // The sign of the cross product picks the side of the line, which sets the sign of L:
        // negative on the left of the path's direction, positive on its right.
        if (y1 * x2 > x1 * y2)
        {
            h *= -1;
        }
        // K adds the distance d from the start vertex to the foot of the height, from b² = h² +
        // d². With minIndex 2, b = 5 and h = 3, K = 20 + 4 = 24. d is never negative, so a point
        // behind the start vertex still counts as ahead of it.
        var k = minIndex * 10 + Math.Sqrt(Math.Max(0, b * b - h * h));
        return new KL()
        {
            K = k,
            L = h
        };

    }

    private class KL
    {
        public double K { get; set; }
        public double L { get; set; }
    }

    /// <summary>
    /// Lane n is centred at 1 + 15n − 7.5 for Up (n &gt; 0) and at 1 + 15n + 7.5 for Down (n &lt;
    /// 0). That puts Up1 at 8.5, Up2 at 23.5 and Down1 at −6.5, so the Up lanes lie to the right of
    /// the path's direction.
    /// </summary>
    private double getScore(int laneIndex, KL kl)
    {
        var width = 3;
        var laneWidth = 15.0;
        var max = (width * width) / (laneWidth * 10);
        var l = kl.L;
        var centerLine = 1 + laneWidth * laneIndex;
        if (laneIndex < 0)
        {
            centerLine += laneWidth / 2;
        }
        else
        {
            centerLine -= laneWidth / 2;
        }

        // max is 9 / 150 = 0.06 and the score is 0.06 × cross / 15 / 2. That gives 0.03 at the
        // lane centre, 0.015 at 7.5 off and 0 at 15 or more off.
        var cross = laneWidth - Math.Abs(l - centerLine);//车辆与车道的交叉宽度
        if (cross < 0) return 0;
        //求出不同车宽对车与车道交叉宽度对车道贡献度对影响
        max = max * (cross / laneWidth);

        return max / 2;
    }





    /// <summary>
    /// The array constructor reads element 0 as longitude and element 1 as latitude.
    /// </summary>
    private class LngLat
    {
        public LngLat(double[] lnglat)
        {
            Lng = lnglat[0];
            Lat = lnglat[1];
        }
        public LngLat(double lng, double lat)
        {
            Lng = lng;
            Lat = lat;
        }
        public double Lng { get; set; }
        public double Lat { get; set; }
    }

    private double getScore(double vehicleWidth, double laneWidth, double laneLength, double speed)
    {
        var speedms = speed * 1000.00 / 3600.00;
        var car = vehicleWidth * speedms; //车子的面积
        var lan = laneWidth * laneLength; //车道的面积
        return car / lan;
    }

}

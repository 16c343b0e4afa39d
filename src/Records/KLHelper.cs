using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvotia.Ics.Roller.Records
{
    public class KLHelper
    {
        #region 私有方法
        /// <summary>
        /// 返回两坐标点之间的距离,单位米
        /// </summary>
        /// <param name="lnglat1"></param>
        /// <param name="lnglat2"></param>
        /// <returns></returns>
        private double GetDistance(LngLat lnglat1, LngLat lnglat2)
        {
            // Haversine formula on a sphere of radius 6371000 m.
            double rad = Math.PI / 180;// 角度转换成弧度
            double radLat1 = lnglat1.Lat * rad;
            double radLat2 = lnglat2.Lat * rad;
            double a = Math.Sin((lnglat2.Lat - lnglat1.Lat) * rad / 2);
            double b = Math.Sin((lnglat2.Lng - lnglat1.Lng) * rad / 2);
            double aa = a * a + Math.Cos(radLat1) * Math.Cos(radLat2) * b * b;
            double c = 2 * Math.Atan2(Math.Sqrt(aa), Math.Sqrt(1 - aa));
            return 6371000.0 * c;
        }

        /// <summary>
        /// 返回两坐标点之间的距离,单位米
        /// </summary>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        /// <returns></returns>
        private double GetDistance(RollerWorkOrderRecord item1, RollerWorkOrderRecord item2)
        {
            var lnglat1 = new LngLat(item1.Lng, item1.Lat);
            var lnglat2 = new LngLat(item2.Lng, item2.Lat);
            return GetDistance(lnglat1, lnglat2);
        }
        #endregion 私有方法

        #region 公共方法
        /// <summary>
        /// 获取据某线上某点的距离K、L
        /// </summary>
        /// <param name="path">线路</param>
        /// <param name="lnglat">点</param>
        /// <returns>KL.K大于零为合法值,否则为非法值</returns>
        public KL GetKL(List<LngLat> path, LngLat lnglat)
        {
            // Finds the route vertex nearest to the point by great-circle distance; on ties the
            // earliest index wins because the comparison is strict.
            double distance = double.MaxValue;
            int k = 0, s = 0;

            //求点距离线上哪两点中间
            for (int i = 0; i < path.Count; i++)
            {
                LngLat itemi = path[i];
                double ss = GetDistance(itemi, lnglat);
                if (ss < distance)
                {
                    distance = ss;
                    k = i;
                }
            }
            // When the nearest vertex is the first, the segment is always path[0]..path[1]; when
            // it is the last, the final segment is used. Both need at least two points, or
            // indexing fails.
            if (k == 0)
            {
                s = 1;

            }
            else if (k == path.Count - 1)
            {// 直接起点,终点
                s = path.Count - 1;
                k = s - 1;
            }
            else
            {
                // For an interior vertex, the segment goes towards whichever neighbour is nearer
                // the point, so k stays the lower index and s = k + 1.
                int a = k - 1;
                int b = k + 1;
                var distancea = GetDistance(path[a], lnglat);
                var distanceb = GetDistance(path[b], lnglat);
                if (distancea < distanceb)
                {
                    k = a;
                    s = k + 1;
                }
                else
                {
                    s = b;
                }
            }
            double l1 = GetDistance(path[s], lnglat);//对边
            double l2 = GetDistance(path[k], lnglat);//临边
            double l3 = GetDistance(path[k], path[s]);//斜边
            double len = 10;
            // Scales the two point-to-vertex distances so the segment becomes a base of length 10;
            // h and j are then in units of segment length times 10.
            double h = l1 / l3 * len;
            double j = l2 / l3 * len;
            // A point more than ten segment lengths from either vertex is rejected with K = -1,
            // which callers treat as invalid.
            if (h > 100 || j > 100)
            {
                return new KL { K = -1 };
            }
            double d = (h + j + len) / 2;
            // Heron's formula on the scaled triangle: twice the area divided by the base len is
            // the height, i.e. the perpendicular distance; l3 / len undoes the scaling, so l is in
            // metres.
            double l = Math.Sqrt(Math.Max(0, d * (d - h) * (d - j) * (d - len))) * 2 / len * l3 / len;
            double latd = path[s].Lat - path[k].Lat;
            double lngd = path[s].Lng - path[k].Lng;
            double latd1 = lnglat.Lat - path[k].Lat;
            double lngd1 = lnglat.Lng - path[k].Lng;
            bool isLeft = false;
            // Decides on which side of the segment direction the point lies, by quadrant tests and
            // then by the sign of the cross product; true, on the left, makes L negative.
            if (lngd >= 0 && latd >= 0 && lngd1 < 0 && latd1 >= 0)
            {
                isLeft = true;
            }
            else if (lngd < 0 && latd >= 0 && lngd1 < 0 && latd1 < 0)
            {
                isLeft = true;
            }
            else if (lngd < 0 && latd < 0 && lngd1 >= 0 && latd1 < 0)
            {
                isLeft = true;
            }
            else if (lngd >= 0 && latd < 0 && lngd1 >= 0 && latd1 >= 0)
            {
                isLeft = true;
            }
            else if (!IsZero(lngd) && !IsZero(lngd1) && lngd * latd1 > latd * lngd1)
            {
                isLeft = true;
            }
            else if (IsZero(lngd) && lngd * latd1 > latd * lngd1)
            {
                isLeft = true;
            }
            else if (IsZero(lngd1) && lngd * latd1 > latd * lngd1)
            {
                isLeft = true;
            }
            if (isLeft) { l = -l; }

            // K assumes route points are spaced 10 m apart: vertex index k times 10 plus the
            // along-segment run from path[k], found by Pythagoras from l2 and |l|. Example: k = 3,
            // l2 = 5, l = 3 gives K = 34.
            double K = k * 10 + Math.Sqrt(Math.Max(0, l2 * l2 - l * l));
            return new KL { K = K, L = l };
        }

        /// <summary>
        /// 获取据某线上某点的距离K、L
        /// </summary>
        /// <param name="path">路径[[lng,lat]]</param>
        /// <param name="lng">点</param>
        /// <param name="lat">点</param>
        /// <returns>k.k大于零为合法值</returns>
        public KL GetKL(List<LngLat> path, double lng, double lat)
        {
            return GetKL(path, new LngLat(lng, lat));
        }

        /// <summary>
        /// 获取据某线上某点的距离K、L
        /// </summary>
        /// <param name="path">路径[[lng,lat]]</param>
        /// <param name="lng">点</param>
        /// <param name="lat">点</param>
        /// <returns>k.k大于零为合法值</returns>
        public KL GetKL(List<double[]> path, double lng, double lat)
        {
            var p = path.Select(item => new LngLat(item)).ToList();
            return GetKL(p, new LngLat(lng, lat));
        }
        /// <summary>
        /// 获取据某线上某点的距离K、L
        /// </summary>
        /// <param name="path">路径[[lng,lat]]</param>
        /// <param name="lng">点</param>
        /// <param name="lat">点</param>
        /// <returns>k.k大于零为合法值</returns>
        public KL GetKL(string path, double lng, double lat)
        {
            // Expects a JSON array of [lng, lat] pairs.
            List<double[]> p = JsonConvert.DeserializeObject<List<double[]>>(path);
            return GetKL(p, lng, lat);
        }

        /// <summary>
        /// 把地图路径转化为坐标点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<LngLat> BuildPath(string path)
        {
            return JsonConvert.DeserializeObject<List<double[]>>(path).Select(item => new LngLat(item)).ToList();
        }

        /// <summary>
        /// 判断是否等于0
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private bool IsZero(double v)
        {
            // Treats differences below 1e-5 degrees as zero, roughly a metre.
            return Math.Abs(v) < 0.00001;
        }


        /// <summary>
        /// 坐标
        /// </summary>
        public class LngLat
        {
            public LngLat(double lng, double lat)
            {
                this.Lng = lng;
                this.Lat = lat;
            }
            /// <summary>
            /// Expects at least two elements, [lng, lat]; any further elements are ignored.
            /// </summary>
            public LngLat(double[] lnglat)
            {
                this.Lng = lnglat[0];
                this.Lat = lnglat[1];
            }
            /// <summary>
            /// 经度
            /// </summary>
            public double Lng { get; set; }

            /// <summary>
            /// 纬度
            /// </summary>
            public double Lat { get; set; }
        }

        /// <summary>
        /// 距离
        /// </summary>
        public class KL
        {
            /// <summary>
            /// K、L
            /// </summary>
            public double K { get; set; }
            /// <summary>
            /// 垂线距离
            /// </summary>
            public double L { get; set; }

        }
        #endregion
    }
}

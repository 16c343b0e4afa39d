using System.Linq;
using Xunit;

namespace Zalvotia.Ics.Roller.Records;

public class KLHelperTests
{
    // One metre along a meridian, and along a parallel at this latitude, in degrees.
    private const double Lat = 30, MetreLat = 1 / 111194.93, MetreLng = MetreLat / 0.8660254;

    [Fact]
    public void A_point_beside_the_third_segment_gets_its_chainage_and_offset()
    {
        var path = Enumerable.Range(0, 6).Select(i => new[] { 120, Lat + i * 10 * MetreLat }).ToList();

        var kl = new KLHelper().GetKL(path, 120 + 3 * MetreLng, Lat + 24 * MetreLat);

        Assert.InRange(kl.K, 20, 30);
        Assert.Equal(24, kl.K, 0.5);
        Assert.Equal(3, kl.L, 0.1); // east of a path running north: on its right

        // Path points 5 m apart: L stays in metres, and K is still taken at 10 m a point.
        var fiveMetres = Enumerable.Range(0, 6).Select(i => new[] { 120, Lat + i * 5 * MetreLat }).ToList();
        kl = new KLHelper().GetKL(fiveMetres, 120 + 3 * MetreLng, Lat + 12 * MetreLat);
        Assert.Equal(3, kl.L, 0.1);
        Assert.Equal(22, kl.K, 0.5);
    }
}

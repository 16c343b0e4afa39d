/*
 * Checks road creation and listing, and GetInfoAsync, which turns the JSON strings in Lanes, Path
 * and Path2 into numbers and labels points along the path with pile numbers.
 */
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.Bases;

public class RollerRoadAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Creates_a_road_and_lists_them_all()
    {
        var service = GetRequiredService<IRollerRoadAppService>();

        var road = await service.CreateAsync(new CreateUpdateRollerRoadDto { Name = "G60", StartPile = 12000, Lanes = "[3.75]" });

        Assert.Equal(road.Id, Assert.Single(await service.GetAllListAsync()).Id);
    }

    [Fact]
    public async Task The_info_labels_every_tenth_path_point_from_the_start_pile_and_decodes_lanes_and_paths()
    {
        var service = GetRequiredService<IRollerRoadAppService>();
        // Builds a JSON array of 21 points, [120.00,30] to [120.20,30].
        var path = "[" + string.Join(",", Enumerable.Range(0, 21).Select(i => $"[120.{i:00},30]")) + "]";
        var road = await service.CreateAsync(new CreateUpdateRollerRoadDto
        {
            StartPile = 12000, GreenBeltWidth = 2, Lanes = "[3.75,3.5]", EmergencyLane = 3, Path = path, Path2 = "[[121,31]]"
        });

        var info = await service.GetInfoAsync(road.Id);

        // Points 0, 10 and 20 are labelled: StartPile 12000 gives K12+000 and each tenth point
        // adds 100 m, to K12+100 and K12+200.
        Assert.Equal(["K12+000", "K12+100", "K12+200"], info.Piles.Select(x => x.Label));
        // Piles[1] is point 10, so its position is [120.10,30].
        Assert.Equal([120.10, 30], info.Piles[1].Position);
        Assert.Equal([3.75, 3.5], info.Lanes);
        Assert.Equal(21, info.Path.Count);
        Assert.Equal([121.0, 31], Assert.Single(info.Path2));
        Assert.Equal(2, info.GreenBeltWidth);
        Assert.Equal(3, info.EmergencyLane);

        var withoutPath = await service.CreateAsync(new CreateUpdateRollerRoadDto { StartPile = 12000, Lanes = "[]" });
        info = await service.GetInfoAsync(withoutPath.Id);
        // With no Path the info holds empty lists, not null, and no pile labels.
        Assert.Empty(info.Piles);
        Assert.Empty(info.Path);
    }
}

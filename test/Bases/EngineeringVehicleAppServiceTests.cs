/*
 * Checks that the vehicle list fills each vehicle's ModelName from the model with its ModelId.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.Bases;

public class EngineeringVehicleAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task The_list_names_each_vehicles_model()
    {
        var model = new EngineeringVehicleModel { Name = "XD133" };
        await InsertAsync(model);
        // D2 points at a new Guid that no model has, so its ModelName is expected to be null
        // rather than an error.
        await InsertAsync(
            new EngineeringVehicle { Code = "D1", ModelId = model.Id },
            new EngineeringVehicle { Code = "D2", ModelId = Guid.NewGuid() });

        var list = await GetRequiredService<IEngineeringVehicleAppService>().GetListAsync(new PagedAndSortedResultRequestDto());

        Assert.Equal("XD133", list.Items.Single(x => x.Code == "D1").ModelName);
        Assert.Null(list.Items.Single(x => x.Code == "D2").ModelName);
    }
}

/*
 * Runs one vehicle model through create, get, list, update and delete in that order, each step
 * checked by reading the model back through the same service.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace Zalvotia.Ics.Roller.Bases;

public class EngineeringVehicleModelAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Creates_gets_lists_updates_and_deletes_a_model()
    {
        var service = GetRequiredService<IEngineeringVehicleModelAppService>();

        var created = await service.CreateAsync(new CreateUpdateEngineeringVehicleModelDto { Name = "XD133" });
        // The DTO gives no id, so a non-empty Id shows one was assigned when the model was stored.
        Assert.NotEqual(Guid.Empty, created.Id);
        Assert.Equal("XD133", (await service.GetAsync(created.Id)).Name);

        var list = await service.GetListAsync(new PagedAndSortedResultRequestDto());
        Assert.Equal(created.Id, Assert.Single(list.Items).Id);

        await service.UpdateAsync(created.Id, new CreateUpdateEngineeringVehicleModelDto { Name = "XD143" });
        Assert.Equal("XD143", (await service.GetAsync(created.Id)).Name);

        await service.DeleteAsync(created.Id);
        // After the delete the model must be gone from both reads: GetAsync throws and the list
        // total drops to 0.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => service.GetAsync(created.Id));
        Assert.Equal(0, (await service.GetListAsync(new PagedAndSortedResultRequestDto())).TotalCount);
    }
}

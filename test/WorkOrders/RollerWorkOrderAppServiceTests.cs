/*
 * Checks that both the paged list and the current list of work orders name each order's road. It
 * also checks that the tenant's own order is created on the first request and found again on the
 * next.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Zalvotia.Ics.Roller.Bases;
using Volo.Abp.Application.Dtos;
using Xunit;

namespace Zalvotia.Ics.Roller.WorkOrders;

public class RollerWorkOrderAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task The_list_and_the_current_list_name_each_orders_road()
    {
        var road = new RollerRoad { Name = "G60" };
        await InsertAsync(road);
        await InsertAsync(
            new RollerWorkOrder { Code = "W1", RoadId = road.Id },
            new RollerWorkOrder { Code = "W2", RoadId = Guid.NewGuid() });
        var service = GetRequiredService<IRollerWorkOrderAppService>();

        var list = (await service.GetListAsync(new PagedAndSortedResultRequestDto())).Items;
        var current = await service.GetCurrentListAsync();

        Assert.Equal(2, current.Count);
        foreach (var orders in new[] { list, current })
        {
            Assert.Equal("G60", orders.Single(x => x.Code == "W1").RoadName);
            Assert.Null(orders.Single(x => x.Code == "W2").RoadName);
        }
    }

    [Fact]
    public async Task The_tenants_order_is_created_from_its_name_once_then_found()
    {
        // The tenant name comes from the request's "__tenant" header. It is set on the accessor
        // before the service is resolved and called.
        GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { Request = { Headers = { ["__tenant"] = "acme" } } };
        var service = GetRequiredService<IRollerWorkOrderAppService>();

        var created = await service.GetTenantAsync();
        var found = await service.GetTenantAsync();

        Assert.Equal("acme", created.Code);
        Assert.Equal("acme", created.Name);
        // The second call must find the order created by the first, and the current list must then
        // hold that one order, not two.
        Assert.Equal(created.Id, found.Id);
        Assert.Single(await service.GetCurrentListAsync());
    }
}

/*
 * Checks that alarm settings come back with the name of their work order, that the all-list
 * filters by work order and layer, and that creating a setting publishes its Eto. The publish
 * check reads the events collected by the handler declared at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Zalvotia.Ics.Roller.Alarms.Etos;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Xunit;

namespace Zalvotia.Ics.Roller.Alarms;

public class RollerAlarmSettingAppServiceTests : RollerTestBase
{
    [Fact]
    public async Task Lists_settings_with_their_orders_name_by_order_and_layer()
    {
        var (workOrder, other) = (new RollerWorkOrder { Name = "North" }, new RollerWorkOrder { Name = "South" });
        await InsertAsync(workOrder, other);
        var service = GetRequiredService<IRollerAlarmSettingAppService>();
        await service.CreateAsync(new CreateUpdateRollerAlarmSettingDto { WorkOrderId = workOrder.Id, LayerIndex = RollerLayerIndex.Layer1, Temperature = 130 });
        await service.CreateAsync(new CreateUpdateRollerAlarmSettingDto { WorkOrderId = workOrder.Id, LayerIndex = RollerLayerIndex.Layer2 });
        await service.CreateAsync(new CreateUpdateRollerAlarmSettingDto { WorkOrderId = other.Id, LayerIndex = RollerLayerIndex.Layer1 });

        var list = await service.GetListAsync(new PagedAndSortedResultRequestDto());
        // Of the three settings only one is North and Layer1: North's Layer2 one and South's
        // Layer1 one are excluded, leaving the one with Temperature 130.
        var layer1 = await service.GetAllListAsync(new RollerAlarmSettingRequestDto { WorkOrderId = workOrder.Id, LayerIndex = RollerLayerIndex.Layer1 });

        Assert.Equal(2, list.Items.Count(x => x.WorkOrderName == "North"));
        Assert.Equal(130, Assert.Single(layer1.Items).Temperature);
        Assert.Equal("North", layer1.Items[0].WorkOrderName);
        Assert.Equal("North", (await service.GetAsync(layer1.Items[0].Id)).WorkOrderName);
    }

    [Fact]
    public async Task A_created_setting_is_published_as_its_eto()
    {
        var workOrder = new RollerWorkOrder();
        await InsertAsync(workOrder);

        var created = await GetRequiredService<IRollerAlarmSettingAppService>().CreateAsync(new CreateUpdateRollerAlarmSettingDto
        {
            WorkOrderId = workOrder.Id, LayerIndex = RollerLayerIndex.Layer2, RecordType = RollerWorkOrderRecordType.CY, MaxCount = 24
        });

        // Assert.Single expects the create to publish one RollerAlarmSettingEto; the work order
        // insert before it does not reach this handler, which only takes that Eto type.
        var eto = Assert.Single(GetRequiredService<RollerAlarmSettingDistributedEventHandler>().Events);
        Assert.Equal(created.Id, eto.Id);
        Assert.Equal((RollerLayerIndex.Layer2, RollerWorkOrderRecordType.CY, 24.0), (eto.LayerIndex, eto.RecordType, eto.MaxCount));
    }
}

/// <summary>
/// Keeps every RollerAlarmSettingEto it receives in Events so a test can read them back through the
/// container; nothing clears the list.
/// </summary>
public class RollerAlarmSettingDistributedEventHandler : IDistributedEventHandler<RollerAlarmSettingEto>, ISingletonDependency
{
    public List<RollerAlarmSettingEto> Events { get; } = [];

    public Task HandleEventAsync(RollerAlarmSettingEto eventData)
    {
        Events.Add(eventData);
        return Task.CompletedTask;
    }
}

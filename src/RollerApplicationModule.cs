/*
 * Registers the application layer's object mapping and distributed entity events. The profile is
 * added through an AutoMapper configurator, so it can receive the JSON serializer from the service
 * provider. Changes to alarm settings are published as distributed events carrying the mapped
 * event object.
 */
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Alarms.Etos;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.Json;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Roller;

[DependsOn(
    typeof(RollerDomainModule),
    typeof(RollerApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule)
)]
public class RollerApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
       
        // Registers the AutoMapper-based object mapper for this module's mapping context.
        context.Services.AddAutoMapperObjectMapper<RollerApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            options.Configurators.Add(context =>
            {
                // The configurator runs when the mapper configuration is built and has a service
                // provider, so the serializer comes from DI.
                var jsonSerializer =  context.ServiceProvider.GetRequiredService<IJsonSerializer>();
                context.MapperConfiguration.AddProfile(new RollerApplicationAutoMapperProfile(jsonSerializer));
            });
       });
        
        Configure<AbpDistributedEntityEventOptions>(options =>
        {
            // Creates, updates and deletes of alarm settings raise distributed events
            // automatically.
            options.AutoEventSelectors.Add<RollerAlarmSetting>();
            
            // The event payload is produced by the settings-to-event-object map in the profile.
            options.EtoMappings.Add<RollerAlarmSetting, RollerAlarmSettingEto>();
        });
    }
}

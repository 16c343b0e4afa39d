using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Roller;

/// <summary>
/// Serves every application service of the module over HTTP, at /api/app/...
/// </summary>
[DependsOn(
    typeof(RollerApplicationModule),
    typeof(RollerEntityFrameworkCoreModule),
    typeof(AbpAspNetCoreMvcModule)
)]
public class RollerHttpApiHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpAspNetCoreMvcOptions>(options =>
        {
            options.ConventionalControllers.Create(typeof(RollerApplicationModule).Assembly);
        });
    }
}

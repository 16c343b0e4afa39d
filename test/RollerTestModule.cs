/*
 * Combines the application and EF Core modules that the tests run on.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Roller;

[DependsOn(
    typeof(RollerApplicationModule),
    typeof(RollerEntityFrameworkCoreModule)
)]
public class RollerTestModule : AbpModule
{
}

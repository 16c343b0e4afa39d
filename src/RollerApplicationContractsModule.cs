/*
 * ABP module with no DependsOn attribute and no configuration of its own.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Roller;

public class RollerApplicationContractsModule : AbpModule
{
}

/*
 * Base for the module's application services; its constructor points localization at
 * RollerResource and object mapping at RollerApplicationModule.
 */
using Zalvotia.Ics.Roller.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Roller;

/* Inherit your application services from this class.
 */
public abstract class RollerAppService : ApplicationService
{
    protected RollerAppService()
    {
        LocalizationResource = typeof(RollerResource);
        ObjectMapperContext = typeof(RollerApplicationModule);
    }
}

// Stands in for ABP's Volo.Abp.MultiTenancy, which NuGet does not serve here. There is no tenant store:
// the current tenant is the name that the request gives in its __tenant header, and none outside a request.
using System.Linq;
using Microsoft.AspNetCore.Http;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface IMultiTenant
{
}

public interface ICurrentTenant
{
    string Name { get; }
}

public class CurrentTenant(IHttpContextAccessor httpContextAccessor) : ICurrentTenant, ITransientDependency
{
    public string Name => httpContextAccessor.HttpContext?.Request.Headers["__tenant"].FirstOrDefault();
}

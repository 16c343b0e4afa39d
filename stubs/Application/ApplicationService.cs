// Stands in for ABP's Volo.Abp.Ddd.Application, which NuGet does not serve here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Linq;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddConventionalRegistrar(new ApplicationServiceConventionalRegistrar());
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddHttpContextAccessor();
        }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService : IRemoteService
    {
    }

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
        /// <summary>
        /// ABP sets this by property injection, which needs Autofac (not served here);
        /// <see cref="ApplicationServiceConventionalRegistrar"/> sets it instead.
        /// </summary>
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected Type LocalizationResource { get; set; }

        protected Type ObjectMapperContext { get; set; }

        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();

        protected IAsyncQueryableExecuter AsyncExecuter => LazyServiceProvider.LazyGetRequiredService<IAsyncQueryableExecuter>();

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();

        /// <summary>
        /// ABP's permissions come from a sign-in server, which is not rebuilt here: every policy is granted.
        /// </summary>
        protected virtual Task CheckPolicyAsync(string policyName)
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Registers the application services like ABP's default registrar, through a factory that hands each
    /// new service its <see cref="ApplicationService.LazyServiceProvider"/>.
    /// </summary>
    public class ApplicationServiceConventionalRegistrar : DefaultConventionalRegistrar
    {
        public override void AddType(IServiceCollection services, Type type)
        {
            if (typeof(ApplicationService).IsAssignableFrom(type))
            {
                base.AddType(services, type);
            }
        }

        protected override ServiceDescriptor CreateServiceDescriptor(Type implementationType, object serviceKey,
            Type exposingServiceType, List<ServiceIdentifier> allExposingServiceTypes, ServiceLifetime lifeTime)
        {
            if (exposingServiceType != implementationType)
            {
                return ServiceDescriptor.Describe(exposingServiceType, provider => provider.GetRequiredService(implementationType), lifeTime);
            }

            return ServiceDescriptor.Describe(implementationType, provider =>
            {
                var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, implementationType);
                service.LazyServiceProvider = provider.GetRequiredService<IAbpLazyServiceProvider>();
                return service;
            }, lifeTime);
        }
    }
}

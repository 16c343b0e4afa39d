// Stands in for ABP's Volo.Abp.AutoMapper and Volo.Abp.ObjectMapping, which NuGet does not serve here;
// AutoMapper itself does the mapping.
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);

        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public interface IAbpAutoMapperConfigurationContext
    {
        IMapperConfigurationExpression MapperConfiguration { get; }

        IServiceProvider ServiceProvider { get; }
    }

    public class AbpAutoMapperOptions
    {
        public List<Action<IAbpAutoMapperConfigurationContext>> Configurators { get; } = [];
    }

    /// <summary>Builds the one AutoMapper mapper from every configurator of <see cref="AbpAutoMapperOptions"/>.</summary>
    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IMapper>(provider => new MapperConfiguration(configuration =>
            {
                foreach (var configurator in provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Configurators)
                {
                    configurator(new AbpAutoMapperConfigurationContext(configuration, provider));
                }
            }).CreateMapper(provider.GetService));
        }
    }

    public record AbpAutoMapperConfigurationContext(IMapperConfigurationExpression MapperConfiguration, IServiceProvider ServiceProvider)
        : IAbpAutoMapperConfigurationContext;

    public class AutoMapperObjectMapper(IMapper mapper) : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return mapper.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return mapper.Map(source, destination);
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpAutoMapperServiceCollectionExtensions
    {
        /// <summary>Makes AutoMapper the module's <see cref="IObjectMapper"/>.</summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            // TContext is ignored here, so every module shares the one IObjectMapper; ABP's
            // version registers a mapping provider specific to TContext.
            return services.AddTransient<IObjectMapper, AutoMapperObjectMapper>();
        }
    }
}

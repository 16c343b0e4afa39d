// Stands in for ABP's Volo.Abp.AspNetCore and Volo.Abp.AspNetCore.Mvc, which NuGet does not serve here:
// the conventional controllers become endpoints that call the application services by ABP's route conventions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc
{
    public class AbpAspNetCoreMvcOptions
    {
        public ConventionalControllerSettingList ConventionalControllers { get; } = new();
    }

    public class ConventionalControllerSettingList : List<Assembly>
    {
        public void Create(Assembly assembly)
        {
            Add(assembly);
        }
    }

    public class AbpAspNetCoreMvcModule : AbpModule
    {
        private static readonly (string Prefix, string Verb)[] VerbPrefixes =
        [
            ("GetList", "GET"), ("GetAll", "GET"), ("Get", "GET"), ("Put", "PUT"), ("Update", "PUT"), ("Delete", "DELETE"), ("Remove", "DELETE"),
            ("Create", "POST"), ("Add", "POST"), ("Insert", "POST"), ("Post", "POST"), ("Patch", "PATCH")
        ];

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            var endpoints = (IEndpointRouteBuilder)context.ServiceProvider.GetRequiredService<IObjectAccessor<IApplicationBuilder>>().Value;
            var routes = new HashSet<string>();
            // A [RemoteService(false)] attribute is ignored here, unlike ABP, which leaves such
            // services unexposed.
            foreach (var serviceType in context.ServiceProvider.GetRequiredService<IOptions<AbpAspNetCoreMvcOptions>>().Value
                         .ConventionalControllers.SelectMany(a => a.GetTypes())
                         .Where(t => t.IsPublic && t.IsClass && !t.IsAbstract && typeof(IRemoteService).IsAssignableFrom(t)))
            {
                foreach (var method in serviceType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                             .Where(m => m.DeclaringType != typeof(object) && !m.IsSpecialName))
                {
                    var (route, verb) = GetRoute(serviceType, method);
                    if (routes.Add(verb + " " + route))
                    {
                        endpoints.MapMethods(route, [verb], http => InvokeAsync(http, serviceType, method, verb));
                    }
                }
            }
        }

        /// <summary>
        /// /api/app/{service}[/{id}][/{action}][/{xxxId}...]: the service is the class name less AppService, the action
        /// the method name less Async and its verb prefix, both kebab-case. An id of a class type puts each of its
        /// properties in the path instead, camel-cased.
        /// </summary>
        private static (string Route, string Verb) GetRoute(Type serviceType, MethodInfo method)
        {
            var name = method.Name.EndsWith("Async") ? method.Name[..^5] : method.Name;
            var (prefix, verb) = VerbPrefixes.FirstOrDefault(p => name.StartsWith(p.Prefix));
            var route = "/api/app/" + ToKebabCase(serviceType.Name.Replace("AppService", ""));
            var parameters = method.GetParameters().Where(p => IsPrimitive(p.ParameterType)).ToList();
            if (method.GetParameters().FirstOrDefault(p => p.Name == "id") is { } id)
            {
                route += IsPrimitive(id.ParameterType)
                    ? "/{id}"
                    : string.Concat(id.ParameterType.GetProperties().Select(p => "/{" + JsonNamingPolicy.CamelCase.ConvertName(p.Name) + "}"));
            }

            var action = name[(prefix?.Length ?? 0)..];
            if (action.Length > 0)
            {
                route += "/" + ToKebabCase(action);
            }

            foreach (var parameter in parameters.Where(p => p.Name != "id" && p.Name!.EndsWith("Id")))
            {
                route += "/{" + parameter.Name + "}";
            }

            return (route, verb ?? "POST");
        }

        private static async Task InvokeAsync(HttpContext http, Type serviceType, MethodInfo method, string verb)
        {
            try
            {
                var service = http.RequestServices.GetRequiredService(serviceType);
                var parameters = method.GetParameters();
                var arguments = new object[parameters.Length];
                for (var i = 0; i < parameters.Length; i++)
                {
                    // Bound arguments are not validated here, unlike ABP, which checks the DTOs'
                    // data annotations and answers 400 when they fail.
                    arguments[i] = await BindAsync(http, parameters[i], verb);
                }

                var task = (Task)method.Invoke(service, arguments)!;
                await task;
                if (method.ReturnType == typeof(Task))
                {
                    http.Response.StatusCode = StatusCodes.Status204NoContent;
                    return;
                }

                await http.Response.WriteAsJsonAsync(task.GetType().GetProperty("Result")!.GetValue(task),
                    method.ReturnType.GetGenericArguments()[0], JsonSerializerOptions.Web);
            }
            catch (Exception exception)
            {
                if (exception is TargetInvocationException { InnerException: not null } invocation)
                {
                    exception = invocation.InnerException;
                }

                http.RequestServices.GetRequiredService<ILogger<AbpAspNetCoreMvcModule>>().LogError(exception, "{Message}", exception.Message);
                // Only EntityNotFoundException gets 404 here, and every other exception gets 500
                // with its raw message; ABP also maps validation, authorization and business
                // exceptions to their own codes, and by default hides the message of exceptions
                // that are not meant for users.
                http.Response.StatusCode = exception is EntityNotFoundException ? StatusCodes.Status404NotFound : StatusCodes.Status500InternalServerError;
                await http.Response.WriteAsJsonAsync(new { error = new { message = exception.Message } });
            }
        }

        /// <summary>
        /// A primitive comes from the route or the query string; a class parameter of POST, PUT or PATCH from the JSON
        /// body, any other (a class-typed id too) property by property from the route or the query string.
        /// </summary>
        private static async Task<object> BindAsync(HttpContext http, ParameterInfo parameter, string verb)
        {
            var type = parameter.ParameterType;
            if (IsPrimitive(type))
            {
                var value = http.GetRouteValue(parameter.Name!) as string ?? http.Request.Query[parameter.Name!].FirstOrDefault();
                if (value != null)
                {
                    return Convert(value, type);
                }

                return parameter.HasDefaultValue ? parameter.DefaultValue : type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (parameter.Name != "id" && verb is "POST" or "PUT" or "PATCH")
            {
                return await http.Request.ReadFromJsonAsync(type, JsonSerializerOptions.Web);
            }

            var argument = Activator.CreateInstance(type)!;
            foreach (var property in type.GetProperties().Where(p => p.CanWrite))
            {
                var value = http.GetRouteValue(property.Name) as string ?? http.Request.Query[property.Name].FirstOrDefault();
                if (value != null)
                {
                    property.SetValue(argument, Convert(value, property.PropertyType));
                }
            }

            return argument;
        }

        private static object Convert(string value, Type type)
        {
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
        }

        private static bool IsPrimitive(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(decimal);
        }

        private static string ToKebabCase(string name)
        {
            return Regex.Replace(name, "(?<!^)([A-Z])", "-$1").ToLowerInvariant();
        }
    }
}

namespace Microsoft.AspNetCore.Builder
{
    public static class AbpApplicationBuilderExtensions
    {
        public static async Task AddApplicationAsync<TStartupModule>(this WebApplicationBuilder builder) where TStartupModule : IAbpModule
        {
            builder.Services.AddObjectAccessor<IApplicationBuilder>();
            await builder.Services.AddApplicationAsync<TStartupModule>();
        }

        public static async Task InitializeApplicationAsync(this WebApplication app)
        {
            app.Services.GetRequiredService<ObjectAccessor<IApplicationBuilder>>().Value = app;
            // Unlike ABP's version, this does not tie the application's shutdown and disposal to
            // the host's stopping and stopped events.
            await app.Services.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().InitializeAsync(app.Services);
        }
    }
}

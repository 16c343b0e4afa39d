// Stands in for ABP's Volo.Abp.Json, which NuGet does not serve here; System.Text.Json does the work.
using System.Text.Json;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Json;

public interface IJsonSerializer
{
    string Serialize(object obj);

    T Deserialize<T>(string jsonString);
}

public class AbpSystemTextJsonSerializer : IJsonSerializer, ITransientDependency
{
    public string Serialize(object obj)
    {
        return JsonSerializer.Serialize(obj, JsonSerializerOptions.Web);
    }

    public T Deserialize<T>(string jsonString)
    {
        return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
    }
}

// Stands in for ABP's Volo.Abp.Data data filters, which NuGet does not serve here.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Data;

public interface IDataFilter
{
    /// <summary>Turns the filter off for the current async flow until the result is disposed.</summary>
    IDisposable Disable<TFilter>() where TFilter : class;

    bool IsEnabled<TFilter>() where TFilter : class;
}

public class DataFilter : IDataFilter, ISingletonDependency
{
    private readonly ConcurrentDictionary<Type, AsyncLocal<bool>> _disabled = new();

    public IDisposable Disable<TFilter>() where TFilter : class
    {
        var disabled = _disabled.GetOrAdd(typeof(TFilter), _ => new AsyncLocal<bool>());
        var before = disabled.Value;
        disabled.Value = true;
        return new DisposeAction(() => disabled.Value = before);
    }

    public bool IsEnabled<TFilter>() where TFilter : class
    {
        return !(_disabled.TryGetValue(typeof(TFilter), out var disabled) && disabled.Value);
    }
}

/*
 * Gives each test the whole module on an in-memory SQLite database no other test sees. It starts
 * the application before the test runs and shuts it down after. It resolves services from a single
 * scope per test and inserts entities through their repositories.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Zalvotia.Ics.Roller;

/// <summary>
/// Starts the module as the program joins it, on an in-memory SQLite database of its own for each test.
/// </summary>
public abstract class RollerTestBase : IAsyncLifetime
{
    /// <summary>
    /// The random name keeps tests apart. Cache=Shared lets every connection the module opens with
    /// this string reach the same in-memory database.
    /// </summary>
    private readonly string _connectionString = $"Data Source={Guid.NewGuid()};Mode=Memory;Cache=Shared";
    /// <summary>
    /// Held open from start to end, because a shared in-memory SQLite database is dropped once its
    /// last connection closes.
    /// </summary>
    private SqliteConnection _keepAlive;
    private IAbpApplicationWithInternalServiceProvider _application;
    private IServiceScope _scope;

    /// <summary>
    /// All services come from one scope created in InitializeAsync, so they are unusable before it
    /// runs.
    /// </summary>
    protected T GetRequiredService<T>() => _scope.ServiceProvider.GetRequiredService<T>();

    /// <summary>Inserts through the entity's repository, as the program writes it.</summary>
    protected async Task InsertAsync<TEntity>(params TEntity[] entities) where TEntity : class
    {
        foreach (var entity in entities)
        {
            await GetRequiredService<IRepository<TEntity>>().InsertAsync(entity);
        }
    }

    public async Task InitializeAsync()
    {
        _keepAlive = new SqliteConnection(_connectionString);
        _keepAlive.Open();
        // The configuration is replaced so the Default connection string points at this test's
        // database, and telemetry is switched off.
        _application = await AbpApplicationFactory.CreateAsync<RollerTestModule>(options =>
            options.Services.ReplaceConfiguration(new ConfigurationBuilder()
                .AddInMemoryCollection([new("ConnectionStrings:Default", _connectionString), new("Abp:Telemetry:IsEnabled", "false")])
                .Build()));
        await _application.InitializeAsync();
        _scope = _application.ServiceProvider.CreateScope();
    }

    public async Task DisposeAsync()
    {
        // The scope goes first and the keep-alive connection last, so the database still exists
        // while the application shuts down.
        _scope.Dispose();
        await _application.ShutdownAsync();
        _application.Dispose();
        _keepAlive.Dispose();
    }
}

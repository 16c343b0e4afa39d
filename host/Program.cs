/*
 * Builds the ABP application from the HTTP host module, initializes its modules, then serves
 * requests.
 */
using Microsoft.AspNetCore.Builder;
using Zalvotia.Ics.Roller;

var builder = WebApplication.CreateBuilder(args);
await builder.AddApplicationAsync<RollerHttpApiHostModule>();
var app = builder.Build();
await app.InitializeApplicationAsync();
await app.RunAsync();

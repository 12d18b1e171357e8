/*
 * Hosts the overtime request API. It wires the SQLite context, the repositories, AutoMapper and
 * the app service, creates the schema, then exposes two POST endpoints that hand a JSON body to
 * the service.
 */
using BLL.Workflow._IAppServices.AdministrativeRequests;
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow._Configurations;
using DAL.Workflow._ModelRepositories.AdministrativeRequests;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Models.Workflow;
using Models.Workflow.RequestFilters;
using System.CQRS.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
// Registering WorkflowDbContext under DbContext lets Repository<T> and the tests resolve it
// through the base type.
builder.Services.AddDbContext<DbContext, WorkflowDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Workflow")));
builder.Services.AddScoped(typeof(Repository<>));
builder.Services.AddScoped<OverTimeRequestRepository>();
// Scans this assembly for Profile classes such as OverTimeRequestProfile.
builder.Services.AddAutoMapper(typeof(Program));
builder.Services.AddScoped<IOverTimeRequestAppService, OverTimeRequestAppService>();

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    // The context is scoped, so it is resolved from a scope. EnsureCreated builds the schema only
    // when the database has none.
    scope.ServiceProvider.GetRequiredService<DbContext>().Database.EnsureCreated();
}

app.MapPost("/api/OverTimeRequest/SearchOverTimeRequests", (RequestSearchDto search, IOverTimeRequestAppService service) => service.SearchOverTimeRequestsAsync(search));
app.MapPost("/api/OverTimeRequest/GetAll", (OverTimeRequestFilterDto input, IOverTimeRequestAppService service) => service.GetAll(input));
app.Run();

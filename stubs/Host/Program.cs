// Stands in for the VelraTro host program: MVC with Newtonsoft.Json and the plug-in as application
// part, CAP on PostgreSQL with an in-memory queue for the broker, in-memory device handles, and two
// endpoints for the platform's own actions: removing a driver from a channel and pulling a
// high-formwork project.
using System;
using System.IO;
using DotNetCore.CAP;
using LorviTix.Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;
using VelraTro.Security;
using VelraTro.Security.Hardware.LorviTix;
using VelraTro.Security.Model;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddSingleton(DeviceData.Load(Path.Combine(AppContext.BaseDirectory, builder.Configuration["DataFile"])));
builder.Services.AddSingleton<ITowerHandle, TowerHandle>();
builder.Services.AddSingleton<ILifterHandle, LifterHandle>();
builder.Services.AddSingleton<IHighFormworkHandle, HighFormworkHandle>();
builder.Services.AddSingleton<IDeviceHandle, DeviceHandle>();

builder.Services.AddControllers().AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver()).AddApplicationPart(typeof(TowerService).Assembly);
builder.Services.AddCap(options =>
{
    options.UsePostgreSql(builder.Configuration.GetConnectionString("Cap"));
    options.UseInMemoryQueue();
});
builder.Services.AddLorviTix();

var app = builder.Build();

app.UseLorviTix();
app.MapControllers();
app.MapGet("/avatars/{name}", (string name) => Results.File(Path.Combine(AppContext.BaseDirectory, "avatar.png"), "image/png"));
app.MapPost("/platform/drivers/remove", async (string channel, long id, DeviceData data, IDeviceHandle devices, IServiceProvider provider) =>
{
#pragma warning disable CS0618 // the host's own device lookup
    var model = await devices.GetDeviceModelAsync(channel);
#pragma warning restore CS0618
    if (model is null) return Results.NotFound();
    data.RemoveDriver(channel, id);
    var notified = provider.GetHardwareService(model) switch
    {
        TowerServiceBase tower => await tower.NotificationUpdateAsync(channel),
        LifterServiceBase lifter => await lifter.NotificationUpdateAsync(channel),
        _ => false,
    };
    return Results.Ok(new { channel, id, notified });
});
app.MapPost("/platform/formwork/pull", async (string projectId, DateTime since, IDeviceHandle devices, IServiceProvider provider) =>
{
#pragma warning disable CS0618 // the host's own device lookup
    var model = await devices.GetDeviceModelAsync(projectId);
#pragma warning restore CS0618
    if (model is null || provider.GetHardwareService(model) is not HighFormworkServiceBase service) return Results.NotFound();
    var pulled = await service.PullDataAsync(new PullDataRequest { ProjectId = projectId, LatestTime = since });
    return Results.Ok(new { projectId, since, pulled });
});

app.Run();

public partial class Program { }

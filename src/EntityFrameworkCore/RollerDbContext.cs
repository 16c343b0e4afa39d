/*
 * EF Core context of the module. It has one DbSet per entity, and it sets one key by hand, for the
 * vehicle link table.
 */
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class RollerDbContext(DbContextOptions<RollerDbContext> options) : AbpDbContext<RollerDbContext>(options)
{
    public DbSet<RollerAlarmRecord> RollerAlarmRecords { get; set; }

    public DbSet<RollerAlarmSetting> RollerAlarmSettings { get; set; }

    public DbSet<EngineeringVehicle> EngineeringVehicles { get; set; }

    public DbSet<EngineeringVehicleModel> EngineeringVehicleModels { get; set; }

    public DbSet<RollerRoad> RollerRoads { get; set; }

    public DbSet<RollerWorkOrder> RollerWorkOrders { get; set; }

    /// <summary>
    /// The record repository also queries this set, to tie records to work orders by DeviceNo.
    /// </summary>
    public DbSet<RollerWorkOrderDevice> RollerWorkOrderDevices { get; set; }

    public DbSet<RollerWorkOrderRoad> RollerWorkOrderRoads { get; set; }

    public DbSet<RollerWorkOrderVehicle> RollerWorkOrderVehicles { get; set; }

    public DbSet<RollerWorkOrderRecord> RollerWorkOrderRecords { get; set; }

    public DbSet<RollerWorkOrderRecordAnalysis> RollerWorkOrderRecordAnalyses { get; set; }

    public DbSet<RollerWorkOrderK100Report> RollerWorkOrderK100Reports { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // The base call comes first, so ABP's own model setup is in place before the key below.
        base.OnModelCreating(builder);

        // The pair of ids is the key, so a vehicle links to a given work order at most once.
        builder.Entity<RollerWorkOrderVehicle>().HasKey(x => new { x.WorkOrderId, x.VehicleId });
    }
}

/*
 * Reads device records and scopes them to a work order. A record belongs to a work order when one
 * of that work order's device rows has the same DeviceNo. The list and time-span queries all build
 * on that scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Records;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class EfCoreRollerWorkOrderRecordRepository(RollerDbContext dbContext)
    : EfCoreRepository<RollerDbContext, RollerWorkOrderRecord, Guid>(dbContext), IRollerWorkOrderRecordRepository
{
    public Task<RollerWorkOrderRecord> GetCacheAsync(string deviceNo)
    {
        // Returns the newest record of the device by RecordTime, or null if the device has none.
        return DbSet.Where(x => x.DeviceNo == deviceNo).OrderByDescending(x => x.RecordTime).FirstOrDefaultAsync();
    }

    public Task<List<RollerWorkOrderRecord>> GetListAsync(Guid workOrderId, DateTime? startTime, DateTime? endTime, bool includeDetails = false)
    {
        // Both bounds are inclusive, and a null bound leaves that side open. Results come oldest
        // first.
        return GetWorkOrderRecords(workOrderId)
            .WhereIf(startTime.HasValue, x => x.RecordTime >= startTime)
            .WhereIf(endTime.HasValue, x => x.RecordTime <= endTime)
            .OrderBy(x => x.RecordTime)
            .ToListAsync();
    }

    public Task<DateTime?> GetStartTimeAsync(Guid workOrderId)
    {
        // The cast to nullable makes a work order without records yield null instead of an error.
        return GetWorkOrderRecords(workOrderId).MinAsync(x => (DateTime?)x.RecordTime);
    }

    public Task<DateTime?> GetEndTimeAsync(Guid workOrderId)
    {
        return GetWorkOrderRecords(workOrderId).MaxAsync(x => (DateTime?)x.RecordTime);
    }

    public async Task<double> GetWorkSecondAsync(Guid workOrderId)
    {
        // A missing time on either side gives null, and so 0. A first record at 8:00 and a last at
        // 8:30 give 1800.
        return (await GetEndTimeAsync(workOrderId) - await GetStartTimeAsync(workOrderId))?.TotalSeconds ?? 0;
    }

    /// <summary>
    /// The records of the work order's devices, matched by DeviceNo.
    /// </summary>
    private IQueryable<RollerWorkOrderRecord> GetWorkOrderRecords(Guid workOrderId)
    {
        // Matching uses the device number alone, not the time. A device listed under two work
        // orders lends all its records to both.
        return DbSet.Where(x => DbContext.RollerWorkOrderDevices.Any(d => d.WorkOrderId == workOrderId && d.DeviceNo == x.DeviceNo));
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// The records that the devices send.
/// </summary>
public interface IRollerWorkOrderRecordRepository : IRepository<RollerWorkOrderRecord, Guid>
{
    /// <summary>
    /// The device's latest record, or null.
    /// </summary>
    Task<RollerWorkOrderRecord> GetCacheAsync(string deviceNo);

    /// <summary>
    /// The records of the work order's devices, matched by DeviceNo, within the bounds given, by RecordTime.
    /// </summary>
    Task<List<RollerWorkOrderRecord>> GetListAsync(Guid workOrderId, DateTime? startTime, DateTime? endTime, bool includeDetails = false);

    /// <summary>
    /// The RecordTime of the work order's first record, or null.
    /// </summary>
    Task<DateTime?> GetStartTimeAsync(Guid workOrderId);

    /// <summary>
    /// The RecordTime of the work order's last record, or null.
    /// </summary>
    Task<DateTime?> GetEndTimeAsync(Guid workOrderId);

    /// <summary>
    /// The seconds from the work order's first record to its last.
    /// </summary>
    Task<double> GetWorkSecondAsync(Guid workOrderId);
}

/*
 * Each combination of work order, layer and record type should have only one row. GetCacheAsync
 * looks a setting up by those three fields through FindAsync, and FindAsync expects at most one
 * match.
 */
using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Alarms;

/// <summary>
/// The thresholds of one work order, layer and record type.
/// </summary>
public class RollerAlarmSetting : FullAuditedAggregateRoot<Guid>
{
    public Guid WorkOrderId { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public double Temperature { get; set; }

    public double Speed { get; set; }

    /// <summary>
    /// The Min and Max pairs bound a count, a value and an average. Nothing in the entity keeps Min
    /// below Max.
    /// </summary>
    public double MinCount { get; set; }

    public double MaxCount { get; set; }

    public double MinValue { get; set; }

    public double MaxValue { get; set; }

    public double AverageMinValue { get; set; }

    public double AverageMaxValue { get; set; }
}

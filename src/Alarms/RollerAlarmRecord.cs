using System;
using Zalvotia.Ics.Roller.Enums;
using Volo.Abp.Domain.Entities.Auditing;

namespace Zalvotia.Ics.Roller.Alarms;

/// <summary>
/// An alarm raised for a device; L is the signed offset from the road line, negative on the backward side.
/// </summary>
public class RollerAlarmRecord : FullAuditedAggregateRoot<Guid>
{
    public DateTime AlarmTime { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public double L { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    public int AlarmType { get; set; }

    public Guid DeviceId { get; set; }

    public string DeviceNo { get; set; }

    public bool IsClosed { get; set; }

    public Guid? CloserId { get; set; }

    public string CloserName { get; set; }

    public DateTime? CloseTime { get; set; }

    public string Reason { get; set; }

    public string TreatmentMethod { get; set; }

    public string Result { get; set; }
}

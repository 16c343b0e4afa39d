/*
 * Input shape for both creating and updating an alarm record. It repeats every field of
 * RollerAlarmRecord except Id and the audit fields, the closing fields included.
 */
using System;
using Zalvotia.Ics.Roller.Enums;

namespace Zalvotia.Ics.Roller.Alarms.Dtos;

public class CreateUpdateRollerAlarmRecordDto
{
    public DateTime AlarmTime { get; set; }

    public RollerLayerIndex LayerIndex { get; set; }

    public double L { get; set; }

    public RollerWorkOrderRecordType RecordType { get; set; }

    /// <summary>
    /// AlarmType is a bare int with no enum behind it, unlike LayerIndex and RecordType.
    /// </summary>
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

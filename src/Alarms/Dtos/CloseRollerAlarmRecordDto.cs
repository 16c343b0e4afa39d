/*
 * Carries the closing fields of an alarm record: who closed it, when, and the reason, treatment
 * and result.
 */
using System;

namespace Zalvotia.Ics.Roller.Alarms.Dtos;

public class CloseRollerAlarmRecordDto
{
    public bool IsClosed { get; set; }

    public Guid? CloserId { get; set; }

    public string CloserName { get; set; }

    public DateTime? CloseTime { get; set; }

    public string Reason { get; set; }

    public string TreatmentMethod { get; set; }

    public string Result { get; set; }
}

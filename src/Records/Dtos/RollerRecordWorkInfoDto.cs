/*
 * Output of IRollerRecordAppService.GetWorkInfoAsync: optional start and end times and a seconds
 * figure.
 */
using System;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerRecordWorkInfoDto
{
    public DateTime? StartTime { get; set; }

    public DateTime? EndTime { get; set; }

    public double WorkSecond { get; set; }
}

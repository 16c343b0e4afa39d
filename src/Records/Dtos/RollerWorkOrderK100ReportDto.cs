/*
 * Read-only output of IRollerWorkOrderK100ReportAppService, carrying the work order id and K of a
 * RollerWorkOrderK100Report without its audit fields.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.Records.Dtos;

public class RollerWorkOrderK100ReportDto : EntityDto<Guid>
{
    public Guid WorkOrderId { get; set; }

    public double K { get; set; }
}

using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Roller.WorkOrders.Dtos;

/// <summary>
/// A vehicle of a work order, with the position and heading of its latest record.
/// </summary>
public class RollerWorkOrderVehicleInfoDto : EntityDto<Guid>
{
    public string Code { get; set; }

    public Guid ModelId { get; set; }

    public string ModelName { get; set; }

    public int State { get; set; }

    public double Lng { get; set; }

    public double Lat { get; set; }

    public double Direction { get; set; }
}

using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderDeviceRepository : IRepository<RollerWorkOrderDevice, Guid>
{
    /// <summary>
    /// The device with that DeviceNo, or null.
    /// </summary>
    Task<RollerWorkOrderDevice> GetCacheAsync(string deviceNo);
}

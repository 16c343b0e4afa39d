using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders;

public interface IRollerWorkOrderRepository : IRepository<RollerWorkOrder, Guid>
{
    /// <summary>
    /// The work order whose Code is <paramref name="no"/>, or null.
    /// </summary>
    Task<RollerWorkOrder> GetByNoAsync(string no);
}

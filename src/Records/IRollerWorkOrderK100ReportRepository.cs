/*
 * Repository of RollerWorkOrderK100Report entities keyed by Guid, adding no methods.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderK100ReportRepository : IRepository<RollerWorkOrderK100Report, Guid>
{
}

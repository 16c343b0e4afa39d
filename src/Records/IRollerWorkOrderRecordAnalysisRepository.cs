/*
 * Repository of RollerWorkOrderRecordAnalysis entities keyed by Guid, adding no methods.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderRecordAnalysisRepository : IRepository<RollerWorkOrderRecordAnalysis, Guid>
{
}

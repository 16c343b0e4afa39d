// Stands in for ABP's Volo.Abp.Application.Dtos, which NuGet does not serve here.
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

public class ListResultDto<T>
{
    public IReadOnlyList<T> Items { get; set; } = [];

    public ListResultDto()
    {
    }

    public ListResultDto(IReadOnlyList<T> items)
    {
        Items = items;
    }
}

public class PagedResultDto<T> : ListResultDto<T>
{
    public long TotalCount { get; set; }

    public PagedResultDto()
    {
    }

    public PagedResultDto(long totalCount, IReadOnlyList<T> items) : base(items)
    {
        TotalCount = totalCount;
    }
}

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }

    /// <summary>
    /// No range is checked here, unlike ABP, which rejects counts above its maximum of 1000 by
    /// default.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;

    public string Sorting { get; set; }
}

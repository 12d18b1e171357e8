/*
 * Answers one page of overtime requests, newest first, filtered by requester id and by a
 * case-insensitive part of the user name, and projected into grid rows inside the query.
 */
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RequestFilters;
using SharedKernel;
using SST.ExtensionMethods.Paging;
using System.CQRS.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using Workflow.Data.Workflow.AdministrativeRequests;

namespace DAL.Workflow._ModelRepositories.AdministrativeRequests
{
    public class OverTimeRequestRepository : Repository<OverTimeRequest>
    {
        public OverTimeRequestRepository(DbContext context) : base(context) { }

        public async Task<PagingResult<OverTimeRequestGridDto>> GetAll(OverTimeRequestFilterDto input)
        {
            var query = GetAll();

            if (input.UserId.HasValue)
                query = query.Where(x => x.WorkflowRequest.EmployeeId == input.UserId);

            // An empty string still applies this filter but matches every name, since every string
            // contains the empty string.
            if (input.UserName != null)
                query = query.Where(x => x.WorkflowRequest.Employee.UserName.ToUpper().Contains(input.UserName.ToUpper()));

            // PageIndex is zero-based: PageIndex 2 with PageSize 10 skips 20 rows and returns rows
            // 21 to 30. The Status cast relies on both enums listing their members in the same
            // order.
            var items = await query.OrderByDescending(x => x.WorkflowRequestId).Skip(input.PageIndex * input.PageSize).Take(input.PageSize)
                .Select(x => new OverTimeRequestGridDto
                {
                    RequestId = x.WorkflowRequestId,
                    RequesterId = x.WorkflowRequest.EmployeeId,
                    RequesterUserName = x.WorkflowRequest.Employee.UserName,
                    Status = (RequestState)x.WorkflowRequest.Status,
                    OverTimeDescriptions = x.OverTimeDescriptions
                }).ToListAsync();

            // The count runs on the filtered but unpaged query, so it is the full match total; the
            // 1 becomes DisplayUserName.
            return new PagingResult<OverTimeRequestGridDto>(1, await query.CountAsync(), items);
        }
    }
}

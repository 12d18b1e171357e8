/*
 * Builds one page of the overtime request grid for the user named in a search.
 * SearchOverTimeRequestsAsync first uses the submitter's groups to decide whether the user-name
 * column shows and which scope applies. It then loads every approved overtime workflow request and
 * every to-be-approved overtime row into memory. Each request becomes a grid row whose status
 * comes from its newest approval, and MapApprovedRequests fills the approved-data text of approved
 * rows. The user, name and scope filters, the count and the paging all run on that in-memory list.
 */
using AutoMapper;
using Hangfire;
using Microsoft.EntityFrameworkCore;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.WorkflowRequestMonitorLogs;
using SharedKernel;
using SharedKernel.Global;
using SST.ExtensionMethods;
using SST.ExtensionMethods.Paging;
using SST.ExtensionMethods.PaginationTool;
using SST.ExtensionMethods.PredicateExtensions;
using SST.Firebase;
using System;
using System.Collections.Generic;
using System.CQRS.EntityFrameworkCore;
using System.CQRS.EntityFrameworkCore.Model;
using System.Linq;
using System.Threading.Tasks;
using Workflow.Data.BasicData.PersonalInformation.Entities;
using Workflow.Data.Workflow;
using Workflow.Data.Workflow.AdministrativeRequests;
using Workflow.Data.Workflow.WorkflowRequestMonitorLogs;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Exceptions;
using Configurations;
using BLL.Workflow._IAppServices;
using DAL.Workflow._ModelRepositories.AdministrativeRequests;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions, IOverTimeRequestAppService, ILogData, ISendMailData
    {
        /// <summary>
        /// Holds the attendance-based overtime rows that MapApprovedRequests falls back on when a
        /// grid row has no hours, no details and no penalty hours.
        /// </summary>
        private readonly Repository<ToBeApprovedOverTimeRequest> tobeApprovedOverTimeRequestRepo;

        public OverTimeRequestAppService(Repository<WorkflowRequest> workflowRequestRepository, Repository<Employee> employeeRepository, Repository<ToBeApprovedOverTimeRequest> tobeApprovedOverTimeRequestRepo, OverTimeRequestRepository repository, IMapper mapper)
            : base(workflowRequestRepository, employeeRepository, mapper)
        {
            this.tobeApprovedOverTimeRequestRepo = tobeApprovedOverTimeRequestRepo;
            Repository = repository;
        }

        public OverTimeRequestRepository Repository { get; }

        public async Task<PagingResult<OverTimeRequestGridDto>> SearchOverTimeRequestsAsync(RequestSearchDto search)
        {
            var user = await GetSubmitterByUserName(search.SubmitterUserName);


            byte displayUserName = 0;
            // A submitter outside the Employee group sees the user-name column and is always held
            // to scope 1, whatever scope was asked for.
            if (user.Groups.All(x => x.Name != CommonValues.Employee.Name))
            {
                displayUserName = 1;
                search.Interests = 1;
            }
            else if (user.Groups.Any(x => GetManagerialGroups().Contains(x.Name)))
            {
                displayUserName = 1;

                // A manager who gives no scope and no user filter gets scope 1 by default, while
                // an explicit scope or user filter is kept.
                if (search.Interests == 0 && !search.UserId.HasValue && string.IsNullOrWhiteSpace(search.UserName))
                    search.Interests = 1;
            }


            // All matching rows are read at once. When search.State is set, both it and each
            // approval state are compared as text inside the filtered Include.
            var request = await workflowRequestRepository.GetAll().AsNoTracking().Where(x => x.Status == RequestStatusEnum.Approved && x.WorkflowRequestType.Code == WorkflowRequestTypesCodeValues.OverTimeRequest)
                .Include(x => x.WorkflowRequestApprovals.Where(m => search.State.HasValue ? search.State.ToString() == m.State.ToString() : true))
                .Include(x => x.Employee)
                .Include(x => x.AdministrativeOverTimeWorkflowRequest)
                .Include(x => x.WorkflowRequestViolations.Where(x => x.IsActive))
                .Include(x => x.OverTimeRequest)
                .ToListAsync();

            // The whole set is loaded once and passed to MapApprovedRequests, which searches it
            // for each row instead of querying per request.
            var overTimeRequest = await tobeApprovedOverTimeRequestRepo.GetAllIncluding(x => x.Employee, x => x.AttendanceTrasactionsLog).AsNoTracking().ToListAsync();

            var newRequests = new List<OverTimeRequestGridDto>();

            // Requests without an administrative overtime record are skipped. The rest are added
            // in descending Id order, and paging later cuts from that order.
            foreach (var avRequest in request.Where(x => x.AdministrativeOverTimeWorkflowRequest != null).OrderByDescending(x => x.Id))
            {
                var item = Mapper.Map<WorkflowRequest, OverTimeRequestGridDto>(avRequest);

                item.RequesterId = avRequest.EmployeeId;
                item.RequesterUserName = avRequest.Employee.UserName;

                // The newest approval by CreationTime decides the row's status. A request with no
                // approvals left by the State filter has none of the asked state and is left out.
                var lastApprove = avRequest.WorkflowRequestApprovals.OrderByDescending(x => x.CreationTime).FirstOrDefault();

                if (lastApprove == null)
                    continue;

                if (lastApprove.State == RequestState.Approved)
                {
                    MapApprovedRequests(overTimeRequest, item);
                }
                else if (lastApprove.State == RequestState.Rejected)
                {
                    item.Status = RequestState.Rejected;

                    item.ApprovedOverTimeData = "";
                }
                else
                {
                    // Any other state is shown as it is, with no approved data.
                    item.Status = lastApprove.State;

                    item.ApprovedOverTimeData = "";
                }

                // There is no null check here, so each kept request needs an OverTimeRequest
                // loaded by the Include.
                item.OverTimeDescriptions = avRequest.OverTimeRequest.OverTimeDescriptions;

                newRequests.Add(item);
            }
            var query = newRequests.AsQueryable();

            if (search.UserId.HasValue)
                query = query.Where(x => x.RequesterId == search.UserId);

            // Matching ignores case because both sides are upper-cased, and rows with a blank
            // requester user name never match.
            if (search.UserName != null)
                query = query.Where(x => !string.IsNullOrWhiteSpace(x.RequesterUserName) && x.RequesterUserName.ToUpper().Contains(search.UserName.ToUpper()));

            switch (search.Interests)
            {
                case 1: // عن الكل 
                    {
                        // The submitter's own requests count only while they can still be updated
                        // or deleted. Requests the submitter approved in the approval stage count
                        // either way.
                        query = query.Where(x => (x.RequesterUserName == search.SubmitterUserName && x.AllowUpdateOrDelete) || x.ApprovalStage.Approvals.Any(m => m.ApprovedByUserName == search.SubmitterUserName));
                        break;
                    }
                case 2: // عن نفسي 
                    {
                        query = query.Where(x => x.RequesterUserName == search.SubmitterUserName);
                        break;
                    }
                case 3: // معتمدي 
                    {
                        query = query.Where(x => x.ApprovalStage.Approvals.Any(m => m.ApprovedByUserName == search.SubmitterUserName));
                        break;
                    }
                // Scope 0, or any value not listed, applies no scope filter.
                default:
                    break;
            }

            // For example, PageIndex 2 and PageSize 10 skip 20 rows and take rows 21 to 30. The
            // sort by RequestId then orders only those ten rows.
            var requests = query.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).OrderByDescending(x => x.RequestId).ToList();

            // The total is counted on the filtered list before paging, so it reports all matching
            // rows rather than the page size.
            return new PagingResult<OverTimeRequestGridDto>(displayUserName, query.Count(), requests);

        }
        /// <summary>
        /// Sets ApprovedOverTimeData from the first case that fits. Hours or details give the
        /// overtime date and hours, and penalty hours give the from date and the time range.
        /// Otherwise the to-be-approved row whose AttendanceDayId equals the request Id supplies
        /// its date and hours, and if there is no such row the mapped value stays.
        /// </summary>
        private void MapApprovedRequests(List<ToBeApprovedOverTimeRequest> overTimeRequest, OverTimeRequestGridDto item)
        {
            if (item.OverTimeHours.HasValue || item.Details.Count > 0)
            {
                // OverTimeDate.Value throws InvalidOperationException when the date is null, so
                // any row with hours or details must carry a date.
                item.ApprovedOverTimeData = $"{item.OverTimeDate.Value.Date.ToString(CommonValues.DateFormat)} {item.OverTimeHours}";
            }
            else if (item.PenaltyHours.HasValue)
            {
                item.ApprovedOverTimeData = $"{item.FromDate.Value.Date.ToString(CommonValues.DateFormat)} {item.FromTime} -> {item.ToTime}";
            }
            else if (item.Details.Count == 0)
            {
                var specificOverTimeRequest = overTimeRequest.FirstOrDefault(x => x.AttendanceDayId == item.RequestId);

                if (specificOverTimeRequest != null)
                {
                    item.ApprovedOverTimeData = $"{specificOverTimeRequest.Date.FormatDate(CommonValues.DateFormat)} {specificOverTimeRequest.NumberOfHours.ToString(CommonValues.TimeFormat)}";
                }
            }
        }
    }
}

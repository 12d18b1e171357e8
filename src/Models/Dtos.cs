/*
 * Request and response shapes for the overtime endpoints: a paging filter, a search filter that
 * extends it, and the flat grid row with its nested approvals.
 */
using Models.Workflow.RequestFilters;
using SharedKernel;
using System;
using System.Collections.Generic;

namespace Models.Workflow
{
    /// <summary>
    /// Inherits UserId, UserName, PageIndex and PageSize, so a search also carries the paging
    /// fields.
    /// </summary>
    public class RequestSearchDto : OverTimeRequestFilterDto
    {
        public string SubmitterUserName { get; set; }
        public int Interests { get; set; }
        /// <summary>
        /// The tests show that leaving this null returns rows of every state, while Pending keeps
        /// only the row whose newest approval is pending.
        /// </summary>
        public RequestState? State { get; set; }
    }
}

namespace Models.Workflow.RequestFilters
{
    public class OverTimeRequestFilterDto
    {
        public int? UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Zero-based: the repository skips PageIndex * PageSize rows. PageSize 0 yields no items,
        /// though the count is still filled.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class OverTimeRequestGridDto
    {
        public int RequestId { get; set; }
        public int RequesterId { get; set; }
        public string RequesterUserName { get; set; }
        public RequestState Status { get; set; }
        public bool AllowUpdateOrDelete { get; set; }
        public DateTime? OverTimeDate { get; set; }
        public double? OverTimeHours { get; set; }
        public double? PenaltyHours { get; set; }
        public DateTime? FromDate { get; set; }
        public TimeSpan? FromTime { get; set; }
        public TimeSpan? ToTime { get; set; }
        public List<DateTime> Details { get; set; }
        public string ApprovedOverTimeData { get; set; }
        public string OverTimeDescriptions { get; set; }
        public ApprovalStageDto ApprovalStage { get; set; }
    }

    public class ApprovalStageDto
    {
        public List<ApprovalDto> Approvals { get; set; }
    }

    public class ApprovalDto
    {
        public string ApprovedByUserName { get; set; }
    }
}

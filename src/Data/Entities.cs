/*
 * Persistence model for employees, groups, workflow requests and their overtime details. Every
 * entity inherits an integer Id from Entity, and relations are expressed through navigation
 * properties.
 */
using SharedKernel;
using System;
using System.Collections.Generic;
using System.CQRS.EntityFrameworkCore.Model;
using Workflow.Data.BasicData.PersonalInformation.Entities;
using Workflow.Data.Workflow;
using Workflow.Data.Workflow.AdministrativeRequests;

namespace Workflow.Data.BasicData.PersonalInformation.Entities
{
    public class Employee : Entity
    {
        public string UserName { get; set; }
        /// <summary>
        /// Employee.Groups and Group.Employees are paired collection navigations, which EF Core
        /// maps as a many-to-many relation.
        /// </summary>
        public List<Group> Groups { get; set; }
    }

    public class Group : Entity
    {
        public string Name { get; set; }
        public List<Employee> Employees { get; set; }
    }
}

namespace Workflow.Data.Workflow
{
    public class WorkflowRequestType : Entity
    {
        public string Code { get; set; }
    }

    public class WorkflowRequest : Entity
    {
        public int EmployeeId { get; set; }
        public Employee Employee { get; set; }
        /// <summary>
        /// Status uses RequestStatusEnum while approvals use RequestState; the repository converts
        /// between them by numeric value.
        /// </summary>
        public RequestStatusEnum Status { get; set; }
        public bool AllowUpdateOrDelete { get; set; }
        public WorkflowRequestType WorkflowRequestType { get; set; }
        public List<WorkflowRequestApproval> WorkflowRequestApprovals { get; set; }
        public List<WorkflowRequestViolation> WorkflowRequestViolations { get; set; }
        /// <summary>
        /// A request may carry one administrative overtime record and one overtime request; the
        /// latter holds the WorkflowRequestId key back to it.
        /// </summary>
        public AdministrativeOverTimeWorkflowRequest AdministrativeOverTimeWorkflowRequest { get; set; }
        public OverTimeRequest OverTimeRequest { get; set; }
    }

    public class WorkflowRequestApproval : Entity
    {
        public RequestState State { get; set; }
        public DateTime CreationTime { get; set; }
        public string ApprovedByUserName { get; set; }
    }

    public class WorkflowRequestViolation : Entity
    {
        public bool IsActive { get; set; }
    }
}

namespace Workflow.Data.Workflow.AdministrativeRequests
{
    public class AdministrativeOverTimeWorkflowRequest : Entity
    {
        public DateTime? OverTimeDate { get; set; }
        public double? OverTimeHours { get; set; }
        public double? PenaltyHours { get; set; }
        public DateTime? FromDate { get; set; }
        public TimeSpan? FromTime { get; set; }
        public TimeSpan? ToTime { get; set; }
        public List<DateTime> Details { get; set; }
    }

    public class OverTimeRequest : Entity
    {
        public int WorkflowRequestId { get; set; }
        public WorkflowRequest WorkflowRequest { get; set; }
        public string OverTimeDescriptions { get; set; }
    }

    public class ToBeApprovedOverTimeRequest : Entity
    {
        /// <summary>
        /// Holds a date and a TimeSpan hour count for one attendance day. The search tests seed one
        /// whose AttendanceDayId equals the id of a request that has no hours.
        /// </summary>
        public Employee Employee { get; set; }
        public AttendanceTrasactionsLog AttendanceTrasactionsLog { get; set; }
        public int AttendanceDayId { get; set; }
        public DateTime Date { get; set; }
        public TimeSpan NumberOfHours { get; set; }
    }

    public class AttendanceTrasactionsLog : Entity { }
}

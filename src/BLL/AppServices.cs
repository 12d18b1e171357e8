/*
 * Shared plumbing for workflow request services. A base class gives derived services the
 * workflow-request repository, a submitter lookup and a mapper. An AutoMapper profile flattens a
 * workflow request, its overtime details and its approvals into one grid row.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global;
using System.Collections.Generic;
using System.CQRS.EntityFrameworkCore;
using System.Threading.Tasks;
using Workflow.Data.BasicData.PersonalInformation.Entities;
using Workflow.Data.Workflow;
using Workflow.Data.Workflow.AdministrativeRequests;

namespace BLL.Workflow.AppServices
{
    public abstract class WFCommonRequestFunctions
    {
        protected readonly Repository<WorkflowRequest> workflowRequestRepository;
        private readonly Repository<Employee> employeeRepository;

        /// <summary>
        /// Derived services must supply all three dependencies. The employee repository stays
        /// private, so submitter lookups go through GetSubmitterByUserName.
        /// </summary>
        protected WFCommonRequestFunctions(Repository<WorkflowRequest> workflowRequestRepository, Repository<Employee> employeeRepository, IMapper mapper)
        {
            this.workflowRequestRepository = workflowRequestRepository;
            this.employeeRepository = employeeRepository;
            Mapper = mapper;
        }

        protected IMapper Mapper { get; }

        protected Task<Employee> GetSubmitterByUserName(string userName)
        {
            // Groups are eagerly loaded so callers can check membership without another query; the
            // task yields null when no employee has that exact user name.
            return employeeRepository.GetAllIncluding(x => x.Groups).FirstOrDefaultAsync(x => x.UserName == userName);
        }

        protected List<string> GetManagerialGroups()
        {
            return new List<string> { CommonValues.ManagerialGroupName };
        }
    }

    public class OverTimeRequestProfile : Profile
    {
        public OverTimeRequestProfile()
        {
            // RequestId comes from Id, and the nested ApprovalStage.Approvals comes from the
            // approval list; IncludeMembers fills the remaining same-named members, such as
            // OverTimeHours or FromTime, from the attached overtime record, and that needs the map
            // below.
            CreateMap<WorkflowRequest, OverTimeRequestGridDto>()
                .ForMember(d => d.RequestId, o => o.MapFrom(s => s.Id))
                .ForPath(d => d.ApprovalStage.Approvals, o => o.MapFrom(s => s.WorkflowRequestApprovals))
                .IncludeMembers(s => s.AdministrativeOverTimeWorkflowRequest);
            // MemberList.None stops validation from demanding that this source cover grid members
            // it lacks, such as RequestId.
            CreateMap<AdministrativeOverTimeWorkflowRequest, OverTimeRequestGridDto>(MemberList.None);
            CreateMap<WorkflowRequestApproval, ApprovalDto>();
        }
    }
}

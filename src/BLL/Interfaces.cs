/*
 * Contracts for the business layer: two empty marker interfaces, and the overtime request service
 * whose two queries each answer one page of grid rows with a total count.
 */
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RequestFilters;
using SST.ExtensionMethods.Paging;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices
{
    public interface ILogData { }

    public interface ISendMailData { }
}

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    public interface IOverTimeRequestAppService
    {
        Task<PagingResult<OverTimeRequestGridDto>> SearchOverTimeRequestsAsync(RequestSearchDto search);
        Task<PagingResult<OverTimeRequestGridDto>> GetAll(OverTimeRequestFilterDto input);
    }
}

/*
 * Builds the paged grid listing of overtime requests for a given filter by handing the filter to
 * the repository and returning its paged result as this partial service class's answer to a list
 * query.
 */
using AutoMapper;
using DAL.BasicData._ModelRepositories;
using DAL.Workflow._ModelRepositories._IBaseTaskRepositories;
using DAL.Workflow._ModelRepositories._IConfigurationRepositories;
using DAL.Workflow._ModelRepositories.AdministrativeRequests;
using Microsoft.EntityFrameworkCore;
using Models.BasicData.RequestResults;
using Models.BasicData.ViewModels;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RequestFilters;
using Models.Workflow.RequestResults;
using Models.Workflow.TimeAttendance.Summary;
using Models.Workflow.ViewModels;
using Models.Workflow.ViewModels.StartTask;
using SharedKernel.Enums;
using SharedKernel.Global;
using DALTATO.ExtensionMethods;
using SST.ExtensionMethods.Paging;
using DALTATO.Firebase._FirebaseServices;
using System;
using System.Threading.Tasks;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using BLL.Workflow._IAppServices.Let.Management;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IServices._Setting;
using DAL.Workflow._Configurations;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using SharedKernel._SharedModels;
using SharedKernel.AppServices.Files;
using SharedKernel.AppServices._Commons._TaskManager;
using Microsoft.Extensions.Configuration;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions, IOverTimeRequestAppService, ILogData, ISendMailData
    {
        /// <summary>
        /// The filter is forwarded as-is, with no null check or validation here, so defaults for
        /// missing filter fields or page settings are left to the repository call.
        /// </summary>
        public async Task<PagingResult<OverTimeRequestGridDto>> GetAll(OverTimeRequestFilterDto input)
        {
            // The repository's paged result is awaited and returned directly, so callers get
            // exactly the page the repository built, with no mapping or extra filtering in this
            // layer.
            return await Repository.GetAll(input);
        }
    }
}

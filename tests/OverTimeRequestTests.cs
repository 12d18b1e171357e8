/*
 * Integration tests that start the real API against a temporary SQLite file, seed entity graphs
 * directly through the context, then POST JSON and inspect the returned page. Post saves the given
 * rows in one unit of work before each call, so later calls on the same factory see earlier data.
 * Request builds an approved overtime request with a fixed overtime date and approvals dated by
 * day of month.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RequestFilters;
using SharedKernel;
using static SharedKernel.RequestState;
using SST.ExtensionMethods.Paging;
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Workflow.Data.BasicData.PersonalInformation.Entities;
using Workflow.Data.Workflow;
using Workflow.Data.Workflow.AdministrativeRequests;
using Xunit;

namespace Workflow.Tests
{
    public class OverTimeRequestTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own database file,
        /// created at startup.
        /// </summary>
        private readonly WebApplicationFactory<Program> factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(x => x.UseSetting("ConnectionStrings:Workflow", $"Data Source={Path.GetTempFileName()}"));
        /// <summary>
        /// Shared instances: rows that reuse them within one save point at one tracked row instead
        /// of inserting duplicates.
        /// </summary>
        private readonly WorkflowRequestType overTimeType = new WorkflowRequestType { Code = "OverTimeRequest" };
        private readonly Employee ali = Person("ali", "Employee");

        [Fact]
        public async Task SearchAnswersTheApprovedRequestsTheSubmitterMaySee()
        {
            // Boss belongs to the Manager group. The expected page holds only request 1, the one
            // boss approved; sara's request, approved by hr, is left out.
            var result = await Post("SearchOverTimeRequests", new RequestSearchDto { SubmitterUserName = "boss", PageSize = 10 },
                Person("boss", "Employee", "Manager"),
                Request(1, ali, 3, (Approved, 1, "boss")),
                Request(2, Person("sara"), 3, (Approved, 1, "hr")));

            // ApprovedOverTimeData here is the overtime date in the yyyy-MM-dd format followed by
            // the hours.
            Assert.Equal(new[] { "1 ali 2026-01-05 3" }, result.Items.Select(x => $"{x.RequestId} {x.RequesterUserName} {x.ApprovedOverTimeData}"));
            Assert.Equal(1, result.TotalCount);
            Assert.Equal(1, result.DisplayUserName);
        }

        [Fact]
        public async Task SearchBuildsEachRowFromItsNewestApproval()
        {
            var penalty = Request(2, ali, null, (Approved, 1, "hr"));
            penalty.AdministrativeOverTimeWorkflowRequest = new AdministrativeOverTimeWorkflowRequest { PenaltyHours = 1, FromDate = new DateTime(2026, 2, 1), FromTime = new TimeSpan(8, 0, 0), ToTime = new TimeSpan(10, 30, 0) };
            // The newest approval of request 4, on day 2, is pending, and the test expects it to
            // set the row status. Request 3 has no hours and is seeded beside an attendance entry
            // whose AttendanceDayId is 3.
            var all = await Post("SearchOverTimeRequests", new RequestSearchDto { SubmitterUserName = "ali", PageSize = 10 },
                Request(1, ali, 3, (Approved, 1, "hr")), penalty, Request(3, ali, null, (Approved, 1, "hr")),
                new ToBeApprovedOverTimeRequest { AttendanceDayId = 3, Date = new DateTime(2026, 3, 3), NumberOfHours = new TimeSpan(2, 30, 0) },
                Request(4, ali, 3, (Pending, 2, "hr"), (Approved, 1, "hr")));
            // No rows are seeded here, so this search runs over the data saved just above.
            var pending = await Post("SearchOverTimeRequests", new RequestSearchDto { SubmitterUserName = "ali", State = Pending, PageSize = 10 });

            // Rows come newest id first (4, 3, 2, 1), and each has a differently built data
            // string: empty, attendance date and hours, penalty date and time range, then overtime
            // date and hours.
            Assert.Equal(new[] { "Pending ", "Approved 2026-03-03 02:30", "Approved 2026-02-01 08:00:00 -> 10:30:00", "Approved 2026-01-05 3" },
                all.Items.Select(x => $"{x.Status} {x.ApprovedOverTimeData}"));
            Assert.Equal(4, pending.Items.Single().RequestId);
        }

        [Fact]
        public async Task GetAllAnswersOnePageOfTheFilteredRequestsNewestFirst()
        {
            // The filter "AL" matches ali regardless of case, so two requests match. PageSize 1
            // keeps only the newest, id 2, while TotalCount still reports both.
            var result = await Post("GetAll", new OverTimeRequestFilterDto { UserName = "AL", PageSize = 1 },
                Request(1, ali, 3), Request(2, ali, 3), Request(3, Person("sara"), 3));

            Assert.Equal("2 ali", $"{result.Items.Single().RequestId} {result.Items[0].RequesterUserName}");
            Assert.Equal(2, result.TotalCount);
        }

        private static Employee Person(string userName, params string[] groups)
        {
            return new Employee { UserName = userName, Groups = groups.Select(x => new Group { Name = x }).ToList() };
        }

        private WorkflowRequest Request(int id, Employee requester, double? hours, params (RequestState State, int Day, string By)[] approvals)
        {
            return new WorkflowRequest
            {
                Id = id,
                Employee = requester,
                Status = RequestStatusEnum.Approved,
                WorkflowRequestType = overTimeType,
                AdministrativeOverTimeWorkflowRequest = new AdministrativeOverTimeWorkflowRequest { OverTimeDate = new DateTime(2026, 1, 5), OverTimeHours = hours },
                OverTimeRequest = new OverTimeRequest(),
                WorkflowRequestApprovals = approvals.Select(x => new WorkflowRequestApproval { State = x.State, CreationTime = new DateTime(2026, 1, x.Day), ApprovedByUserName = x.By }).ToList()
            };
        }

        private async Task<PagingResult<OverTimeRequestGridDto>> Post(string action, object search, params object[] rows)
        {
            using (var scope = factory.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<DbContext>();
                // AddRange walks each graph, so the employees, groups, types and approvals linked
                // from the rows are inserted too.
                context.AddRange(rows);
                await context.SaveChangesAsync();
            }

            var response = await factory.CreateClient().PostAsJsonAsync("/api/OverTimeRequest/" + action, search);
            // Fails the test on a non-success status before reading the page back from JSON.
            return await response.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<PagingResult<OverTimeRequestGridDto>>();
        }
    }
}

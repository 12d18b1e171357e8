/*
 * Entity Framework context for the workflow database; besides the two exposed sets, entities
 * reachable through their navigations, such as employees and approvals, join the model by
 * convention.
 */
using Microsoft.EntityFrameworkCore;
using Workflow.Data.Workflow;
using Workflow.Data.Workflow.AdministrativeRequests;

namespace DAL.Workflow._Configurations
{
    public class WorkflowDbContext : DbContext
    {
        public WorkflowDbContext(DbContextOptions<WorkflowDbContext> options) : base(options) { }

        public DbSet<WorkflowRequest> WorkflowRequests { get; set; }
        public DbSet<ToBeApprovedOverTimeRequest> ToBeApprovedOverTimeRequests { get; set; }
    }
}

/*
 * Shared enums and constants: request states, date and time formats, the manager group name and
 * the overtime type code.
 */
namespace SharedKernel
{
    public enum RequestStatusEnum { Pending, Approved, Rejected }

    /// <summary>
    /// Must keep the same member order as RequestStatusEnum, because the repository casts one to
    /// the other.
    /// </summary>
    public enum RequestState { Pending, Approved, Rejected }
}

namespace SharedKernel.Global
{
    public static class CommonValues
    {
        public const string DateFormat = "yyyy-MM-dd";
        /// <summary>
        /// The colon is escaped because TimeSpan custom formats treat it as a literal only when
        /// escaped.
        /// </summary>
        public const string TimeFormat = @"hh\:mm";
        public const string ManagerialGroupName = "Manager";

        public static class Employee
        {
            public const string Name = "Employee";
        }
    }

    public static class WorkflowRequestTypesCodeValues
    {
        public const string OverTimeRequest = "OverTimeRequest";
    }
}

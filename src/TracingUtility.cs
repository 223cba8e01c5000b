using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Telemetry
{
    public static class TracingUtility
    {
        private static readonly ActivitySource activitySource = new("oa-app");

        /// <summary>
        /// Runs the operation inside an activity with the tags; an exception marks the activity as an
        /// error and goes on to the caller.
        /// </summary>
        public static async Task TraceOperationAsync(string operationName, Func<Activity, Task> operation, Dictionary<string, object> tags)
        {
            using var activity = activitySource.StartActivity(operationName);
            foreach (var tag in tags)
            {
                activity?.SetTag(tag.Key, tag.Value);
            }

            try
            {
                await operation(activity);
            }
            catch (Exception exception)
            {
                activity?.SetStatus(ActivityStatusCode.Error, exception.Message);
                throw;
            }
        }
    }
}

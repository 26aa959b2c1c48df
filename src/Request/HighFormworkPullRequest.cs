/*
 * Adds a LatestTime timestamp, with no JSON name mapping, to the project request.
 */
using System;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class HighFormworkPullRequest : HighFormworkSensorRequest
    {
        public DateTime LatestTime { get; set; }
    }
}

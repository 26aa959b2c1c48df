/*
 * The base for the high formwork requests, holding the required project id read from the projectid
 * JSON field.
 */
using VelraTro.Model;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class HighFormworkSensorRequest : IRequest
    {
        /// <summary>
        /// 支撑架编号
        /// </summary>
        [Required]
        [JsonProperty("projectid")]
        public string ProjectId { get; set; }
    }
}

// Stands in for the vendor's monitoring cloud: answers the four actions of /tools/ajax.ashx that the
// high-formwork pull posts, from cloud.json, as {"code":0,"msg":...,"data":[...]}. An unknown action,
// project or sensor gets code 1.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MonitorCloud
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var cloud = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cloud.json")));

            app.MapPost("/tools/ajax.ashx", async (string action, HttpRequest request) =>
            {
                var text = await new StreamReader(request.Body).ReadToEndAsync();
                var query = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text);
                var data = action switch
                {
                    "custom_gzm_sensortype" or "custom_gzm_tablet" => cloud[action],
                    "custom_gzm_sensor" => cloud[action][(string)query["jqmb_code"] ?? ""],
                    "custom_gzm_sensordata" => Between(cloud[action][(string)query["sensor_code"] ?? ""], (string)query["begintime"], (string)query["endtime"]),
                    _ => null,
                };
                return data is null
                    ? Results.Json(new { code = 1, msg = "unknown action, project or sensor" })
                    : Results.Json(new { code = 0, msg = "success", data = data.DeepClone() });
            });

            app.Run();
        }

        /// <summary>The readings whose dateTime lies from begin to end.</summary>
        private static JsonArray Between(JsonNode readings, string begin, string end)
        {
            if (readings is null) return null;
            DateTime Time(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture);
            return new JsonArray(readings.AsArray()
                .Where(r => Time((string)r["dateTime"]) >= Time(begin) && Time((string)r["dateTime"]) <= Time(end))
                .Select(r => r.DeepClone()).ToArray());
        }
    }
}

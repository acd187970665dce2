// Replacement for AreaBook's services, which can't be had here: the sign-in and directory service
// (behind a sign-in cookie) and the records backend (records in memory, behind the application id and
// REST key headers). It serves the one unit in its data file and stores what it is sent as it is:
// ciphertext stays ciphertext.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AreaBook.Server
{
    public class Program
    {
        readonly JObject _unit;
        readonly Dictionary<string, JObject> _sessions = new Dictionary<string, JObject>();

        /// <summary>
        /// The records the service holds, as they were sent.
        /// </summary>
        public readonly List<JObject> Records = new List<JObject>();

        Program(string dataFile)
        {
            _unit = JObject.Parse(File.ReadAllText(dataFile));
        }

        public static void Main(string[] args)
        {
            Create(args, out _).Run();
        }

        /// <summary>
        /// Builds the server; --urls says where it listens, --data which unit file it serves.
        /// </summary>
        public static WebApplication Create(string[] args, out Program service)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var s = service = new Program(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "unit.json"));
            var unitNumber = (string)s._unit["unitNumber"];

            app.MapPost("/signin", async context => {
                var body = await Body(context);
                var user = s._unit["users"].FirstOrDefault(u => (string)u["username"] == (string)body["username"] && (string)u["password"] == (string)body["password"]);
                if (user != null) {
                    var token = Guid.NewGuid().ToString("N");
                    lock (s._sessions)
                        s._sessions[token] = (JObject)user;
                    context.Response.Cookies.Append("session", token);
                }
                await Write(context, new JObject { ["message"] = user != null ? "Signed in" : "Invalid username or password", ["good"] = user != null });
            });
            app.MapGet("/user", context => s.SignedIn(context, user =>
                new JObject { ["individualId"] = user["individualId"], ["homeUnitNbr"] = int.Parse(unitNumber) }));
            app.MapGet("/unit", context => s.SignedIn(context, user => new JObject { ["message"] = unitNumber, ["good"] = true }));
            app.MapGet("/units/{unit}/households", context => s.SignedIn(context, user => s.OfUnit(context, "households")));
            app.MapGet("/units/{unit}/callings", context => s.SignedIn(context, user => s.OfUnit(context, "callings")));

            app.MapGet("/1/classes/Record", context => s.Backend(context, body => {
                var where = JObject.Parse(context.Request.Query["where"]);
                var results = s.Records.Where(r => where.Properties().All(p => Matches(r[p.Name], p.Value)));
                // Only this exact value sorts, newest first; any other order is ignored and the
                // results keep the order they were stored in, while Parse's REST API takes a
                // comma-separated list of keys, each with an optional leading minus.
                if (context.Request.Query["order"] == "-createdAt")
                    results = results.OrderByDescending(r => (DateTime)r["createdAt"]);
                return new JObject { ["results"] = new JArray(results) };
            }));
            // Parse's batch runs each request by its method and path; here every request's body is
            // stored as a new record, whatever its method or path.
            app.MapPost("/1/batch", context => s.Backend(context, body => {
                return new JArray(body["requests"].Select(r => new JObject { ["success"] = s.Store((JObject)r["body"]) }));
            }));
            // Parse updates an object at /1/classes/Record/{objectId} and sets each field sent;
            // here the id comes from the body and only viewerIds and value are replaced.
            app.MapPut("/1/classes/Record", context => s.Backend(context, body => {
                var record = s.Records.FirstOrDefault(r => (string)r["objectId"] == (string)body["objectId"]);
                if (record == null)
                    return NotFound(context);
                record["viewerIds"] = JArray.Parse("[" + body["viewerIds"] + "]");
                record["value"] = body["value"];
                return new JObject { ["updatedAt"] = DateTime.UtcNow };
            }));
            app.MapDelete("/1/classes/Record/{objectId}", context => s.Backend(context, body => {
                var removed = s.Records.RemoveAll(r => (string)r["objectId"] == (string)context.Request.RouteValues["objectId"]);
                return removed == 0 ? NotFound(context) : new JObject();
            }));

            // The app's own calls: the record's viewers come with the request; requesterIds say who asks.
            app.MapPost("/1/functions/createRecord", context => s.Backend(context, body => {
                body.Remove("requesterIds");
                body["localId"] = Guid.NewGuid().ToString("N").ToUpper();
                return new JObject { ["response"] = s.Store(body) };
            }));
            app.MapPost("/1/functions/deleteRecord", context => s.Backend(context, body => {
                var askers = body["requesterIds"].Values<string>().ToList();
                var record = s.Records.FirstOrDefault(r => (string)r["localId"] == (string)body["recordId"] && (string)r["unitNumber"] == (string)body["unitNumber"]
                    && r["viewerIds"].Values<string>().Any(askers.Contains));
                if (record == null)
                    return new JObject { ["response"] = new JObject { ["failMessage"] = "No such record of this unit that you may delete." } };
                s.Records.Remove(record);
                return new JObject { ["response"] = new JObject { ["objectId"] = record["objectId"], ["createdAt"] = record["createdAt"] } };
            }));
            return app;
        }

        /// <summary>
        /// A plain value: the field equals it; $in: any of the record's elements is in the list; $nin:
        /// none is.
        /// </summary>
        static bool Matches(JToken field, JToken condition)
        {
            // Parse also matches a plain value against an array field that contains it and knows
            // more operators than $in and $nin; here a plain value must deep-equal the whole
            // field, and any other operator fails the match.
            if (!(condition is JObject operators))
                return JToken.DeepEquals(field, condition);
            var values = field?.Values<string>().ToList() ?? new List<string>();
            return operators.Properties().All(c => c.Name == "$in" ? values.Any(c.Value.Values<string>().Contains)
                : c.Name == "$nin" ? !values.Any(c.Value.Values<string>().Contains) : false);
        }

        JObject Store(JObject record)
        {
            record["objectId"] = Guid.NewGuid().ToString("N").Substring(0, 10);
            record["createdAt"] = DateTime.UtcNow;
            Records.Add(record);
            return new JObject { ["objectId"] = record["objectId"], ["createdAt"] = record["createdAt"] };
        }

        JToken OfUnit(HttpContext context, string list)
        {
            return (string)context.Request.RouteValues["unit"] == (string)_unit["unitNumber"] ? _unit[list] : NotFound(context);
        }

        async Task SignedIn(HttpContext context, Func<JObject, JToken> answer)
        {
            JObject user = null;
            lock (_sessions)
                _sessions.TryGetValue(context.Request.Cookies["session"] ?? "", out user);
            if (user == null) {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                await Write(context, new JObject { ["message"] = "Not signed in", ["good"] = false });
                return;
            }
            await Write(context, answer(user));
        }

        async Task Backend(HttpContext context, Func<JObject, JToken> answer)
        {
            if (context.Request.Headers["X-Parse-Application-Id"] != (string)_unit["applicationId"] || context.Request.Headers["X-Parse-REST-API-Key"] != (string)_unit["restApiKey"]) {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                await Write(context, new JObject { ["error"] = "unauthorized" });
                return;
            }
            var body = HttpMethods.IsPost(context.Request.Method) || HttpMethods.IsPut(context.Request.Method) ? await Body(context) : null;
            JToken result;
            lock (Records)
                result = answer(body);
            await Write(context, result);
        }

        static JToken NotFound(HttpContext context)
        {
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return new JObject { ["error"] = "not found" };
        }

        static async Task<JObject> Body(HttpContext context)
        {
            using (var reader = new StreamReader(context.Request.Body))
                return JObject.Parse(await reader.ReadToEndAsync());
        }

        static Task Write(HttpContext context, JToken body)
        {
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(body.ToString(Formatting.None));
        }
    }
}

// Stand-in for the Roadify web service and the Flow server, which this machine cannot reach.
// It listens on 127.0.0.1 (also called localhost) at the port its start names and serves:
//   /nearby_trips.json?access_token=TOKEN&location=LAT%2CLON  the stops of roadify.json near that
//       location, nearest first, with each route's next departures worked out from the current
//       time and its headway; a token that is empty or not roadify.json's accessToken is refused.
//   <any path>/preferences  the Flow preferences of flow.json, a list of name and value pairs.
// Start: mono StandInServer.exe PORT [roadify.json] [flow.json]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class Server
    {
        static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Start(int.Parse(args[0]),
                args.Length > 1 ? args[1] : Path.Combine(folder, "roadify.json"),
                args.Length > 2 ? args[2] : Path.Combine(folder, "flow.json"));
            Console.WriteLine("Roadify and Flow stand-in listening on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string roadifyFile, string flowFile)
        {
            JObject roadify = JObject.Parse(File.ReadAllText(roadifyFile));
            JArray flow = JArray.Parse(File.ReadAllText(flowFile));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    if (path == "/nearby_trips.json")
                    {
                        NearbyTrips(context, roadify);
                    }
                    else if (path.EndsWith("/preferences"))
                    {
                        Reply(context, 200, flow);
                    }
                    else
                    {
                        Reply(context, 404, new JObject { ["error"] = "Not found" });
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void NearbyTrips(HttpListenerContext context, JObject roadify)
        {
            string token = context.Request.QueryString["access_token"];
            if (string.IsNullOrEmpty(token) || token != (string)roadify["accessToken"])
            {
                Reply(context, 401, new JObject { ["error"] = "Invalid access token" });
                return;
            }
            string[] location = (context.Request.QueryString["location"] ?? string.Empty).Split(',');
            double latitude = 0, longitude = 0;
            if (location.Length != 2
                || !double.TryParse(location[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(location[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                Reply(context, 400, new JObject { ["error"] = "location must be LAT,LON" });
                return;
            }

            double radius = (double)roadify["radiusKm"];
            DateTime now = DateTime.Now;
            var near = roadify["stops"]
                .Select(stop => new { stop, km = Distance(latitude, longitude, (double)stop["lat"], (double)stop["lon"]) })
                .Where(s => s.km <= radius)
                .OrderBy(s => s.km);
            JArray stops = new JArray(near.Select(s => new JObject
            {
                ["id"] = s.stop["id"],
                ["zone"] = s.stop["zone"],
                ["name"] = s.stop["name"],
                ["routes"] = new JArray(s.stop["routes"].Select(route => new JObject
                {
                    ["id"] = route["id"],
                    ["name"] = route["name"],
                    ["color"] = route["color"],
                    ["colorText"] = route["colorText"],
                    ["routeType"] = route["routeType"],
                    ["trips"] = new JArray(Trip(route, now))
                }))
            }));
            Reply(context, 200, new JObject { ["stops"] = stops });
        }

        /// <summary>
        /// A route's one trip: its direction list, and the other direction's list too when the
        /// route has a returnHeadsign.
        /// </summary>
        private static JObject Trip(JToken route, DateTime now)
        {
            int headway = (int)route["headwayMinutes"];
            JObject trip = new JObject { ["direction" + route["direction"]] = Departures((string)route["headsign"], headway, now) };
            if (route["returnHeadsign"] != null)
            {
                trip["direction" + (1 - (int)route["direction"])] = Departures((string)route["returnHeadsign"], headway, now);
            }
            return trip;
        }

        /// <summary>
        /// The next three departures after now of a route that leaves every headway minutes from
        /// midnight.
        /// </summary>
        private static JArray Departures(string headsign, int headway, DateTime now)
        {
            int next = ((int)now.TimeOfDay.TotalMinutes / headway + 1) * headway;
            return new JArray(Enumerable.Range(0, 3).Select(i => new JObject
            {
                ["direction"] = headsign,
                ["depTime"] = now.Date.AddMinutes(next + i * headway).ToString("HH:mm", CultureInfo.InvariantCulture)
            }));
        }

        /// <summary>
        /// The great-circle distance in kilometres.
        /// </summary>
        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2)
                + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        private static void Reply(HttpListenerContext context, int status, JToken body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}

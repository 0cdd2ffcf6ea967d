/*
 * Starts the web site under test as a child process and lets tests drive its pages over HTTP as a
 * browser would. Site is shared through xUnit's "Site" collection fixture: it deletes the two
 * database files, picks a port, runs start.sh on it and polls Default.aspx until it answers. Its
 * static Address is the base of every Form request. Form holds one page's HTML: Get fetches it,
 * Post rebuilds its fields, applies changes and posts back to the same path, and Text and Rows
 * read values out with regexes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace database1.Tests
{
    //Starts the site through start.sh on a free port, from fresh databases, and stops it after
    public class Site : IDisposable
    {
        public static string Address;
        readonly Process start;

        public Site()
        {
            // Four levels above the test output directory is taken as the root holding src and
            // start.sh.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            foreach (string data in new[] { "database1.sqlserver.db", "database1.accdb" })
                File.Delete(Path.Combine(root, "src/App_Data", data));
            // Port 0 lets the OS choose a free port; the listener stops at once so start.sh can
            // bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Must be set before polling, since Form.Get builds its URL from it.
            Address = "http://127.0.0.1:" + port + "/";
            start = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "start.sh") + " " + port) { UseShellExecute = false });
            // Polls every half second; the filter swallows failures only within two minutes, after
            // which the last one escapes the constructor.
            for (DateTime end = DateTime.Now.AddMinutes(2); ; Thread.Sleep(500))
            {
                try
                {
                    Form.Get("Default.aspx");
                    return;
                }
                catch (Exception) when (DateTime.Now < end)
                {
                }
            }
        }

        public void Dispose()
        {
            // Signals the bash process, then waits at most ten seconds for it to exit.
            Process.Start("kill", start.Id.ToString()).WaitForExit();
            start.WaitForExit(10000);
        }

        //How many handles this machine's processes hold open on the file of this name
        public static int OpenHandles(string name)
        {
            // Counts fd links ending in "/name"; grep -c prints 0 when none match, so the parse
            // still succeeds.
            Process ls = Process.Start(new ProcessStartInfo("bash", "-c \"ls -l /proc/[0-9]*/fd 2>/dev/null | grep -c /" + name + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
            return int.Parse(ls.StandardOutput.ReadToEnd());
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    //A page as a browser holds it: GET it, then POST its form back with its fields, changed as a user would
    public class Form
    {
        static readonly HttpClient Client = new HttpClient();
        readonly string path;
        public readonly string Html;

        Form(string path, string html)
        {
            this.path = path;
            Html = html;
        }

        public static Form Get(string path)
        {
            HttpResponseMessage answer = Client.GetAsync(Site.Address + path).Result;
            answer.EnsureSuccessStatusCode();
            return new Form(path, answer.Content.ReadAsStringAsync().Result);
        }

        //changes: name, value, name, value...; "__EVENTTARGET", a control's name posts as its auto-postback
        public Form Post(params string[] changes)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Hidden fields such as view state go back unchanged; submit buttons are skipped, and
            // radios and checkboxes count only when checked.
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type");
                if (name != null && type != "submit" && (type != "radio" && type != "checkbox" || input.Value.Contains("checked")))
                    fields[name] = Attribute(input.Value, "value") ?? "";
            }
            // The lazy match pairs each select with the first selected option after it; a select
            // with no selected option posts nothing here.
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?<option selected=\"selected\" value=\"([^\"]*)\"", RegexOptions.Singleline))
                fields[select.Groups[1].Value] = HttpUtility.HtmlDecode(select.Groups[2].Value);
            // Drops the one newline allowed right after the opening tag, as browsers do.
            foreach (Match area in Regex.Matches(Html, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
                fields[area.Groups[1].Value] = HttpUtility.HtmlDecode(area.Groups[2].Value);
            // Pairs overwrite page values; an odd count throws when reading the missing value.
            for (int i = 0; i < changes.Length; i += 2)
                fields[changes[i]] = changes[i + 1];
            HttpResponseMessage answer = Client.PostAsync(Site.Address + path, new FormUrlEncodedContent(fields)).Result;
            answer.EnsureSuccessStatusCode();
            return new Form(path, answer.Content.ReadAsStringAsync().Result);
        }

        //The text of a label or text box
        public string Text(string id)
        {
            // \1 makes the closing tag match the opening one; no match gives null.
            Match m = Regex.Match(Html, "<(span|textarea) [^>]*id=\"" + id + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[2].Value) : null;
        }

        //A grid's data rows, each as its cells joined by spaces
        public List<string> Rows(string id)
        {
            List<string> rows = new List<string>();
            // A missing grid leaves grid.Value empty, so the result is an empty list.
            Match grid = Regex.Match(Html, "<table [^>]*id=\"" + id + "\".*?</table>", RegexOptions.Singleline);
            // Only rows starting with td count, so th header rows are skipped;
            // "<td>1</td><td>Ann</td>" becomes "1 Ann".
            foreach (Match row in Regex.Matches(grid.Value, "<tr>(\\s*<td>.*?)</tr>", RegexOptions.Singleline))
                rows.Add(HttpUtility.HtmlDecode(Regex.Replace(row.Groups[1].Value.Trim(), "</td><td>", " ").Replace("<td>", "").Replace("</td>", "")));
            return rows;
        }

        static string Attribute(string tag, string name)
        {
            // The leading space keeps, for example, "data-name" from matching "name"; only the
            // first occurrence is read.
            Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}

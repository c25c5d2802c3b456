/*
 * Tests drive the running site over HTTP. Each report test fetches a page, posts its form back
 * through the RunReport button, unpacks the returned .pptx and checks each slide's text against
 * the proposal values and the site's CSV data. RunReport builds the postback from the page's own
 * hidden fields, and Deck turns the response into slide texts in presentation order. The error
 * test moves a data file the site reads and puts it back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ProjectProposal.Tests
{
    /// <summary>
    /// Drives the running site (SITE_URL, as run.sh test sets it) the way a browser does.
    /// </summary>
    public class SiteTests
    {
        private static readonly HttpClient Client = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/"),
            Timeout = TimeSpan.FromMinutes(5)
        };
        /// <summary>
        /// Resolved relative to the test assembly's directory, so changing the build output depth
        /// changes where this points.
        /// </summary>
        private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "../../../../../src/ProjectProposal/data/");
        /// <summary>
        /// Each value only has to appear somewhere in a slide's text; order is not checked.
        /// </summary>
        private static readonly string[] Proposal = { "Surgery Schedule", "January 1, 2014", "Under Review", "Dana Whitfield", "January 1, 2015", "6 months" };

        [Fact]
        public async Task StartPageLinksToTheThreeParts()
        {
            string page = await Client.GetStringAsync("Default.aspx");
            foreach (string part in new[] { "templates/Part1.aspx", "Part2.aspx", "Part3.aspx" })
                Assert.Contains("href=\"" + part + "\"", page);
        }

        [Fact]
        public async Task Part1SendsTheProposal()
        {
            List<string> slides = await Deck("templates/Part1.aspx", "Part1_Output.pptx");
            Assert.Single(slides);
            Assert.All(Proposal, value => Assert.Contains(value, slides[0]));
        }

        [Fact]
        public async Task Part2PagesTheTeamTenRowsASlide()
        {
            List<string> slides = await Deck("Part2.aspx", "Part2_Output.pptx");
            string[] team = File.ReadAllLines(Data + "Team.csv").Skip(1).Select(line => line.Split(',')[0]).ToArray();
            // Four slides means the proposal, two team pages and the cost slide, so the team must
            // fill exactly two pages: for example, 14 members give 10 on slide 1 and 4 on slide 2.
            Assert.Equal(4, slides.Count);
            Assert.All(Proposal, value => Assert.Contains(value, slides[0]));
            Assert.All(team.Take(10), name => Assert.Contains(name, slides[1]));
            Assert.All(team.Skip(10), name => Assert.DoesNotContain(name, slides[1]));
            Assert.All(team.Skip(10), name => Assert.Contains(name, slides[2]));
            Assert.Contains("Developer time", slides[3]);
        }

        [Fact]
        public async Task Part3LeavesOutTheTemplatesLastSlide()
        {
            List<string> slides = await Deck("Part3.aspx", "Part3_Output.pptx");
            Assert.Equal(4, slides.Count);
            Assert.Contains("Dana Whitfield", slides[0]);
            Assert.Contains("Felix Brandt", slides[2]);
            Assert.Contains("Developer time", slides[3]);
            // The text appears only on the template's last slide, so its absence shows that slide
            // was deleted.
            Assert.DoesNotContain(slides, slide => slide.Contains("Draft notes"));
        }

        [Fact]
        public async Task AFailureShowsInTheErrorLabel()
        {
            // Without Cost.csv the Part2 report throws, and the page must answer with HTML instead
            // of a file.
            File.Move(Data + "Cost.csv", Data + "Cost.csv.moved");
            try
            {
                HttpResponseMessage response = await RunReport("Part2.aspx");
                Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
                // The label's text must start with the message naming the file, right after the
                // element's id attribute.
                Assert.Matches("id=\"[^\"]*ErrorLabel\">[^<]*Cost.csv", await response.Content.ReadAsStringAsync());
            }
            finally
            {
                File.Move(Data + "Cost.csv.moved", Data + "Cost.csv");
            }
        }

        /// <summary>
        /// Opens the page, posts its form back through the RunReport button, as a browser does, and
        /// returns the response.
        /// </summary>
        private static async Task<HttpResponseMessage> RunReport(string page)
        {
            string html = await Client.GetStringAsync(page);
            // The pattern relies on the name, id, value attribute order of the rendered markup.
            // Values are HTML-decoded because FormUrlEncodedContent encodes them again.
            Dictionary<string, string> form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // The button's name ends in RunReport after any naming-container prefix. Posting its
            // name and value is what tells the page which button raised the postback.
            Match button = Regex.Match(html, "<input type=\"submit\" name=\"([^\"]*RunReport)\" value=\"([^\"]*)\"");
            form[button.Groups[1].Value] = button.Groups[2].Value;
            // A browser asks for the icon alongside, and a concurrent request is what let the page's
            // HTML follow the file.
            Task<HttpResponseMessage> icon = Client.GetAsync("favicon.ico");
            HttpResponseMessage response = await Client.PostAsync(page, new FormUrlEncodedContent(form));
            // Awaited only after the post so the two requests overlap; its response is discarded.
            await icon;
            return response;
        }

        /// <summary>
        /// Clicks RunReport and returns the text of each slide of the deck that comes back, in order.
        /// </summary>
        private static async Task<List<string>> Deck(string page, string fileName)
        {
            HttpResponseMessage response = await RunReport(page);
            Assert.Equal(fileName, response.Content.Headers.ContentDisposition.FileName);
            byte[] body = await response.Content.ReadAsByteArrayAsync();
            // The body is exactly the file: it ends with the zip's end-of-central-directory record.
            Assert.Equal(0x06054b50, BitConverter.ToInt32(body, body.Length - 22));
            ZipArchive zip = new ZipArchive(new MemoryStream(body));
            // Opens a fresh stream on each call, so one entry can be read more than once.
            Func<string, string> read = name => new StreamReader(zip.GetEntry(name).Open()).ReadToEnd();
            // Any leftover %%= marker means a merge field went unfilled.
            Assert.DoesNotContain(zip.Entries, entry => new StreamReader(entry.Open()).ReadToEnd().Contains("%%="));
            string rels = read("ppt/_rels/presentation.xml.rels");
            // Slides follow the sldId order in presentation.xml, each resolved through its
            // relationship target. Text runs are joined with spaces and HTML-decoded, since the
            // raw XML still holds entity escapes.
            return Regex.Matches(read("ppt/presentation.xml"), "<p:sldId id=\"\\d+\" r:id=\"(\\w+)\"")
                .Select(id => Regex.Match(rels, "Id=\"" + id.Groups[1].Value + "\"[^>]*Target=\"([^\"]+)\"").Groups[1].Value)
                .Select(target => WebUtility.HtmlDecode(string.Join(" ", Regex.Matches(read("ppt/" + target), "<a:t>([^<]*)</a:t>").Select(t => t.Groups[1].Value))))
                .ToList();
        }
    }
}

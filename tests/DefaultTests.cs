/*
 * Checks that the home page links each of the five pages under pages/.
 */
using Xunit;

namespace database1.Tests
{
    [Collection("Site")]
    public class DefaultTests
    {
        [Fact]
        public void Home_page_links_the_five_pages()
        {
            Form home = Form.Get("Default.aspx");
            foreach (string page in new[] { "Read", "ReadFilter", "Filtering", "Joins", "ActionQueries" })
                Assert.Contains("href=\"pages/" + page + ".aspx\"", home.Html);
        }
    }
}

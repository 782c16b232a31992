/*
 * End-to-end tests that run the whole site through run.sh, wait for it on port 8080, seed an
 * administrator directly in PostgreSQL, then drive the site over HTTP. Site is an xUnit class
 * fixture, so one running site serves every test in SiteTests and is killed after them. Tests
 * create uniquely named users and products, so no test depends on another or on earlier runs.
 * Redirects are asserted through their Location header rather than followed.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ShoesShop.Tests;

// Starts the site with the README's run.sh, as a person would, and stops it after the tests.
public sealed class Site : IDisposable
{
    /// <summary>
    /// Goes up four levels from the output folder (bin, configuration, framework under tests) to
    /// the repository root holding run.sh and src.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    /// <summary>
    /// exec makes run.sh replace bash, so the process killed in Dispose is the site's own tree.
    /// </summary>
    private readonly Process run = Process.Start(new ProcessStartInfo("bash", "-c \"exec ./run.sh > /tmp/shoesshop-run.log 2>&1\"") { WorkingDirectory = Root })!;

    public Site()
    {
        using var client = new HttpClient();
        // Polls every two seconds; it leaves only on a success response and throws once five
        // minutes pass or run.sh exits.
        for (var until = DateTime.Now.AddMinutes(5); ; Thread.Sleep(2000))
        {
            // A refused connection surfaces as AggregateException through Result and just means
            // the site is not up yet.
            try { if (client.GetAsync("http://127.0.0.1:8080/").Result.IsSuccessStatusCode) break; }
            catch (AggregateException) { }
            if (DateTime.Now > until || run.HasExited) throw new Exception("the site did not start: see /tmp/shoesshop-run.log");
        }
        // Replaces any earlier tadm admin with one whose password pgcrypto hashes with bcrypt, so
        // login tests see a known password on every run.
        Psql("CREATE EXTENSION IF NOT EXISTS pgcrypto; DELETE FROM \"Admins\" WHERE \"UserName\" = :'u';" +
            "INSERT INTO \"Admins\" (\"UserName\", \"Password\") VALUES (:'u', crypt(:'p', gen_salt('bf')))", "-v u=tadm -v p=tpw");
    }

    // Runs SQL as the site's database user, with psql's -v variables, and returns what it prints.
    public static string Psql(string sql, string variables)
    {
        // -tA prints bare rows with no header or padding, so a one-value query returns just that
        // value; PGPASSWORD avoids a password prompt.
        var psql = Process.Start(new ProcessStartInfo("psql", "-tA -h 127.0.0.1 -U shoesshop shoesshop " + variables)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            Environment = { ["PGPASSWORD"] = "shoesshop" }
        })!;
        psql.StandardInput.Write(sql);
        // Closing stdin ends the script, letting psql exit so ReadToEnd can return.
        psql.StandardInput.Close();
        return psql.StandardOutput.ReadToEnd().Trim();
    }

    /// <summary>
    /// Kills the entire process tree, not just bash's replacement.
    /// </summary>
    public void Dispose() => run.Kill(true);
}

public class SiteTests : IClassFixture<Site>
{
    /// <summary>
    /// xUnit builds a new class instance per test, so each test gets its own cookies and starts
    /// logged out.
    /// </summary>
    private readonly HttpClient browser = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };

    /// <summary>
    /// For example "u3f9a1c07": eight hex digits of a fresh GUID.
    /// </summary>
    private static string NewName() => "u" + Guid.NewGuid().ToString("N")[..8];

    private string Get(string path) => browser.GetStringAsync(path).Result;

    private HttpStatusCode Status(string path) => browser.GetAsync(path).Result.StatusCode;

    private string? Post(string path, params string[] fields)
    {
        // Arguments alternate name and value: ("UserName", n, "Password", p) gives two fields; an
        // odd count leaves a one-item chunk and throws.
        var form = fields.Chunk(2).Select(f => new KeyValuePair<string, string>(f[0], f[1]));
        // Returns the redirect target, or null when the response has no Location.
        return browser.PostAsync(path, new FormUrlEncodedContent(form)).Result.Headers.Location?.ToString();
    }

    private string Register(string password)
    {
        var name = NewName();
        Assert.Equal("/Home/Login", Post("Home/AddCustomer", "UserName", name, "Password", password));
        return name;
    }

    private void LogInAsAdmin() =>
        Assert.Equal("/Admin/Index", Post("Home/customerLogin", "UserName", "tadm", "Password", "tpw", "LogId", "Admin"));

    private string CreateCustomer(string name)
    {
        LogInAsAdmin();
        Assert.Equal("/Admin", Post("Admin/Create", "UserName", name, "Password", "pw"));
        // Finds the list row whose name cell is followed by a Details link and returns that id;
        // with no match the result is an empty string.
        return Regex.Match(Get("Admin/Index"), name + @"</td>\s*<td>\s*<a href=""/Admin/Details/(\d+)""").Groups[1].Value;
    }

    [Fact]
    public void HomePageAndApiRouteAnswer()
    {
        Assert.Contains("<a href=\"/Home/Register\">Register</a>", Get(""));
        var api = browser.GetAsync("api/anything").Result;
        Assert.Equal(HttpStatusCode.NotFound, api.StatusCode);
        // Web API's own not-found message shows the api route is registered.
        Assert.Contains("controller named 'anything'", api.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void RegisteredUserNameIsFound()
    {
        var name = Register("pw");
        Assert.Equal("true", Get("Home/CheckUserName?UserName=" + name));
        Assert.Equal("false", Get("Home/CheckUserName?UserName=" + NewName()));
    }

    [Fact]
    public void CustomerLogsInToCustomerArea()
    {
        // The customer area sends anonymous users home, while the admin area adds a ReturnUrl.
        Assert.Equal("/Home/Index", browser.GetAsync("Customer/Index").Result.Headers.Location?.ToString());
        var name = Register("secret");
        // A wrong password leads to the register page, not back to login.
        Assert.Equal("/Home/Register", Post("Home/customerLogin", "UserName", name, "Password", "wrong", "LogId", "Customer"));
        Assert.Equal("/Customer/Index", Post("Home/customerLogin", "UserName", name, "Password", "secret", "LogId", "Customer"));
        Assert.Contains("My account", Get("Customer/Index"));
        // The stored value must start with the bcrypt prefix $2, not the plain password.
        Assert.StartsWith("$2", Site.Psql("SELECT \"Password\" FROM \"CustomerDetails\" WHERE \"UserName\" = :'u'", "-v u=" + name));
    }

    [Fact]
    public void AdministratorLogsIn()
    {
        Assert.StartsWith("/Home/Login?ReturnUrl=", browser.GetAsync("Admin/Index").Result.Headers.Location?.ToString());
        Assert.Equal("/Home/Register", Post("Home/customerLogin", "UserName", "tadm", "Password", "wrong", "LogId", "Admin"));
        LogInAsAdmin();
        Assert.Equal(HttpStatusCode.OK, Status("Admin/Index"));
    }

    [Fact]
    public void CustomerAndInfoPagesOpen()
    {
        // Each page is checked only for an h2 heading.
        foreach (var page in new[] { "checkout", "productdetail", "products", "shoppingcart" })
            Assert.Contains("<h2>", Get("Customer/" + page));
        foreach (var page in new[] { "about", "contact", "faqs", "check" })
            Assert.Contains("<h2>", Get("General/" + page));
    }

    [Fact]
    public void AddedProductKeepsItsPictureAndIsFound()
    {
        LogInAsAdmin();
        var name = NewName();
        // The upload name includes a folder; the file is expected in src/Files under its bare
        // name.
        var picture = name + "-a-picture-with-a-long-name.png";
        var form = new MultipartFormDataContent
        {
            { new StringContent(name), "PName" }, { new StringContent("49.5"), "PPrice" }, { new StringContent("3"), "CountInStock" },
            { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "shoes/" + picture }
        };
        Assert.Equal("/Admin", browser.PostAsync("Admin/save", form).Result.Headers.Location?.ToString());
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Site.Root, "src/Files", picture)));
        // Matches the JSON in property order, with Detail pointing at ../Files plus the picture
        // name.
        Assert.Contains($"\"PName\":\"{name}\",\"PPrice\":49.5,\"Detail\":\"../Files/{picture}\",\"CountInStock\":3", Get("Customer/CheckProduct?ProductName=" + name));
        // An unknown product name gives an empty body.
        Assert.Equal("", Get("Customer/CheckProduct?ProductName=" + NewName()));
        name = NewName();
        // A product posted with only a name still saves, leaving price and Detail null.
        Assert.Equal("/Admin", browser.PostAsync("Admin/save", new MultipartFormDataContent { { new StringContent(name), "PName" } }).Result.Headers.Location?.ToString());
        Assert.Contains($"\"PName\":\"{name}\",\"PPrice\":null,\"Detail\":null", Get("Customer/CheckProduct?ProductName=" + name));
    }

    [Fact]
    public void AdminCreatesCustomerAndShowsDetails()
    {
        var name = NewName();
        var id = CreateCustomer(name);
        Assert.Contains("User name: " + name, Get("Admin/Details/" + id));
        // Id 0 matches no customer, so the page answers 404.
        Assert.Equal(HttpStatusCode.NotFound, Status("Admin/Details/0"));
        Assert.Equal("/Customer/Index", Post("Home/customerLogin", "UserName", name, "Password", "pw", "LogId", "Customer"));
    }

    [Fact]
    public void AdminEditsCustomer()
    {
        var id = CreateCustomer(NewName());
        var name = NewName();
        // The edit form carries the id in a hidden CId field, which the post sends back.
        Assert.Contains($"name=\"CId\" type=\"hidden\" value=\"{id}\"", Get("Admin/Edit/" + id));
        Assert.Equal("/Admin", Post("Admin/Edit/" + id, "CId", id, "UserName", name, "Password", "pw2"));
        Assert.Contains("User name: " + name, Get("Admin/Details/" + id));
        Assert.Equal(HttpStatusCode.NotFound, Status("Admin/Edit/0"));
    }

    [Fact]
    public void AdminDeletesCustomer()
    {
        var id = CreateCustomer(NewName());
        Assert.Contains("Are you sure", Get("Admin/Delete/" + id));
        Assert.Equal("/Admin", Post("Admin/Delete/" + id));
        // The deleted customer's details now answer 404.
        Assert.Equal(HttpStatusCode.NotFound, Status("Admin/Details/" + id));
        Assert.Equal(HttpStatusCode.NotFound, Status("Admin/Delete/0"));
    }
}

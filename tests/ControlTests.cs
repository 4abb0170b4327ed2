/*
 * Runs the language controls inside a real ASP.NET host and checks their rendered HTML, postback
 * handling and provider errors. PageHost builds a site folder next to the test binaries, starts an
 * application domain on it, and renders a page holding a LanguageBar for a given UI culture and
 * site culture. The rendering tests pick values out of the HTML with regular expressions, while
 * the postback and provider tests call a LanguageBar directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.Localization.WebControls;
using Xunit;

namespace Telerik.Localization.Tests
{
	/// <summary>
	/// Renders a page holding a LanguageBar in an ASP.NET application domain whose web.config is the
	/// tests' App.config.
	/// </summary>
	public class PageHost : MarshalByRefObject
	{
		/// <summary>
		/// Lazy creates the host only once, on first use, and every test then shares it, because
		/// starting an application domain is costly.
		/// </summary>
		public static readonly Lazy<PageHost> Instance = new Lazy<PageHost>(() =>
		{
			string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
			Directory.CreateDirectory(Path.Combine(site, "bin"));
			foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)), true);
			// The test configuration becomes the site's web.config, so the hosted domain sees the
			// same cultures and providers as the tests.
			File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(site, "web.config"), true);
			// CreateApplicationHost loads PageHost from the site's bin folder, hence the copies
			// above; calls then cross into that domain through MarshalByRefObject.
			return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
		});

		private class Request : SimpleWorkerRequest
		{
			public Request(TextWriter output) : base("Default.aspx", "", output) { }

			public override string GetKnownRequestHeader(int index)
			{
				// Only the User-Agent header is answered with a fixed browser string; every other
				// header comes from the base request.
				return index == HeaderUserAgent ? "Mozilla/5.0 Firefox/120.0" : base.GetKnownRequestHeader(index);
			}
		}

		private class ListTemplate : ITemplate
		{
			public void InstantiateIn(Control container)
			{
				// The ID "languageList" is what the expected client id "bar_ctl00_languageList" is
				// built from.
				container.Controls.Add(new LanguageList { ID = "languageList" });
			}
		}

		private class TestPage : Page
		{
			public LanguageBar Bar = new LanguageBar { ID = "bar" };
			public int DisabledItem = -1;

			protected override void FrameworkInitialize()
			{
				// The form and bar are built during FrameworkInitialize so they exist before the
				// page lifecycle starts.
				base.FrameworkInitialize();
				HtmlForm form = new HtmlForm { ID = "form" };
				this.Controls.Add(form);
				form.Controls.Add(this.Bar);
			}

			protected override void OnLoad(EventArgs e)
			{
				base.OnLoad(e);
				if (this.DisabledItem >= 0)
					((LanguageList)this.Bar.Controls[0].FindControl("languageList")).Items[this.DisabledItem].Enabled = false;
			}
		}

		/// <summary>
		/// Renders the page in the given UI culture, with the site culture in the request items; with a
		/// language list, the item at disabledItem (if any) is disabled.
		/// </summary>
		public string Render(string uiCulture, string siteCulture, bool languageList, int disabledItem = -1)
		{
			StringWriter writer = new StringWriter();
			HttpContext context = new HttpContext(new Request(writer));
			// The site culture is given to the controls through this request item.
			context.Items["cmscurrcult"] = new CultureInfo(siteCulture);
			// The controls read the request through HttpContext.Current, so it must be set before
			// ProcessRequest.
			HttpContext.Current = context;
			CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(uiCulture);
			try
			{
				TestPage page = new TestPage();
				if (languageList)
				{
					page.Bar.LayoutTemplate = new ListTemplate();
					page.Bar.PostBack = true;
					page.DisabledItem = disabledItem;
				}
				page.ProcessRequest(context);
				// Flush pushes the buffered response into the writer before it is read.
				context.Response.Flush();
				return writer.ToString();
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = saved;
			}
		}
	}

	public class ControlTests
	{
		[Fact]
		public void LanguageBarListsTheCulturesWithTheCurrentOneSelected()
		{
			string html = PageHost.Instance.Value.Render("de-AT", "de", false);

			// Each option becomes "value=text", with "*" for the selected one, such as
			// "Deutsch=Deutsch*".
			string[] options = Regex.Matches(html, "<option( selected=\"selected\")? value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>()
				.Select(m => m.Groups[2].Value + "=" + HttpUtility.HtmlDecode(m.Groups[3].Value) + (m.Groups[1].Success ? "*" : "")).ToArray();
			// German is posted under its mapping key "Deutsch", and it is selected because the
			// "de-AT" UI culture reduces to "de".
			Assert.Equal(new[] { "en=English", "Deutsch=Deutsch*", "fr=français" }, options);
			Assert.Contains("<script src=\"/WebResource.axd?d=", html);
			// The script arguments are the form id, the list's client id, the application path,
			// the current culture and the default "en".
			Assert.Contains("LanguageBar.Create(\"form\",\"bar_ctl00_languageList\",\"/\",\"de\",\"\",\"en\",\"DomainName\");", html);

			// The default culture is passed to the script as empty.
			Assert.Contains("LanguageBar.Create(\"form\",\"bar_ctl00_languageList\",\"/\",\"\",", PageHost.Instance.Value.Render("en", "en", false));
		}

		[Fact]
		public void LanguageListRendersALinkPerCultureAndTheCurrentOneThroughItsTemplate()
		{
			string html = HttpUtility.HtmlDecode(PageHost.Instance.Value.Render("fr-FR", "fr", true));

			Assert.Contains("<ul id=\"bar_ctl00_languageList\">", html);
			// Links() reduces each link to "argument=text", with "*" for the link of the class
			// sfSelected.
			Assert.Equal(new[] { "en=English", "Deutsch=Deutsch", "fr=français*" }, Links(html));
			// With PostBack set, the bar renders a __doPostBack call that targets its own id.
			Assert.Contains("\"__doPostBack('bar','')\"", html);

			// A disabled item gets no link, and the others keep their own texts and commands.
			Assert.Equal(new[] { "Deutsch=Deutsch", "fr=français*" }, Links(HttpUtility.HtmlDecode(PageHost.Instance.Value.Render("fr-FR", "fr", true, 0))));
		}

		private static string[] Links(string html)
		{
			// The expression matches only links that call Submit on this bar's list, so the first
			// link group is what a disabled item drops.
			return Regex.Matches(html, "<li><a id=\"[^\"]*\"( class=\"sfSelected\")? href=\"javascript:languageBars\\['bar_ctl00_languageList'\\].Submit\\('([^']*)'\\);\">([^<]*)</a></li>").Cast<Match>()
				.Select(m => m.Groups[2].Value + "=" + m.Groups[3].Value + (m.Groups[1].Success ? "*" : "")).ToArray();
		}

		[Fact]
		public void PostBackOfKeyAndCultureRaisesLanguageChanged()
		{
			LanguageBar bar = new LanguageBar();
			string raised = null;
			bar.LanguageChanged += (sender, e) => raised += e.Culture.Name + ";";

			// The argument is "key:culture". "Deutsch:Deutsch" raises "de" and "fr:fr-FR" raises
			// the neutral "fr"; "it" is not configured, and the argument with one part or three
			// parts raises nothing.
			bar.RaisePostBackEvent("Deutsch:Deutsch");
			bar.RaisePostBackEvent("fr:fr-FR");
			bar.RaisePostBackEvent("it:it");
			bar.RaisePostBackEvent("de");
			bar.RaisePostBackEvent("de:de:de");
			Assert.Equal("de;fr;", raised);
		}

		[Fact]
		public void UnknownProviderNameThrows()
		{
			LanguageBar bar = new LanguageBar { ProviderName = "Missing" };
			// Reading Controls is enough to make the bar throw for an unknown provider name.
			InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => bar.Controls);
			Assert.Equal("provider with the provided name cannot be found in the providers collection.", error.Message);
		}
	}
}

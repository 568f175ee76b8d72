/*
 * Each test runs an extrastrings call, catches the script it prints, executes that script in a
 * Jint engine holding a fake hosting page, then reads the page's state back with JavaScript. Page
 * builds the engine, Run captures and executes the output, and Eval returns a value as a string.
 * The tests cover the preroll callback and interstitial, the canvas click link, and the
 * confirm-gated link with its escaped message.
 */
using System;
using System.IO;
using extrastrings;
using Jint;
using Xunit;

// One class, since every test swaps the shared Console.Out to catch what ExternalEval writes.
public class ExtraStringsTests
{
	// The hosting page, with only what the scripts touch.
	const string FakePage = """
		var window = this, opened = [], timers = [], dialog, answer;
		function element(tagName, id) {
			return { tagName, id, attrs: {}, children: [],
				setAttribute(name, value) { this.attrs[name] = value; },
				appendChild(child) { this.children = this.children.filter(c => c !== child).concat(child); child.parentNode = this; },
				insertBefore(child, before) { this.children.splice(this.children.indexOf(before), 0, child); child.parentNode = this; } };
		}
		var head = element('head'), canvas = element('canvas', 'canvas'), unityPlayer = element('object', 'unityPlayer');
		head.appendChild(element('script', 'first'));
		var document = { head, location: { protocol },
			createElement: tagName => element(tagName),
			getElementById: id => [canvas, unityPlayer].find(e => e.id === id),
			getElementsByTagName: tagName => [head].concat(head.children).filter(e => e.tagName === tagName) };
		window.open = (url, target) => opened.push(url + ' ' + target);
		var setTimeout = f => timers.push(f);
		var alertify = { confirm: (message, f) => { dialog = message; answer = f; } };
		var console = { log() {} };
		""";

	static Engine Page(string protocol = "https:")
	{
		// protocol is set before FakePage runs because document.location reads that global when
		// the page is built.
		return new Engine().SetValue("protocol", protocol).Execute(FakePage);
	}

	static void Run(Engine page, Action call)
	{
		var output = new StringWriter();
		var standard = Console.Out;
		Console.SetOut(output);
		// Restoring in finally keeps later output from being captured even if the call throws.
		try { call(); } finally { Console.SetOut(standard); }
		// Everything the call printed runs as one script inside the same page.
		page.Execute(output.ToString());
	}

	/// <summary>
	/// Results come back through ToString, so tests join arrays in JavaScript before comparing.
	/// </summary>
	static string Eval(Engine page, string script) => page.Evaluate(script).ToString();

	[Theory]
	[InlineData(true, "https:", "canvas", "https://scdn.id.net/preloader/interstitial.js")]
	[InlineData(false, "http:", "unityPlayer", "http://cdn.id.net/preloader/interstitial.js")]
	public void PrerollHandsValuesToCallbackAndInsertsInterstitial(bool webgl, string protocol, string elementId, string src)
	{
		var page = Page(protocol);
		// The quote, backslash and CRLF check that values reach the callback unchanged after being
		// embedded in the script.
		const string banner = "it's \\ banner", url = "https://game.example/\r\nnext";
		Run(page, () =>
		{
			if (webgl)
				extrastringsclass.extra_strings_webgl(banner, url, null);
			else
				extrastringsclass.extra_strings_webplayer(banner, url, null);
		});

		page.Execute("var got; window.idnetPrerollCallback((e, b, u, a) => got = [e.id, b, u, a]);");
		// A null app id arrives in the callback as an empty string.
		Assert.Equal(string.Join("|", elementId, banner, url, ""), Eval(page, "got.join('|')"));
		Assert.Equal(src + " first", Eval(page, "head.children.map(c => c.src || c.id).join(' ')"));
	}

	[Fact]
	public void WebglLinkOpensOnNextCanvasClickOnce()
	{
		var page = Page();
		Run(page, () => extrastringsclass.newtab_webgl("https://profile.example/o'brien"));

		Assert.Equal("", Eval(page, "opened.join('|')"));
		// Two clicks leave one entry, so the handler opens the link only once.
		Assert.Equal("https://profile.example/o'brien _blank", Eval(page, "canvas.onclick(); canvas.onclick(); opened.join('|')"));
	}

	[Fact]
	public void WebplayerLinkAsksWithEscapedMessageAndOpensOnlyOnOk()
	{
		var page = Page();
		Run(page, extrastringsclass.DomInjection);
		Assert.Equal("first https://media.example/studio/alertify.js/src/alertify.js"
			+ " https://media.example/studio/alertify.js/themes/alertify.core.css"
			+ " https://media.example/studio/alertify.js/themes/alertify.default.css",
			Eval(page, "head.children.map(c => c.attrs.src || c.attrs.href || c.id).join(' ')"));
		// slice(2) skips 'first' and the alertify script, leaving the two stylesheet links.
		Assert.Equal("stylesheet,stylesheet", Eval(page, "head.children.slice(2).map(c => c.attrs.rel).join()"));

		Run(page, () => extrastringsclass.newtab_webplayer("<b>Tom's</b> & \"co\"\n\\", "https://profile.example/tom"));
		// Running the timers raises the confirm, and answering false must open nothing.
		Assert.Equal("", Eval(page, "timers.forEach(f => f()); answer(false); opened.join('|')"));
		// The name is HTML-escaped, while the newline and backslash come through as plain
		// characters.
		Assert.Equal("Checkout <font color=\"blue\">&lt;b&gt;Tom&#39;s&lt;/b&gt; &amp; &quot;co&quot;\n\\</font> id.net profile in a new tab", Eval(page, "dialog"));
		Assert.Equal("https://profile.example/tom _blank", Eval(page, "answer(true); opened.join('|')"));
	}
}

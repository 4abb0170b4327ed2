// Runs the LanguageBar client script against a stand-in window and document.
const test = require("node:test");
const assert = require("node:assert");
const fs = require("fs");
const path = require("path");
const vm = require("vm");

const source = fs.readFileSync(path.join(__dirname, "..", "src", "Resources", "LanguageBar.js"), "utf8");

function load(url, elements) {
    const u = new URL(url);
    const page = {
        window: { location: { href: url, protocol: u.protocol, host: u.host, hostname: u.hostname, port: u.port, pathname: u.pathname, search: u.search, hash: u.hash } },
        document: { cookie: "", getElementById: (id) => elements[id] || null },
        posted: []
    };
    page.__doPostBack = (target, argument) => page.posted.push(target + "|" + argument);
    vm.createContext(page);
    vm.runInContext(source, page);
    return page;
}

test("a select submits its choice, by postback when the bar has a reference", () => {
    const list = { tagName: "SELECT", value: "Deutsch" };
    const page = load("http://site/Default.aspx", { list: list });
    page.LanguageBar.Create("form", "list", "/", "fr", "__doPostBack('bar','')", "en", "QueryString");
    list.onchange();
    assert.deepStrictEqual(page.posted, ["bar|Deutsch:Deutsch"]);
    assert.strictEqual(page.window.location.href, "http://site/Default.aspx");
});

test("without a postback the page is loaded again with the culture where the mode keeps it", () => {
    const cases = [
        ["QueryString", "http://site/app/Default.aspx?x=1&lang=de", "fr", "http://site/app/Default.aspx?x=1&lang=fr"],
        ["QueryString", "http://site/app/Default.aspx?lang=de", "en", "http://site/app/Default.aspx"],
        ["PathPrefix", "http://site/app/de/a/Default.aspx", "fr", "http://site/app/fr/a/Default.aspx"],
        ["PathPrefix", "http://site/app/de/Default.aspx", "en", "http://site/app/Default.aspx"],
        ["PagePrefix", "http://site/app/de.Default.aspx", "fr", "http://site/app/fr.Default.aspx"],
        ["PageSuffix", "http://site/app/Default.aspx", "fr", "http://site/app/Default.fr.aspx"],
        ["PageSuffix", "http://site/app/Default.de.aspx", "en", "http://site/app/Default.aspx"],
        ["DomainName", "http://de.site.test:8080/app/", "fr", "http://fr.site.test:8080/app/"],
        ["DomainExtension", "http://site.de/app/", "fr", "http://site.fr/app/"]
    ];
    for (const [mode, url, value, expected] of cases) {
        const page = load(url, {});
        page.LanguageBar.Create("form", "list", "/app/", "de", "", "en", mode);
        page.languageBars.list.Submit(value);
        assert.strictEqual(page.window.location.href, expected, mode + " " + value);
    }

    const page = load("http://site/app/Default.aspx", {});
    page.LanguageBar.Create("form", "list", "/app/", "", "", "none", "Cookie");
    page.languageBars.list.Submit("en");
    assert.strictEqual(page.document.cookie, "lang=en; path=/app/");
    assert.strictEqual(page.window.location.href, "http://site/app/Default.aspx");
});

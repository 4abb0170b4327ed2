// Client side of Telerik.Localization.WebControls.LanguageBar: switches the page to the chosen language.
var languageBars = {};

var LanguageBar = {
    // Registers languageBars[listId]; a select list submits the option chosen in it.
    Create: function (formId, listId, serverRoot, culture, postBackReference, defaultCulture, persistenceMode) {
        var bar = {
            Submit: function (value) {
                if (postBackReference) {
                    // The bar reads the argument as "key:culture"; the value is both.
                    eval(postBackReference.replace(/''\)$/, "'" + value + ":" + value + "')"));
                    return;
                }
                LanguageBar.Navigate(value, serverRoot, culture, defaultCulture, persistenceMode);
            }
        };
        languageBars[listId] = bar;

        var list = document.getElementById(listId);
        if (list && list.tagName == "SELECT") {
            list.onchange = function () { bar.Submit(list.value); };
        }
    },

    // Loads the page again with the value where the persistence mode keeps the culture.
    Navigate: function (value, serverRoot, culture, defaultCulture, persistenceMode) {
        var location = window.location;
        var path = location.pathname, search = location.search, host = location.host;
        var add = value.toLowerCase() != defaultCulture.toLowerCase();
        var isCulture = function (part) {
            return culture != "" && part != null && part.toLowerCase() == culture.toLowerCase();
        };
        var slash = path.lastIndexOf("/") + 1;
        var parts;

        switch (persistenceMode) {
            case "PathPrefix":
                parts = path.substring(serverRoot.length).split("/");
                if (isCulture(parts[0])) parts.shift();
                if (add) parts.unshift(value);
                path = serverRoot + parts.join("/");
                break;
            case "PagePrefix":
                parts = path.substring(slash).split(".");
                if (parts.length > 2 && isCulture(parts[0])) parts.shift();
                if (add) parts.unshift(value);
                path = path.substring(0, slash) + parts.join(".");
                break;
            case "PageSuffix":
                parts = path.substring(slash).split(".");
                if (parts.length > 2 && isCulture(parts[parts.length - 2])) parts.splice(parts.length - 2, 1);
                if (add) parts.splice(parts.length - 1, 0, value);
                path = path.substring(0, slash) + parts.join(".");
                break;
            case "QueryString":
                parts = [];
                var pairs = search.substring(1).split("&");
                for (var i = 0; i < pairs.length; i++) {
                    if (pairs[i] != "" && pairs[i].split("=")[0] != "lang") parts.push(pairs[i]);
                }
                if (add) parts.push("lang=" + encodeURIComponent(value));
                search = parts.length > 0 ? "?" + parts.join("&") : "";
                break;
            case "DomainName":
                parts = location.hostname.split(".");
                if (isCulture(parts[0])) parts.shift();
                if (add) parts.unshift(value);
                host = parts.join(".") + (location.port ? ":" + location.port : "");
                break;
            case "DomainExtension":
                parts = location.hostname.split(".");
                if (isCulture(parts[parts.length - 1])) parts.pop();
                if (add) parts.push(value);
                host = parts.join(".") + (location.port ? ":" + location.port : "");
                break;
            default:
                document.cookie = "lang=" + (add ? encodeURIComponent(value) : "; expires=Thu, 01 Jan 1970 00:00:00 GMT") + "; path=" + serverRoot;
                break;
        }
        location.href = location.protocol + "//" + host + path + search + location.hash;
    }
};

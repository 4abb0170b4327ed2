<%@ Page Language="C#" %>
<%@ Import Namespace="System.Globalization" %>
<%@ Import Namespace="System.Threading" %>
<%@ Import Namespace="Telerik.Localization" %>
<%@ Import Namespace="Telerik.Localization.WebControls" %>
<script runat="server">
    static readonly Guid MessageId = new Guid("7d9c3a96-25f9-4bc6-a964-a8ee57ed7b27");

    // The hosting CMS does this in a real site: the culture comes from where QueryString mode
    // puts it, and the language bar reads it from the request items.
    protected override void InitializeCulture()
    {
        CultureInfo culture;
        if (Request.QueryString["lang"] == null || !LocalizationManager.TryGetCulture(Request.QueryString["lang"], out culture))
            culture = LocalizationManager.DefaultCulture;
        Thread.CurrentThread.CurrentUICulture = culture;
        Context.Items["cmscurrcult"] = culture;
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {
        Message.Text = new LocalizationManager().GetLocal(MessageId).GetValue("message");
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        LocalizationManager manager = new LocalizationManager();
        ILocalizedItem item = manager.CreateItem(MessageId, CultureInfo.CurrentUICulture);
        item.SetValue("message", MessageBox.Text);
        manager.SaveItem(item);
    }

    protected void ListBar_LanguageChanged(object sender, LanguageChangedEventArgs e)
    {
        Response.Redirect("Default.aspx?lang=" + e.Culture.Name);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Localization example</title>
</head>
<body>
    <form id="form" runat="server">
        <p>Language: <loc:LanguageBar ID="DropDownBar" runat="server" /></p>
        <loc:LanguageBar ID="ListBar" runat="server" PostBack="true" OnLanguageChanged="ListBar_LanguageChanged">
            <LayoutTemplate>
                <loc:LanguageList ID="languageList" runat="server" />
            </LayoutTemplate>
        </loc:LanguageBar>
        <p>Culture: <%= CultureInfo.CurrentUICulture.Name %></p>
        <p>Message: <asp:Literal ID="Message" runat="server" /></p>
        <p>
            <asp:TextBox ID="MessageBox" runat="server" />
            <asp:Button ID="Save" runat="server" Text="Save for this culture" OnClick="Save_Click" />
        </p>
    </form>
</body>
</html>

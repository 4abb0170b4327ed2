using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources.Tools;
using System.Resources;

using Telerik.Cms.Web.UI;
using Telerik.Localization.Configuration;
using Telerik.Localization.Resources;

[assembly: WebResource("Telerik.Localization.Resources.LanguageBar.js", "text/javascript")]

namespace Telerik.Localization.WebControls
{
    /// <summary>
    /// Represents a languages bar, used for changing the culture settings for the content rendered on the respective web page.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:LanguageBar runat=server></{0}:LanguageBar>")]
    public class LanguageBar : CompositeControl, IPostBackEventHandler
    {
        /// <summary>
        /// Private key object that identifies this control's handlers in the Events list.
        /// </summary>
        private static readonly Object LanguageChangedKey = new Object();

        #region Properties
        /// <summary>
        /// Gets or sets the name of the provider to use for site localization.
        /// </summary>
        [Browsable(true)]
        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
            set
            {
                this.providerName = value;
            }
        }

        /// <summary>
        /// Occurs when a language is selected in the language bar.
        /// </summary>
        [Category("Action")]
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged
        {
            add
            {
                this.Events.AddHandler(LanguageBar.LanguageChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(LanguageBar.LanguageChangedKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected language shown in the language bar.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [Category("Behavior")]
        [Localizable(false)]
        [DefaultValue("")]
        public string SelectedLanguage
        {
            get
            {
                // Read from ViewState so the value survives postbacks; unset gives an empty
                // string.
                string text = (string)this.ViewState["SelectedLanguage"];
                if (text != null)
                {
                    return text;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["SelectedLanguage"] = value;
            }
        }


        /// <summary>
        /// Gets or sets the list of the selected languages shown in the language bar.
        /// </summary>
        [Browsable(false)]
        [Bindable(true)]
        [Category("Behavior")]
        [Localizable(false)]
        [DefaultValue("")]
        public string[] SelectedLanguages
        {
            get
            {
                object languages = this.ViewState["SelectedLanguages"];
                if (languages != null)
                {
                    return (string[])languages;
                }

                // A fresh empty array is returned rather than null, so callers can search it
                // without a null check.
                return new string[] { };
            }
            set
            {
                this.ViewState["SelectedLanguages"] = value;
            }
        }

        /// <summary>
        /// Gets or sets if the current culture should be updated with everu language change via postbacks calls.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [Category("Behavior")]
        [Localizable(false)]
        [DefaultValue(false)]
        public bool PostBack
        {
            get
            {
                object b = this.ViewState["PostBack"];
                return b != null && (bool)b;
            }
            set
            {
                this.ViewState["PostBack"] = value;
            }
        }
        #endregion

        #region Template Properties
        /// <summary>
        /// Template for the layout of the language bar.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [TemplateContainer(typeof(LanguageBar), BindingDirection.TwoWay)]
        [PersistenceModeAttribute(System.Web.UI.PersistenceMode.InnerProperty)]
        public virtual ITemplate LayoutTemplate
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
            }
        }
        #endregion
   
        #region Events
        /// <summary>
        /// Handles the PreRender event of the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {

            base.OnPreRender(e);
            // Applied after base pre-render, using the index computed in CreateChildControls.
            this.container.LanguageList.SelectedIndex = this.selectedIndex;
            //
            // Register the scripts for the control
            //
            if (this.Page != null)
            {

                string culture = string.Empty;

                // Culture stored in the request items under "cmscurrcult"; when absent, an empty
                // culture is passed to the script.
                CultureInfo cCulture = (CultureInfo)this.Context.Items["cmscurrcult"];
                if (cCulture != null)
                {
                    // The default culture is passed as empty unless the browser language sets the
                    // culture.
                    if (LocalizationManager.AutoSetClientLanguage || !cCulture.Equals(LocalizationManager.DefaultCulture))
                    {
                        culture = cCulture.Name;
                    }


                }

                string serverRoot = this.Page.Request.ApplicationPath;
                // Ensures a trailing slash so the script can append paths; "/app" becomes "/app/".
                if (!serverRoot.EndsWith("/"))
                    serverRoot = serverRoot + @"/";

                // "none" tells the script there is no fixed default culture to fall back to.
                string defaultCulture = LocalizationManager.AutoSetClientLanguage ? "none" : LocalizationManager.DefaultCulture.Name;
               

                // Values are placed between double quotes unescaped, so any of them holding a
                // quote breaks the script.
                string script = String.Format("LanguageBar.Create(\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\");\r\n",
                    this.Page.Form.ClientID,
                    this.container.LanguageList.ClientID,
                    serverRoot,
                    culture,
                    this.PostBack ? this.Page.ClientScript.GetPostBackEventReference(this, string.Empty) : string.Empty,
                    defaultCulture,
                    LocalizationManager.PersistenceMode.ToString());

                this.Page.ClientScript.RegisterClientScriptResource(typeof(LanguageBar), "Telerik.Localization.Resources.LanguageBar.js");
                // Keyed by the client ID, which is unique on the page, so each bar registers its own
                // startup script.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID, script, true);
            }

        }
 
        #endregion

        #region CompositeControl Overrides
        /// <summary> 
        /// Exclude the container tag from rendering
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        /// <summary> 
        /// Exclude the container tag from rendering
        /// </summary>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Create all the child controls which make this composite control.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();

            this.container = new Container(this);

            //
            // Get the provider name from configuration if a custom provider name is not specified
            //
            string configKey =
                (string.IsNullOrEmpty(this.providerName)) ?
                ConfigHelper.Handler.DefaultProvider :
                this.providerName;


            // The provider is looked up again only when none is held or the configured name
            // changed.
            if (this.provider == null || this.provider.Name != configKey)
            {
                if (!LocalizationManager.Providers.TryGetValue(configKey, out this.provider))
                    throw new System.InvalidOperationException(Messages.InvalidProviderName);
            }

            if (this.template == null)
            {
                // Without a layout template a drop-down list named "languageList" is used; any
                // custom template must supply a ListControl with that ID.
                this.template = new DefaultTemplate();
            }

            this.template.InstantiateIn(this.container);
            CultureInfo neutralCulture = LocalizationManager.GetNeutralCulture(CultureInfo.CurrentUICulture);

            // The client script handles changes, so the list must not post back by itself.
            this.container.LanguageList.AutoPostBack = false;

            if (this.container.LanguageList is LanguageList)
            {
                ((LanguageList)this.container.LanguageList).SelectedLanguages = this.SelectedLanguages;
            }

            int index = 0;
            foreach (CultureInfo culture in LocalizationManager.Cultures.Values)
            {
                // The visible text is the native name; the value is the mapping key when a mapping
                // exists, else the culture name.
                ListItem item = new ListItem(culture.NativeName, LocalizationManager.GetMappingKey(culture.Name));

                // A later match overwrites an earlier one, so the last matching culture is
                // selected; with no match index 0 stays selected.
                if (culture.Equals(neutralCulture) || culture.Equals(CultureInfo.CurrentUICulture))
                    this.selectedIndex = index;

                this.container.LanguageList.Items.Add(item);

                index++;
            }


            this.Controls.Add(this.container);
        }
        #endregion

        /// <summary>
        /// When the client PostsBack, it performs it with a parameter which is the same as the value of the
        /// clicked language in the language bar. If it finds the language, it sets the new culture 
        /// for content rendering and fires a LanguageChanged event.
        /// </summary>
        /// <param name="eventArgument">argument from the client</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (!string.IsNullOrEmpty(eventArgument))
            {
                // Expects exactly "key:culture"; any other shape is ignored without raising the
                // event.
                string[] parms = eventArgument.Split(new char[] { ':' });
                if (parms.Length == 2)
                {
                    string key = parms[0];
                    
                    CultureInfo cInfo = null;
                    // Unknown cultures are ignored silently.
                    if(LocalizationManager.TryGetCulture(parms[1], out cInfo))
                    {
                        this.OnLanguageChanged(new LanguageChangedEventArgs(cInfo, key));
                    }
                }
            }
        }
        #region Private functions

        protected void OnLanguageChanged(LanguageChangedEventArgs e)
        {
            // Handlers are read from Events, so none attached means nothing happens.
            EventHandler<LanguageChangedEventArgs> handler = (EventHandler<LanguageChangedEventArgs>)this.Events[LanguageBar.LanguageChangedKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
        #region Constituenant Controls
        /// <summary>
        /// Represents the default template used when no <see cref="LanguageBar.LayoutTemplate"/> is defined.
        /// </summary>
        private sealed class DefaultTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                DropDownList dList = new DropDownList();
                dList.CssClass = "cmsLangDropDown";
                dList.ID = "languageList";

                container.Controls.Add(dList);
            }
        }

        /// <summary>
		/// Dynamic container for the language list control.
		/// </summary>
		private class Container : GenericContainer<LanguageBar>
		{
			public Container(LanguageBar owner)
				: base(owner) { }

            private ListControl languageList;

            public ListControl LanguageList
            {
                get
                {
                    if (this.languageList == null)
                    {
                        // FindRequiredControl is used so a template without "languageList" fails
                        // here.
                        this.languageList = this.FindRequiredControl<ListControl>("languageList");
                    }
                    return this.languageList;
                }
            }

        }

        #endregion

        #region Member Variables
      

        /// <summary>
        /// Name of the localization provider which will be used in the language bar control
        /// </summary>
        private string providerName;
        
        /// <summary>
        /// The layout template.
        /// </summary>
        private ITemplate template;

        /// <summary>
        /// The container for the dynamic content
        /// </summary>
        private Container container;

        /// <summary>
        /// The localization provider.
        /// </summary>
        private LocalizationProvider provider;

        /// <summary>
        /// Holds the selected index in the language bar
        /// </summary>
        private int selectedIndex;
        #endregion
    }
}

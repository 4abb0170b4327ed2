/*
 * Renders a list control as a ul of links, with one li per enabled item, from which a language is
 * picked in the browser. CreateChildControls wraps each enabled item in an ItemContainer filled by
 * one of three templates, and records the control that template gives the ID listItem. OnPreRender
 * later walks the items again and fills those recorded controls with the item text and a client
 * command. The two passes share the listItems field, so child controls must exist before
 * prerender, and both passes must skip disabled items in the same way. The client command calls
 * Submit on the languageBars entry keyed by this control's ClientID.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

using Telerik.Cms.Web.UI;

namespace Telerik.Localization.WebControls
{
    /// <summary>
    /// Provides a mechanism for displaying the list of available languages and change the UI culture settings.
    /// </summary>
    [DefaultProperty("SelectedLanguage")]
    [ControlValueProperty("SelectedLanguage")]
    [ToolboxData("<{0}:LanguageList runat=server></{0}:LanguageList>")]
    public class LanguageList : ListControl
    {
        #region DefaultTemplates
        /// <summary>
        /// Used when no ItemTemplate is set; it yields a plain HyperLink with the ID listItem,
        /// which ItemContainer.ListItem looks up.
        /// </summary>
        private sealed class DefaultItemTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                HyperLink link = new HyperLink();
                link.ID = "listItem";

				container.Controls.Add(link);
            }
        }

        /// <summary>
        /// Used when no SelectedItemTemplate is set; its markup matches DefaultCurrentItemTemplate,
        /// since both mark the link with the sfSelected class, so without custom templates selected
        /// and current items look the same.
        /// </summary>
        private sealed class DefaultSelectedItemTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                HyperLink link = new HyperLink();

                link.ID = "listItem";
                link.CssClass = "sfSelected";
                container.Controls.Add(link);
            }
        }

        private sealed class DefaultCurrentItemTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                HyperLink link = new HyperLink();
                link.ID = "listItem";
                link.CssClass = "sfSelected";
                container.Controls.Add(link);
            }
        }
		
		#endregion

		#region Constituenant Controls

		/// <summary>
		/// Dynamic container for a list item.
		/// </summary>
		private class ItemContainer : GenericContainer<LanguageList>
		{
			public ItemContainer(LanguageList owner)
				: base(owner) { }

			/// <summary>
			/// Caches the result of the lookup below, so the search is skipped once a control has
			/// been found.
			/// </summary>
			private Control listItem;

			public Control ListItem
			{
				get
				{
					if (this.listItem == null)
					{
						// Every template must give its link, button or text control the ID
						// listItem, since this lookup is the only way the control is found.
						this.listItem = this.FindRequiredControl<Control>("listItem");
					}
					return this.listItem;
				}
			}
		}

		#endregion

		/// <summary>
		/// Holds one control per enabled item, in Items order; CreateChildControls builds it and
		/// OnPreRender reads it. It stays null until child controls have been created with at least
		/// one item.
		/// </summary>
		private List<Control> listItems;

        #region Properties
        /// <summary>
        /// Gets or sets the selected languages.
        /// </summary>
        [DefaultValue("")]
        [Localizable(false)]
        [Bindable(true)]
        [Browsable(false)]
        [Category("Behavior")]
        public string[] SelectedLanguages
        {
            get
            {
                object languages = this.ViewState["SelectedLanguages"];
                if (languages != null)
                {
                    return (string[])languages;
                }

                // An unset value reads as an empty array rather than null, so Array.IndexOf in
                // CreateChildControls needs no null check.
                return new string[] { };
            }
            set
            {
                this.ViewState["SelectedLanguages"] = value;
            }
        }
        #endregion

        #region Template Properties

        /// <summary>
        /// Gets or sets the item template to display.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [TemplateContainer(typeof(LanguageBar), BindingDirection.OneWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual ITemplate ItemTemplate
        {
            get
            {
                return this.itemTemplate;
            }
            set
            {
                this.itemTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the custom template used to provide the layout
        /// of the items with the selected value.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [TemplateContainer(typeof(LanguageBar), BindingDirection.OneWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual ITemplate SelectedItemTemplate
        {
            get
            {
                return this.selectedTemplate;
            }
            set
            {
                this.selectedTemplate = value;
            }
        }

        
        /// <summary>
        /// Gets or sets the custom template used to provide the layout
        /// of the current item.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [TemplateContainer(typeof(LanguageBar), BindingDirection.OneWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual ITemplate CurrentItemTemplate
        {
			get
			{
				return this.currentTemplate;
			}
			set
			{
				this.currentTemplate = value;
			}
        }

        #endregion

     
        #region Rendering
        /// <summary>
        /// Gets the html tag to be rendered.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // Uses a ul tag so the li elements added in CreateChildControls form a list.
                return HtmlTextWriterTag.Ul;
            }
        }

        /// <summary>
        /// Adds attributes to rendering.
        /// </summary>
        /// <param name="writer"></param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Base attributes are written first, and then CssClass is added as the class of the
            // ul.
            base.AddAttributesToRender(writer);

            if (!string.IsNullOrEmpty(this.CssClass))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            }
        }


        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // listItems holds entries only for enabled items, so it is indexed by a separate count
            // that skips disabled items.
            int enabledIndex = 0;
            for (int i = 0; i < this.Items.Count; i++)
            {
                ListItem item = this.Items[i];
                if (!item.Enabled)
                    continue;
                Control c = listItems[enabledIndex++];
                // The control type decides how the item is wired: a HyperLink gets the command as
                // a javascript: URL, an HtmlInputButton gets it as onclick, any other ITextControl
                // only shows the text, and other controls are left as they are.
                if (c is HyperLink)
                {
                    HyperLink link = (HyperLink)c;

                    link.Text = item.Text;
                    link.NavigateUrl = "javascript:" + GetCommand(item.Value);
                }
                else if (c is HtmlInputButton)
                {
                    HtmlInputButton button = (HtmlInputButton)c;
                    button.Value = item.Text;
                    button.Attributes.Add("onclick", GetCommand(item.Value));
                }
                else if (c is ITextControl)
                {
                    ((ITextControl)c).Text = item.Text;
                }
            }
        }

		/// <summary>
		/// Create all child controls.
		/// </summary>
		protected override void CreateChildControls()
        {
            this.Controls.Clear();

            // build the control tree that implements this composite reuseable control
            ListItemCollection items = this.Items;

            int itemCount = items.Count;

            // With no items, no templates or list are made, and the loop in OnPreRender does not
            // run either.
            if (itemCount > 0)
            {
                if (this.itemTemplate == null)
                {
                    this.itemTemplate = new DefaultItemTemplate();
                }

                if (this.selectedTemplate == null)
                {
                    this.selectedTemplate = new DefaultSelectedItemTemplate();
                }

                if (this.currentTemplate == null)
                {
                    this.currentTemplate = new DefaultCurrentItemTemplate();
                }

                listItems = new List<Control>();

                for (int i = 0; i < itemCount; i++)
                {
                    string[] selected = this.SelectedLanguages;
                    ListItem item = items[i];

                    // Disabled items get no li and no listItems entry, which matches the skip in
                    // OnPreRender.
                    if (item.Enabled)
                    {
                        ItemContainer iContainer = new ItemContainer(this);

                        HtmlGenericControl elm = new HtmlGenericControl("li");

                        // Item.Selected takes precedence over SelectedLanguages. Example: with
                        // values en, de and fr, where en is Selected and SelectedLanguages is
                        // {de}, en uses currentTemplate, de uses selectedTemplate and fr uses
                        // itemTemplate.
                        if (item.Selected)
                        {
                            this.currentTemplate.InstantiateIn(iContainer);
                        }
                        else if (Array.IndexOf(selected, item.Value) > -1)
                        {
                            this.selectedTemplate.InstantiateIn(iContainer);
                        }
                        else
                        {
                            this.itemTemplate.InstantiateIn(iContainer);
                        }

						// This is read right after InstantiateIn, so the entry lines up with the
						// item just built.
						listItems.Add(iContainer.ListItem);
						

                        // Each container sits inside its own li, which gives the tree ul, li,
                        // container, listItem.
                        elm.Controls.Add(iContainer);
                        this.Controls.Add(elm);
                    }
                }

            }
		}

		/// <summary>
		/// Render the child control tree.
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderContents(HtmlTextWriter writer)
        {
            // Builds the child tree here if it has not been built yet, so rendering has it even
            // when nothing created it earlier.
            base.EnsureChildControls();
            base.RenderChildren(writer);
        } 
        #endregion


        private string GetCommand(string value)
        {
            // Example: for ClientID bar_lang and value en, this gives
            // languageBars['bar_lang'].Submit('en'); with the value placed inside single quotes.
            return
                string.Format(
                    "languageBars['{0}'].Submit('{1}');", this.ClientID, value);
        }

        #region Member Variables

        /// <summary>
        /// The item template in use.
        /// </summary>
        private ITemplate itemTemplate;

        /// <summary>
        /// The selected template in use.
        /// </summary>
        private ITemplate selectedTemplate;

        
        /// <summary>
        /// The current item template in use.
        /// </summary>
        private ITemplate currentTemplate;
    
        #endregion
    }
}

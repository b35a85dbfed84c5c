/*
 * Embeds a popup formula editor in a page: the control keeps its settings in ViewState, registers
 * its client script module, and when the popup panel loads it casts the panel to
 * TALMETIAExpressionPanel, localizes it, fills the field-list properties and hands itself to the
 * panel. The field lists come from the graph behind the page data source named by DataSourceID.
 * For each of thirteen DAC types, that graph's cache field names are sorted and written as
 * [TypeName.fieldName] entries joined by Constants.FieldsSeparator. The panel later reads, by
 * reflection, every public property whose name ends with Constants.FieldsPostfix, so
 * PopulateFields has to run before the panel's Initialise.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using ObleTra.Descriptor;
using ObleTra.UserControls;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.IN;
using PX.Objects.PM;
using PX.Objects.SO;
using PX.Web.Controls;
using PX.Web.UI;

namespace ObleTra.Controls
{
    /// <summary>
    /// Expression control container.
    /// </summary>
    /// <remarks>
    /// To show control in acumatica screen embed ExpressionControl and set in the 'Parameters' option all required fields.
    /// </remarks>
    [ToolboxData(Constants.ToolboxData)]
    public partial class ExpressionControl : PXResPanelEditor
    {
        /// <summary>
        /// Panel name with all required fields.
        /// </summary>
        protected override string PanelName { get { return Constants.ResourceName; } }

        /// <summary>
        /// Js client name.
        /// </summary>
        protected override string ClientClassName { get { return AppJs.ExpressionControlKey.Name; } }

        /// <summary>
        /// Panel id.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string PopupPanel { get { return Constants.PanelId; } }

        /// <summary>
        /// Will be always true.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ActiveButton { get { return true; } }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.Parameters)]
        public virtual string Parameters
        {
            // Each property below reads and writes its own ViewState entry keyed by the property
            // name, passing string.Empty as the default. The panel strips every '@' from
            // Parameters and splits the rest on Constants.FieldsSeparator into report parameters.
            get { return ViewState.GetProp(nameof(Parameters), string.Empty); }
            set { ViewState.SetProp(nameof(Parameters), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.InventoryItemFields)]
        public virtual string InventoryItemFields
        {
            // The panel's reflection picks up this and every other property ending with
            // Constants.FieldsPostfix. HandleContentLoad in the panel emits one fixed script block
            // per list, so adding a list needs a property here, a line in PopulateFields, and
            // matching fields and script code in the panel.
            get { return ViewState.GetProp(nameof(InventoryItemFields), string.Empty); }
            set { ViewState.SetProp(nameof(InventoryItemFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.CustomerFields)]
        public virtual string CustomerFields
        {
            get { return ViewState.GetProp(nameof(CustomerFields), string.Empty); }
            set { ViewState.SetProp(nameof(CustomerFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.SalesOrderFields)]
        public virtual string SalesOrderFields
        {
            // PopulateFields overwrites this with sorted SOOrder field names. For example, cache
            // fields OrderType and OrderNbr become [SOOrder.OrderNbr] and [SOOrder.OrderType],
            // joined by the separator.
            get { return ViewState.GetProp(nameof(SalesOrderFields), string.Empty); }
            set { ViewState.SetProp(nameof(SalesOrderFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.SalesOrderLineFields)]
        public virtual string SalesOrderLineFields
        {
            // The panel copies this value into its field named salesOrderLinesFields, so a search
            // for the exact name there finds nothing.
            get { return ViewState.GetProp(nameof(SalesOrderLineFields), string.Empty); }
            set { ViewState.SetProp(nameof(SalesOrderLineFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.InvoiceFields)]
        public virtual string InvoiceFields
        {
            get { return ViewState.GetProp(nameof(InvoiceFields), string.Empty); }
            set { ViewState.SetProp(nameof(InvoiceFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.InvoiceLineFields)]
        public virtual string InvoiceLineFields
        {
            get { return ViewState.GetProp(nameof(InvoiceLineFields), string.Empty); }
            set { ViewState.SetProp(nameof(InvoiceLineFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ItemClassFields)]
        public virtual string ItemClassFields
        {
            get { return ViewState.GetProp(nameof(ItemClassFields), string.Empty); }
            set { ViewState.SetProp(nameof(ItemClassFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ProjectFields)]
        public virtual string ProjectFields
        {
            get { return ViewState.GetProp(nameof(ProjectFields), string.Empty); }
            set { ViewState.SetProp(nameof(ProjectFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ProjectTaskFields)]
        public virtual string ProjectTaskFields
        {
            get { return ViewState.GetProp(nameof(ProjectTaskFields), string.Empty); }
            set { ViewState.SetProp(nameof(ProjectTaskFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ContractFields)]
        public virtual string ContractFields
        {
            get { return ViewState.GetProp(nameof(ContractFields), string.Empty); }
            set { ViewState.SetProp(nameof(ContractFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ContractItemFields)]
        public virtual string ContractItemFields
        {
            get { return ViewState.GetProp(nameof(ContractItemFields), string.Empty); }
            set { ViewState.SetProp(nameof(ContractItemFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.RecurringItemFields)]
        public virtual string RecurringItemFields
        {
            get { return ViewState.GetProp(nameof(RecurringItemFields), string.Empty); }
            set { ViewState.SetProp(nameof(RecurringItemFields), value, string.Empty); }
        }

        /// <summary>
        /// Comma separated fields names.
        /// </summary>
        [Category(Constants.Category.Behavior)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [ScriptBrowsable]
        [Description(Constants.Descriptions.ContractDetailFields)]
        public virtual string ContractDetailFields
        {
            // The panel copies this value into its field named contractDetailsFields.
            get { return ViewState.GetProp(nameof(ContractDetailFields), string.Empty); }
            set { ViewState.SetProp(nameof(ContractDetailFields), value, string.Empty); }
        }

        /// <summary>
        /// Datasource that will be used to extract formula into ui.
        /// </summary>
        [Category(Constants.Category.Data)]
        [DefaultValue(Constants.Category.DefaultValue)]
        [Description(Constants.Descriptions.DataSourceId)]
        public virtual string DataSourceID
        {
            // PopulateFields resolves this ID through ControlHelper.FindControl against the Page.
            // When that gives nothing usable, every field list keeps whatever value it already
            // had.
            get { return ViewState.GetProp(nameof(DataSourceID), string.Empty); }
            set { ViewState.SetProp(nameof(DataSourceID), value, string.Empty); }
        }

        /// <summary>
        /// Registers 'Resource' script for js client.
        /// </summary>
        /// <param name="jsManager"></param>
        protected override void RegisterScriptModules(JSManager jsManager)
        {
            // The base modules are registered first, then the editor script resource under the key
            // typeof(ExpressionControl). The Name of that type is also ClientClassName, which ties
            // the client class to this module.
            base.RegisterScriptModules(jsManager);

            jsManager.RegisterModule(AppJs.ExpressionControlKey, AppJs.ExpressionControlJs);
        }

        /// <summary>
        /// Handles panel operations (initialisation, localisation)
        /// </summary>
        /// <param name="panel">Panel to setup</param>
        protected override void AfterPanelLoad(Control panel)
        {
            // The cast throws InvalidCastException if the loaded panel resource is any other
            // control type.
            TALMETIAExpressionPanel expressionPanel = (TALMETIAExpressionPanel) panel;
            expressionPanel.Localize();
            // PopulateFields must come before Initialise, because Initialise only copies the
            // field-list properties into the panel. Swapping the two calls would hand the panel
            // the lists from before this refresh.
            PopulateFields();
            expressionPanel.Initialise(this);
        }

        /// <summary>
        /// Converts known model to fields string.
        /// </summary>
        /// <remarks>
        /// Panel on popup will visualize a list of fields.
        /// </remarks>
        private void PopulateFields()
        {
            // The as cast yields null both when no control is found and when the control found is
            // not a PXDataSource.
            var datasource = ControlHelper.FindControl(DataSourceID, Page) as PXDataSource;

            if (datasource != null)
            {
                // Every list is rebuilt on each panel load. A type whose cache lookup gives null
                // stores null here instead of a string.
                SalesOrderFields = FieldsToCsv(typeof(SOOrder), datasource);
                SalesOrderLineFields = FieldsToCsv(typeof(SOLine), datasource);
                InventoryItemFields = FieldsToCsv(typeof(InventoryItem), datasource);
                CustomerFields = FieldsToCsv(typeof(Customer), datasource);
                InvoiceFields = FieldsToCsv(typeof(ARInvoice), datasource);
                InvoiceLineFields = FieldsToCsv(typeof(ARTran), datasource);
                ItemClassFields = FieldsToCsv(typeof(INItemClass), datasource);
                ProjectFields = FieldsToCsv(typeof(PMProject), datasource);
                ProjectTaskFields = FieldsToCsv(typeof(PMTask), datasource);
                ContractFields = FieldsToCsv(typeof(Contract), datasource);
                ContractItemFields = FieldsToCsv(typeof(ContractItem), datasource);
                ContractDetailFields = FieldsToCsv(typeof(ContractDetail), datasource);
                RecurringItemFields = FieldsToCsv(typeof(PMRecurringItem), datasource);
            }
        }

        /// <summary>
        /// Converts model definition to parseable fields.
        /// </summary>
        /// <param name="objectType">RowType to take fields from</param>
        /// <param name="dataSource">Datasource used to take control fields from</param>
        /// <returns>Next model '{str},{str},{str}'</returns>
        private static string FieldsToCsv(Type objectType, PXBaseDataSource dataSource)
        {
            var stringBuilder = new StringBuilder();
            // Caches is indexed by the DAC type. When that lookup yields null, the method returns
            // null without building anything.
            var cache = dataSource.DataGraph.Caches[objectType];
            return cache == null
                ? null
                : GetFieldsToCsv(objectType, cache, stringBuilder);
        }

        private static string GetFieldsToCsv(Type objectType, PXCache cache, StringBuilder stringBuilder)
        {
            // Copying the names into a new list lets the sort run without reordering cache.Fields
            // itself. List.Sort uses the default culture-aware string comparison.
            var fieldsList = new List<string>(cache.Fields);
            fieldsList.Sort();
            fieldsList.ForEach(fieldName =>
            {
                // Every entry is followed by a separator. With separator S, fields A and B of
                // SOLine produce [SOLine.A]S[SOLine.B]S before trimming.
                stringBuilder
                    .Append($"[{objectType.Name}.{fieldName}]")
                    .Append(Constants.FieldsSeparator);
            });

            // TrimEnd strips trailing separator characters, and since every entry ends with ']',
            // only the final one is removed. An empty field list yields an empty string.
            return stringBuilder.ToString().TrimEnd(Constants.FieldsSeparator);
        }
    }
}

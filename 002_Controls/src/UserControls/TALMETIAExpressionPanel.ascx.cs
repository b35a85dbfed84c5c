/*
 * Code-behind for the formula editor popup. ExpressionControl calls Localize, then Initialise,
 * which copies the control's field lists, turns its Parameters into report parameters, and groups
 * all field-list entries into report tables by table name. When the panel content loads, each
 * field list is written to the page as a client script block built from JsKeys.Template. A
 * read-formula callback parses the text box expression against a new Report holding those tables
 * and parameters. It returns the label's client ID plus either the parser error or a success
 * message, joined by a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PX.Common;
using PX.Common.Parser;
using PX.Reports;
using PX.Reports.Controls;
using PX.Reports.Parser;
using PX.Web.Controls;
using PX.Web.UI;
using ObleTra.Controls;
using ObleTra.Descriptor;
using JsKeys = ObleTra.Descriptor.Constants.TALMETIAExpressionPanel.JsKeys;

namespace ObleTra.UserControls
{
    public class TALMETIAExpressionPanel : System.Web.UI.UserControl
    {
        /// <summary>
        /// These hold copies of ExpressionControl's field lists, set by InitializeFields and
        /// written out by HandleContentLoad. Until Initialise runs they are null, which
        /// string.Format renders as empty text.
        /// </summary>
        private string inventoryFields;
        private string customerFields;
        private string salesOrderFields;
        private string salesOrderLinesFields;
        private string invoiceFields;
        private string invoiceLineFields;
        private string itemClassFields;
        private string projectFields;
        private string projectTaskFields;
        private string contractFields;
        private string contractItemFields;
        private string contractDetailsFields;
        private string recurringItemFields;
        /// <summary>
        /// Built by Initialise and copied into a new Report on every validation callback. The
        /// callback uses ?., so a call before Initialise still parses, just with no tables or
        /// parameters.
        /// </summary>
        private ReportTableCollection reportTables;
        private ReportParameterCollection reportParameters;

        /// <summary>
        /// These are controls declared in the panel markup. Localize depends on the node layout of
        /// cat, and the callback reads txt and writes the client ID of lblValidate.
        /// </summary>
        protected PXSmartPanel pnlExpressionPanel;
        protected PXPanel pnlTop;
        protected PXLayoutRule PXLayoutRule1;
        protected PXTreeView cat;
        protected PXLayoutRule PXLayoutRule2;
        protected PXListBox lst;
        protected PXLayoutRule PXLayoutRule3;
        protected PXTextEdit txt;
        protected PXLayoutRule PXLayoutRule4;
        protected PXPanel pnlBtn;
        protected PXLabel lblValidate;
        protected PXButton btnValidate;
        protected PXButton btnSaveExp;
        protected PXButton btnCancelExp;

        public void Localize()
        {
            // Nodes are addressed by fixed index, so the tree needs at least three root nodes, the
            // second with four children and the third with seven, or the indexing fails.
            cat.Nodes[0].Text = Messages.GetLocal("Parameters");
            cat.Nodes[1].Text = Messages.GetLocal("Operators");
            cat.Nodes[1].ChildNodes[0].Text = Messages.GetLocal("Arithmetic");
            cat.Nodes[1].ChildNodes[1].Text = Messages.GetLocal("Logical");
            cat.Nodes[1].ChildNodes[2].Text = Messages.GetLocal("Comparison");
            cat.Nodes[1].ChildNodes[3].Text = Messages.GetLocal("Other");
            cat.Nodes[2].Text = Messages.GetLocal("Functions");
            cat.Nodes[2].ChildNodes[0].Text = Messages.GetLocal("Conversion");
            cat.Nodes[2].ChildNodes[1].Text = Messages.GetLocal("Aggregates");
            cat.Nodes[2].ChildNodes[2].Text = Messages.GetLocal("Text");
            cat.Nodes[2].ChildNodes[3].Text = Messages.GetLocal("Math");
            cat.Nodes[2].ChildNodes[4].Text = Messages.GetLocal("Date/Time");
            cat.Nodes[2].ChildNodes[5].Text = Messages.GetLocal("Other");
            cat.Nodes[2].ChildNodes[6].Text = Messages.GetLocal("Application");
        }

        public void Initialise(ExpressionControl control)
        {
            // Parameters and tables are built independently of each other. Each call replaces any
            // collections left from an earlier call.
            InitializeFields(control);
            InitializeParameters(control);
            InitializeTables(control);
        }

        #region Private

        private void InitializeFields(ExpressionControl control)
        {
            // Only strings are copied here, so the control's lists must already be filled, which
            // AfterPanelLoad ensures by calling PopulateFields first.
            inventoryFields = control.InventoryItemFields;
            customerFields = control.CustomerFields;
            salesOrderFields = control.SalesOrderFields;
            salesOrderLinesFields = control.SalesOrderLineFields;
            invoiceFields = control.InvoiceFields;
            invoiceLineFields = control.InvoiceLineFields;
            itemClassFields = control.ItemClassFields;
            projectFields = control.ProjectFields;
            projectTaskFields = control.ProjectTaskFields;
            contractFields = control.ContractFields;
            contractItemFields = control.ContractItemFields;
            contractDetailsFields = control.ContractDetailFields;
            recurringItemFields = control.RecurringItemFields;
        }

        /// <summary>
        /// Parse all fields from the "Fields" properties of <see cref="ExpressionControl"/> and build <see cref="ReportTableCollection"/>,
        /// by grouping <see cref="ReportField"/> under <see cref="ReportTable"/> by their table name.
        /// </summary>
        /// <param name="control">Control to extract properties from</param>
        private void InitializeTables(ExpressionControl control)
        { 
            reportTables = new ReportTableCollection();

            // Every public instance property whose name ends with Constants.FieldsPostfix is
            // included, so renaming a property on ExpressionControl changes which lists feed the
            // tables.
            var properties = GetCustomFormulaEditorPropertyInfos();
            // All lists are joined into one string and split back into entries. Each entry is
            // matched into a table and field name, and grouping gives one ReportTable per table
            // name. Entries filled by PopulateFields look like [SOOrder.OrderNbr].
            GetCustomFormulaEditorPropertyValues(control, properties)
                    .Select(MatchTableFields)
                    .GroupBy(obj => obj.TableName)
                    .ForEach(tableFields => FillReportTables(tableFields));
        }

        private void FillReportTables(IGrouping<dynamic, dynamic> tableFields)
        {
            // Grouping keeps table names unique within reportTables, but field names inside one
            // group are kept as they come, duplicates included.
            var reportTable = new ReportTable { Name = tableFields.Key }; 
            reportTable.Fields.AddRange(tableFields.Select(obj => new ReportField(obj.FieldName)).ToArray());
            reportTables.Add(reportTable);
        }

        /// <summary>
        /// Parse <see cref="ExpressionControl.Parameters"/> and build <see cref="ReportParameterCollection"/>
        /// </summary>
        /// <param name="control">Control to extract parameters from</param>
        private void InitializeParameters(ExpressionControl control)
        {
            reportParameters = new ReportParameterCollection();
            // Every '@' is removed wherever it occurs, before splitting. With separator S, '@AS@B'
            // gives parameters A and B. An empty Parameters still splits into one empty piece,
            // which becomes a parameter with an empty name.
            control.Parameters
                    .Replace("@", string.Empty)
                    .Split(Constants.FieldsSeparator)
                    .ForEach(row => reportParameters.Add(new ReportParameter(row)));
        }

        #endregion

        #region Callbacks

        protected void HandleContentLoad(object sender, EventArgs args)
        {
            // Each list gets its own script block, keyed by its JsKeys constant under this
            // control's type. The template is formatted with the key as argument 0 and the list
            // text as argument 1.
            var renderer = JSManager.GetRenderer(Page);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.InventoryFields,
                string.Format(JsKeys.Template, JsKeys.InventoryFields, inventoryFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.CustomerFields,
                string.Format(JsKeys.Template, JsKeys.CustomerFields, customerFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.SalesOrderFields,
                string.Format(JsKeys.Template, JsKeys.SalesOrderFields, salesOrderFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.SalesOrderLinesFields,
                string.Format(JsKeys.Template, JsKeys.SalesOrderLinesFields, salesOrderLinesFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.InvoiceFields,
                string.Format(JsKeys.Template, JsKeys.InvoiceFields, invoiceFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.InvoiceLineFields,
                string.Format(JsKeys.Template, JsKeys.InvoiceLineFields, invoiceLineFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ItemClassFields,
                string.Format(JsKeys.Template, JsKeys.ItemClassFields, itemClassFields), true);
            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ProjectFields,
                string.Format(JsKeys.Template, JsKeys.ProjectFields, projectFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ProjectTaskFields,
                string.Format(JsKeys.Template, JsKeys.ProjectTaskFields, projectTaskFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ContractFields,
                string.Format(JsKeys.Template, JsKeys.ContractFields, contractFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ContractItemFields,
                string.Format(JsKeys.Template, JsKeys.ContractItemFields, contractItemFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.ContractDetailFields,
                string.Format(JsKeys.Template, JsKeys.ContractDetailFields, contractDetailsFields), true);

            renderer.RegisterClientScriptBlock(GetType(), JsKeys.RecurringItemFields,
                string.Format(JsKeys.Template, JsKeys.RecurringItemFields, recurringItemFields), true);

        }

        protected void getExc_CallBack(object sender, PXCallBackEventArgs args)
        {
            // Any other command name leaves args.Result untouched.
            if (args.Command.Name == Constants.TALMETIAExpressionPanel.CallBackReadFormula)
            {
                args.Result = lblValidate.ClientID + Constants.TALMETIAExpressionPanel.Parameters.And;
                try
                {
                    var report = new Report();

                    // txt.Value is cast to string, so a value that is not a string throws here.
                    // TrimStartExpression then drops a single leading '='.
                    var expression = TrimStartExpression((string)txt.Value);
                    // A new Report per call keeps tables and parameters from piling up across
                    // repeated validations.
                    reportTables?.ForEach(table => report.Tables.Add(table));
                    reportParameters?.ForEach(parameter => report.Parameters.Add(parameter));

                    ReportExprParser.ParseFormulaPanel(expression, report);
                }
                catch (ParserException exc)
                {
                    // Only a ParserException becomes a message. Any other exception still gets the
                    // closing separator appended in finally and then propagates to the caller.
                    args.Result += exc.Message;
                }
                finally
                {
                    args.Result += Constants.TALMETIAExpressionPanel.Parameters.And;
                    // Convert.ToChar needs And to be exactly one character. Piece 1 is the text
                    // between the first two separators. With label id L and separator S, a failure
                    // gives LSmsgS, so piece 1 is msg. Success gives LSS, so piece 1 is empty and
                    // the success text is appended.
                    if (string.IsNullOrEmpty(args.Result.Split(Convert.ToChar(Constants.TALMETIAExpressionPanel.Parameters.And))[1]))
                    {
                        args.Result += "Validation passed.";
                    }
                }
            }
        }

        #endregion Callbacks

        #region Statics

        /// <summary>
        /// Trim '=' sign from beginning of string expression.
        /// </summary>
        /// <param name="expression">Expression to trim</param>
        /// <returns>Trimmed expression</returns>
        private static string TrimStartExpression(string expression)
        {
            // Only one leading '=' is removed, so '==A' becomes '=A'. Null and empty strings come
            // back unchanged.
            if (!string.IsNullOrEmpty(expression) && expression.StartsWith("="))
            {
                expression = expression.Substring(1);
            }
            return expression;
        }

        /// <summary>
        /// Read the given control properties, concatenate their values and split the result 
        /// by comma
        /// </summary>
        /// <param name="control"><see cref="ExpressionControl"/> to extract values from</param>
        /// <param name="properties">Property information</param>
        /// <returns>Values split from the concatenation of all matched fields</returns>
        private static IEnumerable<string> GetCustomFormulaEditorPropertyValues(ExpressionControl control, IEnumerable<PropertyInfo> properties)
        {
            // Every matched property must be string-typed or the cast throws, and a null value
            // joins as empty text. Aggregate has no seed, so an empty property list throws
            // InvalidOperationException. With separator S, values X and an empty string join to
            // XS, which splits into X and an empty entry.
            return properties.Select(propertyInfo => (string) propertyInfo.GetValue(control))
                            .Aggregate((left, right) => left + Constants.FieldsSeparator + right)
                            .Split(Constants.FieldsSeparator);
        }

		/// <summary>
        /// Get info of all properties of the type <see cref="ExpressionControl"/> which end with "Fields"
        /// </summary>
        /// <returns>Collection of <see cref="PropertyInfo"/></returns>
        private static IEnumerable<PropertyInfo> GetCustomFormulaEditorPropertyInfos()
        {
            // Inherited public properties are included too. Reflection returns them in no
            // guaranteed order, which only affects the order in which tables are added.
            return typeof(ExpressionControl).GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(propertyInfo => propertyInfo.Name.EndsWith(Constants.FieldsPostfix));
        }
        
        /// <summary>
        /// Matches a string value so that it can define its "match parts":
        /// Field name,
        /// Table name.
        /// Creates anonymous class from differentiating match parts.
        /// </summary>
        /// <param name="value">String value of fields</param>
        /// <returns>Anonymous class with FieldName and TableName</returns>
        private static dynamic MatchTableFields(string value)
        {
            // Group 1 becomes the table name and group 2 the field name. When the pattern does not
            // match, both groups read as empty strings, so such entries, empty ones included, fall
            // under an empty table name.
            var match = Constants.TALMETIAExpressionPanel.FieldRegex.Match(value);
            // The anonymous object is returned as dynamic, so InitializeTables can group on
            // TableName and FillReportTables can read FieldName without a named type.
            return new
                {
                    FieldName = match.Groups[2].Value,
                    TableName = match.Groups[1].Value
                };
        }

        #endregion Statics

    }
}

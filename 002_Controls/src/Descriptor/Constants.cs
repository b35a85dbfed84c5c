using System.Text.RegularExpressions;

namespace ObleTra.Descriptor
{
    /// <summary>
    /// Contains all parameters and guids, used in entire app.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Used to separate known entities (such as SalesOrder) from user defined fields.
        /// </summary>
        public const string FieldsPostfix = "Fields";

        /// <summary>
        /// Resource name used by dialog.
        /// </summary>
        public const string ResourceName = "TALMETIAExpressionPanel";

        /// <summary>
        /// Popup panel name.
        /// </summary>
        public const string PanelId = "pnlExpressionPanel";

        /// <summary>
        /// The comma separated fields values, used when user opens popup.
        /// </summary>
        public const char FieldsSeparator = ',';

        /// <summary>
        /// Default control representation.
        /// </summary>
        public const string ToolboxData = "<{0}:ExpressionControl Width = 150px runat = server ></{0}:ExpressionControl>";

        /// <summary>
        /// Resource related data.
        /// </summary>
        public static class TALMETIAExpressionPanel
        {
            /// <summary>
            /// Empty call back with explicit default values.
            /// </summary>
            public const string CallBackReadFormula = "ReadFormula";

            /// <summary>
            /// Define standard fields pattern [Object.field.subfield]
            /// </summary>
            public static readonly Regex FieldRegex = new Regex(@"^\[(\w*)[.]{1}([.\w]*)\]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            /// <summary>
            /// Resource parameters used to pass fields into popup.
            /// </summary>
            public static class JsKeys
            {
                /// <summary>
                /// Each key becomes a global variable name through Template, for example
                /// "window.__inventoryFields = 'Sku,Weight';", so renaming a key changes the name
                /// the popup script sees.
                /// </summary>
                public const string InventoryFields = "__inventoryFields";
                public const string CustomerFields = "__customerFields";
                public const string SalesOrderFields = "__salesOrderFields";
                /// <summary>
                /// This key says "Lines" while the matching description says "Line", so keys and
                /// descriptions must be paired by hand, not by name.
                /// </summary>
                public const string SalesOrderLinesFields = "__salesOrderLinesFields";
                public const string InvoiceFields = "__invoiceFields";
                public const string InvoiceLineFields = "__invoiceLineFields";
                public const string ItemClassFields = "__itemClassFields";
                public const string ProjectFields = "__projectFields";
                public const string ProjectTaskFields = "__projectTaskFields";
                public const string ContractFields = "__contractFields";
                public const string ContractItemFields = "__contractItemFields";
                public const string ContractDetailFields = "__contractDetailFields";
                /// <summary>
                /// The value for each key is one string joined with FieldsSeparator, and an empty
                /// string gives "window.__recurringItemFields = '';".
                /// </summary>
                public const string RecurringItemFields = "__recurringItemFields";

                /// <summary>
                /// Template used to set 'js' resources - global variables.
                /// </summary>
                public const string Template = "window.{0} = '{1}';";
            }

            /// <summary>
            /// Query string parameters that used in custom.aspx to read/write from control.
            /// </summary>
            /// <remarks>
            /// Url = prefix + designated control id + '&'
            /// </remarks>
            public static class Parameters
            {
                /// <summary>
                /// Designated control id prefix.
                /// </summary>
                public const string At = "@";

                /// <summary>
                /// Control id and call back separation symbol.
                /// </summary>
                public const string And = "&";

                /// <summary>
                /// Key value separator.
                /// </summary>
                public const string Equal = "=";
            }
        }

        /// <summary>
        /// Group fields in ExpressionControl are used in.
        /// </summary>
        public static class Category
        {
            /// <summary>
            /// General field group.
            /// </summary>
            public const string Behavior = "Behavior";

            /// <summary>
            /// Fields related to PXResPanelEditor.
            /// </summary>
            public const string Data = "Data";

            /// <summary>
            /// Default value for any user defined field.
            /// </summary>
            public const string DefaultValue = "";
        }

        /// <summary>
        /// Display name for designer details.
        /// </summary>
        public static class Descriptions
        {
            /// <summary>
            /// These texts are shown in the designer only and carry no logic, so rewording them
            /// changes no behavior.
            /// </summary>
            public const string Parameters = "The comma separated parameters list to show in formula editor.";
            /// <summary>
            /// The name says "InventoryItem" while the JS key says "inventory"; the mismatch is
            /// only in naming.
            /// </summary>
            public const string InventoryItemFields = "The comma separated parameters list to show Inventory Item fields in formula editor.";
            public const string CustomerFields = "The comma separated parameters list to show Customer fields in formula editor.";
            public const string SalesOrderFields = "The comma separated parameters list to show Sales Order fields in formula editor.";
            public const string SalesOrderLineFields = "The comma separated parameters list to show Sales Order Line fields in formula editor.";
            public const string InvoiceFields = "The comma separated parameters list to show Invoice fields in formula editor.";
            public const string InvoiceLineFields = "The comma separated parameters list to show Invoice Line fields in formula editor.";
            public const string ItemClassFields = "The comma separated parameters list to show Item Class fields in formula editor.";
            public const string ProjectFields = "The comma separated parameters list to show Project fields in formula editor.";
            public const string ProjectTaskFields = "The comma separated parameters list to show Project Task fields in formula editor.";
            public const string ContractFields = "The comma separated parameters list to show Contract fields in formula editor.";
            public const string ContractItemFields = "The comma separated parameters list to show Contract Item fields in formula editor.";
            public const string ContractDetailFields = "The comma separated parameters list to show Contract Detail fields in formula editor.";
            public const string RecurringItemFields = "The comma separated parameters list to show Recurring Item fields in formula editor.";
            /// <summary>
            /// Unlike the entries above, this takes a single control ID, not a list split on
            /// FieldsSeparator.
            /// </summary>
            public const string DataSourceId = "The control ID that will be used as the data source.";
        }
    }
}

<%@ Control Language="C#" AutoEventWireup="true" Inherits="ObleTra.UserControls.TALMETIAExpressionPanel" %>
<%@ Register Assembly="PX.Web.UI" Namespace="PX.Web.UI" TagPrefix="px" %>
<px:PXSmartPanel ID="pnlExpressionPanel" runat="server" Caption="Formula Editor" Width="800px" Height="440px"
    OnLoadContent="HandleContentLoad" OnCallBack="getExc_CallBack">
    <px:PXPanel ID="pnlTop" runat="server">
        <px:PXLayoutRule ID="PXLayoutRule1" runat="server" StartColumn="True" ControlSize="M" />
        <px:PXTreeView ID="cat" runat="server" Width="220px" Height="220px">
            <Nodes>
                <asp:TreeNode Text="Parameters" Value="Parameters" />
                <asp:TreeNode Text="Operators" Value="Operators">
                    <asp:TreeNode Text="Arithmetic" Value="Arithmetic" />
                    <asp:TreeNode Text="Logical" Value="Logical" />
                    <asp:TreeNode Text="Comparison" Value="Comparison" />
                    <asp:TreeNode Text="Other" Value="OtherOperators" />
                </asp:TreeNode>
                <asp:TreeNode Text="Functions" Value="Functions">
                    <asp:TreeNode Text="Conversion" Value="Conversion" />
                    <asp:TreeNode Text="Aggregates" Value="Aggregates" />
                    <asp:TreeNode Text="Text" Value="Text" />
                    <asp:TreeNode Text="Math" Value="Math" />
                    <asp:TreeNode Text="Date/Time" Value="DateTime" />
                    <asp:TreeNode Text="Other" Value="OtherFunctions" />
                    <asp:TreeNode Text="Application" Value="Application" />
                </asp:TreeNode>
            </Nodes>
        </px:PXTreeView>
        <px:PXLayoutRule ID="PXLayoutRule2" runat="server" StartColumn="True" ControlSize="XL" />
        <px:PXListBox ID="lst" runat="server" Width="540px" Height="220px" />
        <px:PXLayoutRule ID="PXLayoutRule3" runat="server" StartRow="True" />
        <px:PXTextEdit ID="txt" runat="server" TextMode="MultiLine" Width="770px" Height="120px" />
    </px:PXPanel>
    <px:PXLayoutRule ID="PXLayoutRule4" runat="server" StartRow="True" />
    <px:PXPanel ID="pnlBtn" runat="server">
        <px:PXLabel ID="lblValidate" runat="server" Width="500px" />
        <px:PXButton ID="btnValidate" runat="server" Text="Validate" />
        <px:PXButton ID="btnSaveExp" runat="server" Text="Save" DialogResult="OK" />
        <px:PXButton ID="btnCancelExp" runat="server" Text="Cancel" DialogResult="Cancel" />
    </px:PXPanel>
</px:PXSmartPanel>

<%@ Page Language="C#" MasterPageFile="CommonInterface.master" CodeFile="PrintOrders.aspx.cs" Inherits="CommonInterface_PrintOrders" %>
<%@ Register Src="~/Controls/OrderPrintDisplay.ascx" TagPrefix="uc" TagName="OrderPrintDisplay" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<asp:Repeater ID="OrdersRepeater" runat="server" OnItemDataBound="OrdersRepeater_ItemDataBound">
<ItemTemplate><uc:OrderPrintDisplay ID="OrderPrintDisplay" runat="server" /></ItemTemplate>
</asp:Repeater>
</asp:Content>

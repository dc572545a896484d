<%@ Control Language="C#" CodeFile="OrderPrintDisplay.ascx.cs" Inherits="NorriTo.Controls_OrderPrintDisplay" %>
<p>订单 <%= Order.OrderId %> <%= Order.OrderTime %> 总价 <%= Order.TotalPrice %></p>
<% if (ShowUserNav) { %>
<p><%: Order.ReceiverName %> <%: Order.Phone %> <%: Order.ShipAddr1 %> <%: Order.ShipAddr2 %></p>
<% } %>
<table>
<% foreach (NorriTo.Model.LineItemInfo item in Order.LineItems) { %>
<tr><td><%: item.Name %></td><td><%= item.Quantity %></td><td><%= item.UnitPrice %></td></tr>
<% } %>
</table>

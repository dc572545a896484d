/*
 * Shows the shipped orders of the current user's shop for printing. Page_Load finds the shop and
 * builds a join of Orders and LineItem filtered to that shop and the Shipped status. OrderDataBind
 * hands the result of Order.GetOrdersBySQL to OrdersRepeater. OrdersRepeater_ItemDataBound then
 * passes each bound OrderInfo to the OrderPrintDisplay control in its row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using NorriTo.DBUtility;
using NorriTo.SQLServerDAL;
using NorriTo.Model;

public partial class CommonInterface_PrintOrders : System.Web.UI.Page
{
    Order order = new Order();
    Shop shop = new Shop();
    private string sql;

    protected void Page_Load(object sender, EventArgs e)
    {
        /// 获取店铺编号
        var shopInfo = shop.GetShopByBossId(Profile.UserId);
        if (shopInfo == null)
        {
            // The redirect ends the request, so shopInfo is not dereferenced below when it is
            // null.
            Response.Redirect("../ErrorPage/ErrorOperate.aspx");
        }
        sql = "SELECT [Orders].[OrderId] as [OrderId] ,[UserId] ,[ShopId] ,[OrderTime] ,[ReceiverName] ,[ShipAddr1] ,[ShipAddr2] ,[TotalPrice] ,[AuthorizationNumber] ,[Status] ,[Phone] ,[Quantity] ,[UnitPrice] ,[Name] ,[LineNum] FROM [Orders],[LineItem] WHERE ShopId = " + shopInfo.ShopId 
                    + " and [LineItem].OrderId = [Orders].OrderId and [Status] = " + (int)OrderStatus.Shipped;
        /// 订单信息绑定
        OrderDataBind(sql);
    }

    /// <summary>
    /// 获取订单信息并绑定至页面
    /// </summary>
    /// <param name="sql"></param>
    private void OrderDataBind(string sql)
    {
        OrdersRepeater.DataSource = order.GetOrdersBySQL(sql);
        OrdersRepeater.DataBind();
    }

    protected void OrdersRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator rows carry no data item, so only Item and AlternatingItem
        // rows are given an order.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            NorriTo.Controls_OrderPrintDisplay orderPrintDisplay = e.Item.FindControl("OrderPrintDisplay") as NorriTo.Controls_OrderPrintDisplay;
            orderPrintDisplay.ShowUserNav = true;
            NorriTo.Model.OrderInfo order = (NorriTo.Model.OrderInfo)e.Item.DataItem;
            orderPrintDisplay.Order = order;
        }
    }
}

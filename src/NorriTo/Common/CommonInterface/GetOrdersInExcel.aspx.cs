/*
 * Exports the current user's shop order lines as an .xls download. Page_Load reads the "command"
 * and "time" query values, chooses a SQL template and, for the deadline case, a cutoff time,
 * keeping both in fields. ExportDataGrid then calls GetData, which fills the template with the
 * shop id, runs it and turns each row into an OrderItem. The items are bound to a GridView built
 * in code, whose HTML is written straight to the response. The fields must be set before
 * ExportDataGrid runs, because GetData reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using NorriTo.DBUtility;
using NorriTo.BLL;
using NorriTo.Model;

public partial class CommonInterface_GetOrdersInExcel : System.Web.UI.Page
{
    /// <summary>
    /// SQL template with a {0} placeholder for the shop id. Set in Page_Load and consumed by
    /// GetData.
    /// </summary>
    string sql = "";
    string deadlineTime = null;
    /// <summary>
    /// One flattened row per order line item. The property names must match the DataField names
    /// bound in ExportDataGrid.
    /// </summary>
    public class OrderItem
    {
        public int OrderId { get; set; }
        public int LineNum { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public int UserId { get; set; }
        public string ReceiverName { get; set; }
        public int Status { get; set; }
        public string Phone { get; set; }
        public DateTime OrderTime { get; set; }

        public OrderItem(int orderid, int linenum, string name,
            int quantity, decimal unitprice, int userid,
            string receivername, int status, string phone, DateTime ordertime)
        {
            this.OrderId = orderid;
            this.LineNum = linenum;
            this.Name = name;
            this.Quantity = quantity;
            this.UnitPrice = unitprice;
            this.UserId = userid;
            this.ReceiverName = receivername;
            this.Status = status;
            this.Phone = phone;
            this.OrderTime = ordertime;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        var command = Context.Request["command"];
        if (string.IsNullOrEmpty(command))
        {
            // Without a command, the export holds every line item of every order of the shop,
            // whatever its status.
            sql = "SELECT [Orders].[OrderId] as [OrderId] ,[UserId] ,[ShopId] ,[OrderTime] ,[ReceiverName] ,[ShipAddr1] ,[ShipAddr2] ,[TotalPrice] ,[AuthorizationNumber] ,[Status] ,[Phone] ,[Quantity] ,[UnitPrice] ,[Name] ,[LineNum] FROM [Orders],[LineItem] WHERE ShopId = {0} and [LineItem].OrderId = [Orders].OrderId";
        }
        else
        {
            var time = Context.Request["time"];
            if (string.IsNullOrEmpty(time))
            {
                // A missing time defaults to the current server time, formatted so SQL Server can
                // convert the string parameter.
                time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            switch (command)
            {
                case "deadline":
                    // Keeps only paid orders placed strictly before @Time. For example, an order
                    // at 10:00:00 with @Time 10:00:05 gives DATEDIFF 5 > 0 and is included, while
                    // an order at exactly @Time gives 0 and is excluded.
                    sql = "SELECT [Orders].[OrderId] as [OrderId] ,[UserId] ,[ShopId] ,[OrderTime] ,[ReceiverName] ,[ShipAddr1] ,[ShipAddr2] ,[TotalPrice] ,[AuthorizationNumber] ,[Status] ,[Phone] ,[Quantity] ,[UnitPrice] ,[Name] ,[LineNum] FROM [Orders],[LineItem] WHERE ShopId = {0} and [LineItem].OrderId = [Orders].OrderId and [Status] = " + (int)OrderStatus.Paid + " and (DATEDIFF(second, [OrderTime], @Time) > 0)";
                    deadlineTime = time;
                    break;
                default:
                    break;
            }
        }
        // The file name is "<userId>-yyyyMMdd.xls", for example "42-" followed by today's date.
        ExportDataGrid("application/ms-excel", Profile.UserId + "-" + DateTime.Now.ToString("yyyyMMdd") + ".xls");


    }
    /// <summary>
    /// 导出列表
    /// </summary>
    /// <param name="FileType">文件后缀名</param>
    /// <param name="FileName">文件名</param>
    private void ExportDataGrid(string FileType, string FileName)
    {
        GridView gridView = new GridView();
        gridView.AutoGenerateColumns = false;
        gridView.Columns.Add(new BoundField() { HeaderText = "订单编号", DataField = "OrderId" });
        gridView.Columns.Add(new BoundField() { HeaderText = "行号", DataField = "LineNum" });
        gridView.Columns.Add(new BoundField() { HeaderText = "商品名称", DataField = "Name" });
        gridView.Columns.Add(new BoundField() { HeaderText = "数量", DataField = "Quantity" });
        gridView.Columns.Add(new BoundField() { HeaderText = "单价", DataField = "UnitPrice" });
        gridView.Columns.Add(new BoundField() { HeaderText = "下单人编号", DataField = "UserId" });
        gridView.Columns.Add(new BoundField() { HeaderText = "下单时间", DataField = "OrderTime" });
        gridView.Columns.Add(new BoundField() { HeaderText = "收件人姓名", DataField = "ReceiverName" });
        gridView.Columns.Add(new BoundField() { HeaderText = "状态", DataField = "Status" });
        gridView.Columns.Add(new BoundField() { HeaderText = "手机号码", DataField = "Phone" });
        gridView.DataSource = GetData();
        gridView.DataBind();

        Response.Clear();
        // The name is URL-encoded so that browsers receive it as a plain ASCII header value.
        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(FileName, Encoding.UTF8).ToString());
        Response.Charset = "UTF-8";
        Response.ContentEncoding = Encoding.Default;
        Response.ContentType = FileType;
        gridView.EnableViewState = false;

        System.IO.StringWriter objStringWriter = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter objHtmlTextWriter = new System.Web.UI.HtmlTextWriter(objStringWriter);
        // Renders the grid's HTML table into a string. The .xls download is that HTML, which Excel
        // opens as a sheet.
        gridView.RenderControl(objHtmlTextWriter);
        Response.Write(objStringWriter.ToString());

        // Ends the request so the page's own markup is not appended after the table.
        Response.End();
    }
    private List<OrderItem> GetData()
    {
        List<OrderItem> li = new List<OrderItem>();

        /* 获取店铺编号 */
        int userId = Profile.UserId;
        Shop shop = new Shop();
        ShopInfo shopInfo = shop.GetShopByBossId(userId);
        if (shopInfo == null)
        {
            // Response.Redirect ends the request, so the shopInfo.ShopId read below is not reached
            // when the user owns no shop.
            Response.Redirect("../ErrorPage/ErrorOperate.aspx");
        }
        int shopId = shopInfo.ShopId;

        // Fills the template's placeholder, for example shop 7 gives "WHERE ShopId = 7 and …".
        string _sql = string.Format(sql, shopId);
        // Only the deadline query contains @Time, so the other query is run with no parameters.
        SqlParameter[] parms = deadlineTime == null ? null : new SqlParameter[] { new SqlParameter("@Time", deadlineTime) };

        using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringOrderDistributedTransaction, CommandType.Text, _sql, parms))
        {
            while (dr.Read())
            {
                // A row whose column fails to convert, for example a DBNull in Quantity or
                // OrderTime, throws here and is skipped, so it is left out of the export.
                try
                {
                    int orderId = Convert.ToInt32(dr["OrderId"]);
                    int orderUserId = Convert.ToInt32(dr["UserId"]);
                    string name = dr["Name"].ToString().Trim();
                    int quantity = Convert.ToInt32(dr["Quantity"]);
                    decimal unitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    int lineNum = Convert.ToInt32(dr["LineNum"]);
                    string ReceiverName = dr["ReceiverName"].ToString().Trim();
                    int status = Convert.ToInt32(dr["Status"]);
                    string phone = dr["Phone"].ToString();
                    DateTime orderTime = Convert.ToDateTime(dr["OrderTime"]);

                    OrderItem item = new OrderItem(orderId, lineNum, name, quantity, unitPrice, orderUserId, ReceiverName, status, phone, orderTime);
                    li.Add(item);
                }
                catch
                {
                    continue;
                }
            }
            return li;
        }
    }
}

/*
 * Runs a caller-supplied query whose rows each carry one line item and folds them into orders.
 * Each row looks up its order in the list built so far, so rows of one order need not be adjacent.
 * An order's header fields come from its first row only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using NorriTo.DBUtility;
using NorriTo.Model;

namespace NorriTo.SQLServerDAL
{
    public class Order
    {
        /// 执行订单查询, 同一订单的各行归入其 LineItems
        public List<OrderInfo> GetOrdersBySQL(string sql)
        {
            List<OrderInfo> orders = new List<OrderInfo>();
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringOrderDistributedTransaction, CommandType.Text, sql))
            {
                while (dr.Read())
                {
                    int orderId = Convert.ToInt32(dr["OrderId"]);
                    // This is a linear search over the orders built so far; for example, rows for
                    // orders 7, 8 and 7 yield two orders, with order 7 holding two line items in
                    // row order.
                    OrderInfo order = orders.Find(o => o.OrderId == orderId);
                    if (order == null)
                    {
                        order = new OrderInfo { OrderId = orderId, OrderTime = Convert.ToDateTime(dr["OrderTime"]), TotalPrice = Convert.ToDecimal(dr["TotalPrice"]),
                            ReceiverName = dr["ReceiverName"].ToString().Trim(), Phone = dr["Phone"].ToString(),
                            ShipAddr1 = dr["ShipAddr1"].ToString(), ShipAddr2 = dr["ShipAddr2"].ToString(), LineItems = new List<LineItemInfo>() };
                        orders.Add(order);
                    }
                    order.LineItems.Add(new LineItemInfo { LineNum = Convert.ToInt32(dr["LineNum"]), Name = dr["Name"].ToString().Trim(),
                        Quantity = Convert.ToInt32(dr["Quantity"]), UnitPrice = Convert.ToDecimal(dr["UnitPrice"]) });
                }
            }
            // An empty result gives an empty list, never null.
            return orders;
        }
    }
}

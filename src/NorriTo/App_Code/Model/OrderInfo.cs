/*
 * One order with its receiver, shipping and total details, plus the line items that the order
 * reader groups under it from repeated rows.
 */
using System;
using System.Collections.Generic;

namespace NorriTo.Model
{
    public class OrderInfo
    {
        public int OrderId { get; set; }
        public DateTime OrderTime { get; set; }
        public string ReceiverName { get; set; }
        public string ShipAddr1 { get; set; }
        public string ShipAddr2 { get; set; }
        public string Phone { get; set; }
        public decimal TotalPrice { get; set; }
        public List<LineItemInfo> LineItems { get; set; }
    }
}

/*
 * Print view of one order, configured through its Order and ShowUserNav properties.
 */
using NorriTo.Model;

namespace NorriTo
{
    /// 订单打印显示
    public partial class Controls_OrderPrintDisplay : System.Web.UI.UserControl
    {
        /// 是否显示收件人信息
        public bool ShowUserNav { get; set; }
        public OrderInfo Order { get; set; }
    }
}

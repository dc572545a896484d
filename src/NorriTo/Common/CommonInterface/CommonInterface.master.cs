/*
 * Points the MY_SHOP_URL link at the current user's shop page. The page is picked from the shop's
 * type. When the user owns no shop, the link is left as it is.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using NorriTo.Model;
using NorriTo.BLL;

public partial class CommonInterface_CommonInterface : System.Web.UI.MasterPage
{
    Shop shop = new Shop();
    /// <summary>
    /// Indexed by ShopTypeId. For example, type 3 gives "~/Medium.aspx?id=…". An id outside 0–5
    /// throws IndexOutOfRangeException.
    /// </summary>
    private string[] shopFlagName = { "none", "Shop", "Shop", "Medium", "Life", "Hotel" };
    protected void Page_Load(object sender, EventArgs e)
    {
        /// 获取店铺信息
        var shopInfo = shop.GetShopByBossId(Profile.UserId);
        if (shopInfo != null)
        {
            MY_SHOP_URL.NavigateUrl = string.Format("~/{0}.aspx?id={1}", shopFlagName[shopInfo.ShopTypeId], shopInfo.ShopId);
        }
    }
}

/*
 * Passes a boss's shop lookup straight to the SQL Server data layer.
 */
using NorriTo.Model;

namespace NorriTo.BLL
{
    public class Shop
    {
        public ShopInfo GetShopByBossId(int bossId)
        {
            return new NorriTo.SQLServerDAL.Shop().GetShopByBossId(bossId);
        }
    }
}

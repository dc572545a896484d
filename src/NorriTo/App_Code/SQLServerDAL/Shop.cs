/*
 * Looks up the shop owned by a given boss with a parameterized query and maps the first row to a
 * ShopInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using NorriTo.DBUtility;
using NorriTo.Model;

namespace NorriTo.SQLServerDAL
{
    public class Shop
    {
        /// 获取店主的店铺, 没有则返回 null
        public ShopInfo GetShopByBossId(int bossId)
        {
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringOrderDistributedTransaction, CommandType.Text,
                "SELECT [ShopId] ,[ShopTypeId] FROM [Shop] WHERE [BossId] = @BossId", new SqlParameter("@BossId", bossId)))
            {
                if (!dr.Read())
                {
                    return null;
                }
                // Only the first matching row is read, so if a boss owns several shops the rest
                // are ignored; disposing the reader also closes the connection.
                return new ShopInfo { ShopId = Convert.ToInt32(dr["ShopId"]), ShopTypeId = Convert.ToInt32(dr["ShopTypeId"]) };
            }
        }
    }
}

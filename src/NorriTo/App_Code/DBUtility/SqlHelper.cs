/*
 * Runs SQL commands against SQL Server and hands back an open reader, so the caller's reader owns
 * the connection from then on.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace NorriTo.DBUtility
{
    public abstract class SqlHelper
    {
        /// <summary>
        /// If this entry is missing from the configuration, the lookup yields null and the class's
        /// type initializer throws on first use of SqlHelper.
        /// </summary>
        public static readonly string ConnectionStringOrderDistributedTransaction = ConfigurationManager.ConnectionStrings["OrderDistributedTransactionConnectionString"].ConnectionString;

        /// 执行查询; 关闭返回的 reader 即关闭连接
        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (commandParameters != null)
            {
                cmd.Parameters.AddRange(commandParameters);
            }
            try
            {
                conn.Open();
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // On failure no reader exists to close the connection, so it is closed here before
                // rethrowing; on success the caller must dispose the reader, or the connection
                // stays open.
                conn.Close();
                throw;
            }
        }
    }
}

/*
 * Runs SQL text or stored procedures through PrepareCommand, which opens the connection when it is
 * not already open and attaches the parameters. ExecuteReader creates its own connection and ties
 * closing it to the reader, so callers must close the reader; the other two methods use a
 * connection the caller owns and leave it open.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Common
{
    public abstract class SqlHelper
    {
        /// <summary>
        /// 数据库连接字符串，取自宿主程序配置文件（web.config 或 App.config）
        /// </summary>
        public static readonly string ConnectionStringLocalTransaction = ConfigurationManager.ConnectionStrings["ConnectionStringLocalTransaction"].ConnectionString;

        /// <summary>
        /// 执行命令并返回 SqlDataReader，关闭 reader 时同时关闭连接
        /// </summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            // Not wrapped in using, because the returned reader needs it open; on success it
            // closes only when the reader is closed.
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                return PrepareCommand(conn, cmdType, cmdText, commandParameters).ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // Reached only if opening or executing fails; no reader owns the connection yet,
                // so without this it would stay open.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行命令并返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return PrepareCommand(connection, cmdType, cmdText, commandParameters).ExecuteNonQuery();
        }

        /// <summary>
        /// 执行命令并返回第一行第一列的值
        /// </summary>
        public static object ExecuteScalar(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return PrepareCommand(connection, cmdType, cmdText, commandParameters).ExecuteScalar();
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (cmdParms != null)
                cmd.Parameters.AddRange(cmdParms);
            return cmd;
        }
    }
}

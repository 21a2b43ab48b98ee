/*
 * Reads topic data through two stored procedures: a count parsed from a scalar, and a raw reader.
 */
using System.Data.SqlClient;
using System.Data;
using Common;
using Common.Entities;

namespace DAL.Accessor
{
    public class TopicAccessor
    {
        /// <summary>
        /// 显示总数
        /// </summary>
        /// <returns></returns>
        public int GetTopicNum()
        {
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                // Parsed from the scalar's string form, as the article counts are.
                return int.Parse(SqlHelper.ExecuteScalar(conn,CommandType.StoredProcedure, "Topic_GetCount").ToString());
            }
        }
        /// <summary>
        /// 显示列表
        /// </summary>
        /// <returns></returns>
        public SqlDataReader GetList()
        {
            // Returns the open reader, so the caller owns it and must dispose it.
            return SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Topic_GetList");
        }
    }
}

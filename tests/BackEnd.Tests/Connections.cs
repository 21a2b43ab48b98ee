using System;
using System.Data.SqlClient;
using Common;

namespace BackEnd.Tests
{
    // The pool hands the last connection given back out first: a call that closes its reader leaves Next() the same
    static class Connections
    {
        /// <summary>
        /// Disposing the connection returns it to the pool, so the next Open can reuse it.
        /// </summary>
        public static Guid Next()
        {
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                conn.Open();
                return conn.ClientConnectionId;
            }
        }
    }
}

/*
 * Adds, changes, lists, fetches and deletes bulletins through stored procedures, turning rows into
 * BulletinData objects. Writes run on a using-scoped SqlConnection handed to SqlHelper, and reads
 * go through a SqlDataReader that is disposed after copying.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Common;
using System.Data;
using Common.Entities;

namespace DAL.Accessor
{
    /// <summary>
    /// Has no fields, so each call is independent of the others.
    /// </summary>
    public class BulletinAccessor
    {
        /// <summary>
        /// 添加公告
        /// </summary>
        /// <param name="bulletinData"></param>
        public void Add(BulletinData bulletinData)
        {
            // The three fields are sent as NVarChar without a size, so the size comes from each
            // string value.
            SqlParameter[] parms = new SqlParameter[3];
            parms[0] = new SqlParameter("@BulletinTitle", SqlDbType.NVarChar);
            parms[1] = new SqlParameter("@BulletinBody", SqlDbType.NVarChar);
            parms[2] = new SqlParameter("@MemberName", SqlDbType.NVarChar);
            parms[0].Value = bulletinData.BulletinTitle;
            parms[1].Value = bulletinData.BulletinBody;
            parms[2].Value = bulletinData.MemberName;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Bulletin_ADD", parms);
            }
        }
        /// <summary>
        /// 修改公告
        /// </summary>
        /// <param name="bulletinData"></param>
        public void Update(BulletinData bulletinData)
        {
            // The same three values as Add, plus @BulletinId, which picks the bulletin to change.
            SqlParameter[] parms = new SqlParameter[4];
            parms[0] = new SqlParameter("@BulletinTitle", SqlDbType.NVarChar);
            parms[1] = new SqlParameter("@BulletinBody", SqlDbType.NVarChar);
            parms[2] = new SqlParameter("@MemberName", SqlDbType.NVarChar);
            parms[3] = new SqlParameter("@BulletinId", SqlDbType.Int);
            parms[0].Value = bulletinData.BulletinTitle;
            parms[1].Value = bulletinData.BulletinBody;
            parms[2].Value = bulletinData.MemberName;
            parms[3].Value = bulletinData.BulletinId;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Bulletin_Update", parms);
            }
        }

        /// <summary>
        /// 显示公告
        /// </summary>
        /// <returns></returns>
        public List<BulletinData> GetList()
        {
            // Only the id, title and add date are copied; body and member name stay at their
            // defaults in list items.
            List<BulletinData> list = new List<BulletinData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Bulletin_GetList");
            while (reader.Read())
            {
                BulletinData bulletinData = new BulletinData();
                bulletinData.BulletinId = int.Parse(reader["BulletinId"].ToString());
                bulletinData.BulletinTitle = reader["BulletinTitle"].ToString();
                // The add date is formatted and parsed back in the current culture; a NULL column
                // gives an empty string and throws.
                bulletinData.AddDate = DateTime.Parse(reader["AddDate"].ToString());
                list.Add(bulletinData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 显示公告内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BulletinData GetModel(int id)
        {
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = new SqlParameter("@BulletinId", SqlDbType.Int);
            parms[0].Value = id;
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Bulletin_GetModel", parms);
            // Returned even when no row matches, so the caller gets default values, not null.
            // AddDate is not read from this row.
            BulletinData bulletinData = new BulletinData();
            if (reader.Read())
            {
                bulletinData.BulletinId = int.Parse(reader["BulletinId"].ToString());
                bulletinData.BulletinTitle = reader["BulletinTitle"].ToString();
                bulletinData.BulletinBody = reader["BulletinBody"].ToString();
                bulletinData.MemberName = reader["MemberName"].ToString();
            }
            reader.Dispose();
            return bulletinData;
        }
        /// <summary>
        /// 删除公告
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            // Takes only the bulletin id; the procedure decides what is removed.
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = new SqlParameter("@BulletinId", SqlDbType.Int);
            parms[0].Value = id;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Bulletin_Delete", parms);
            }
        }
    }
}

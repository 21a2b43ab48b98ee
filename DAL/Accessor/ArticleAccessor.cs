/*
 * Turns rows from article stored procedures into ArticleData objects, and sends ArticleData fields
 * to the procedures that add, change or delete articles. Methods that read open a SqlDataReader
 * through SqlHelper, copy columns row by row, then dispose the reader. Methods that write or count
 * build a SqlConnection holding only the connection string and pass it to SqlHelper inside a using
 * block. Each call is independent: no state is kept between calls, so they can be made in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common;
using Common.Entities;


namespace DAL.Accessor
{
    /// <summary>
    /// Has no fields; every method builds its own parameters, reader or connection, so one instance
    /// can serve any number of calls.
    /// </summary>
    public class ArticleAccessor
    {
        /// <summary>
        /// 显示num条新闻
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public List<ArticleData> GetList(int num)
        {
            // The headline procedure takes no parameters, so the limit to num rows is applied here
            // while reading, not in SQL.
            List<ArticleData> list = new List<ArticleData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetHeadLine");
            while (reader.Read())
            {
                ArticleData articleData = new ArticleData();
                // Each value is turned into a string and parsed back, so a NULL column gives an
                // empty string and int.Parse throws a FormatException.
                articleData.ArticleId = int.Parse(reader["ArticleId"].ToString());
                articleData.Title = reader["Title"].ToString();
                // The date is formatted and parsed back using the current culture on the same
                // thread, so the string round trip keeps the value.
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.ClassName = reader["ClassName"].ToString();
                list.Add(articleData);
                // The check comes after the Add, so at least one row is returned whenever the
                // procedure yields any. For example, with num = 0 the first row is added, Count
                // becomes 1, 1 >= 0 holds, and the loop stops with one item.
                if (list.Count >= num)
                {
                    break;
                }
            }
            // Dispose runs only after the loop ends normally, either when rows run out or after
            // the break.
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 显示pageSize条新闻
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<ArticleData> GetList(int pageIndex, int pageSize)
        {
            // The page number and size go to the procedure unchanged; how they map to rows is
            // decided by the procedure, and every row it returns is kept.
            SqlParameter[] paras = new SqlParameter[2];
            paras[0] = new SqlParameter("@pageIndex", SqlDbType.Int);
            paras[1] = new SqlParameter("@pageSize", SqlDbType.Int);
            paras[0].Value = pageIndex;
            paras[1].Value = pageSize;
            List<ArticleData> list = new List<ArticleData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetHeadLinePage", paras);
            while (reader.Read())
            {
                ArticleData articleData = new ArticleData();
                articleData.ArticleId = int.Parse(reader["ArticleId"].ToString());
                articleData.Title = reader["Title"].ToString();
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.ClassName = reader["ClassName"].ToString();
                list.Add(articleData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 显示新闻内容
        /// </summary>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public ArticleData GetModel(int articleId)
        {
            // The 4 is the byte size of an SQL int.
            SqlParameter[] paras = new SqlParameter[1];
            paras[0] = new SqlParameter("@articleId", SqlDbType.Int, 4);
            paras[0].Value = articleId;
            // Created before the read, so when no row matches, an ArticleData with only default
            // values is returned instead of null.
            ArticleData articleData = new ArticleData();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetModel", paras);
            if (reader.Read())
            {
                articleData.Title = reader["Title"].ToString();
                articleData.Content = reader["Content"].ToString();
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.Hits = int.Parse(reader["Hits"].ToString());
                articleData.MemberName = reader["MemberName"].ToString();
                articleData.ClassName = reader["ClassName"].ToString();
                articleData.TitleImg = reader["TitleImg"].ToString();
                // A bit column reads as a bool whose string is "True" or "False", which bool.Parse
                // accepts; a NULL would throw here.
                articleData.ImgNews = bool.Parse(reader["ImgNews"].ToString());
                articleData.HeadLine = bool.Parse(reader["HeadLine"].ToString());
                articleData.ClassId = int.Parse(reader["ClassId"].ToString());
                // The TopicId column fills the property spelled Topicid.
                articleData.Topicid = int.Parse(reader["TopicId"].ToString());
            }
            reader.Dispose();
            return articleData;
        }
        /// <summary>
        /// 添加新闻
        /// </summary>
        /// <param name="articleData"></param>
        public void Add(ArticleData articleData)
        {
            // SqlClient binds stored procedure parameters by name, so the array order only has to
            // agree with the Value assignments below. NVarChar parameters have no size, so the
            // size is taken from each string value.
            SqlParameter[] parms = new SqlParameter[8];
            parms[0] = new SqlParameter("@classId", SqlDbType.Int);
            parms[1] = new SqlParameter("@title", SqlDbType.NVarChar);
            parms[2] = new SqlParameter("@titleImg", SqlDbType.NVarChar);
            parms[3] = new SqlParameter("@imgNews", SqlDbType.Bit);
            parms[4] = new SqlParameter("@headLine", SqlDbType.Bit);
            parms[5] = new SqlParameter("@content", SqlDbType.NVarChar);
            parms[6] = new SqlParameter("@topicid", SqlDbType.Int);
            parms[7] = new SqlParameter("@MemberName", SqlDbType.NVarChar);
            parms[0].Value = articleData.ClassId;
            parms[1].Value = articleData.Title;
            parms[2].Value = articleData.TitleImg;
            parms[3].Value = articleData.ImgNews;
            parms[4].Value = articleData.HeadLine;
            parms[5].Value = articleData.Content;
            parms[6].Value = articleData.Topicid;
            parms[7].Value = articleData.MemberName;
            // The connection holds only its connection string, and the using block disposes it
            // once the helper call returns or throws.
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Article_ADD", parms);
            }
        }
        /// <summary>
        /// 显示新闻
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<ArticleData> GetAll(int pageIndex, int pageSize)
        {
            // Takes the same page arguments as the paged GetList but calls a different procedure,
            // and also reads ImgNews, so rows from this procedure must carry that column.
            SqlParameter[] paras = new SqlParameter[2];
            paras[0] = new SqlParameter("@pageIndex", SqlDbType.Int);
            paras[1] = new SqlParameter("@pageSize", SqlDbType.Int);
            paras[0].Value = pageIndex;
            paras[1].Value = pageSize;
            List<ArticleData> list = new List<ArticleData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetAll", paras);
            while (reader.Read())
            {
                ArticleData articleData = new ArticleData();
                articleData.ArticleId = int.Parse(reader["ArticleId"].ToString());
                articleData.Title = reader["Title"].ToString();
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.ClassName = reader["ClassName"].ToString();
                articleData.ImgNews = Boolean.Parse(reader["ImgNews"].ToString());
                list.Add(articleData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 修改新闻
        /// </summary>
        /// <param name="articleData"></param>
        public void Update(ArticleData articleData)
        {
            // The same eight values as Add, plus @articleId, which the procedure needs to pick the
            // row to change.
            SqlParameter[] parms = new SqlParameter[9];
            parms[0] = new SqlParameter("@classId", SqlDbType.Int);
            parms[1] = new SqlParameter("@title", SqlDbType.NVarChar);
            parms[2] = new SqlParameter("@titleImg", SqlDbType.NVarChar);
            parms[3] = new SqlParameter("@imgNews", SqlDbType.Bit);
            parms[4] = new SqlParameter("@headLine", SqlDbType.Bit);
            parms[5] = new SqlParameter("@content", SqlDbType.NVarChar);
            parms[6] = new SqlParameter("@topicid", SqlDbType.Int);
            parms[7] = new SqlParameter("@MemberName", SqlDbType.NVarChar);
            parms[8] = new SqlParameter("@articleId", SqlDbType.Int);
            parms[0].Value = articleData.ClassId;
            parms[1].Value = articleData.Title;
            parms[2].Value = articleData.TitleImg;
            parms[3].Value = articleData.ImgNews;
            parms[4].Value = articleData.HeadLine;
            parms[5].Value = articleData.Content;
            parms[6].Value = articleData.Topicid;
            parms[7].Value = articleData.MemberName;
            parms[8].Value = articleData.ArticleId;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Article_Update", parms);
            }
        }

        /// <summary>
        /// 删除新闻
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            // Only the id is sent; what counts as a match is up to the procedure.
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = new SqlParameter("@articleId", SqlDbType.Int);
            parms[0].Value = id;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Article_Delete", parms);
            }
        }
        /// <summary>
        /// 显示图片新闻
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public List<ArticleData> GetImgNews(int num)
        {
            // Works like GetList(num), limiting rows while reading, but also copies TitleImg and
            // ImgNews. With num <= 0 it still returns the first row.
            List<ArticleData> list = new List<ArticleData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetImgNews");
            while (reader.Read())
            {
                ArticleData articleData = new ArticleData();
                articleData.ArticleId = int.Parse(reader["ArticleId"].ToString());
                articleData.Title = reader["Title"].ToString();
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.ClassName = reader["ClassName"].ToString();
                articleData.TitleImg = reader["TitleImg"].ToString();
                articleData.ImgNews = bool.Parse(reader["ImgNews"].ToString());
                list.Add(articleData);
                if (list.Count >= num)
                    break;
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 显示图片新闻
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<ArticleData> GetImgNews(int pageIndex, int pageSize)
        {
            SqlParameter[] paras = new SqlParameter[2];
            paras[0] = new SqlParameter("@pageIndex", SqlDbType.Int);
            paras[1] = new SqlParameter("@pageSize", SqlDbType.Int);
            paras[0].Value = pageIndex;
            paras[1].Value = pageSize;
            List<ArticleData> list = new List<ArticleData>();
            // The paged form keeps every row the procedure returns.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_GetImgNewsPage", paras);
            while (reader.Read())
            {
                ArticleData articleData = new ArticleData();
                articleData.ArticleId = int.Parse(reader["ArticleId"].ToString());
                articleData.Title = reader["Title"].ToString();
                articleData.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                articleData.ClassName = reader["ClassName"].ToString();
                articleData.TitleImg = reader["TitleImg"].ToString();
                articleData.ImgNews = bool.Parse(reader["ImgNews"].ToString());
                list.Add(articleData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 新闻总数
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            // The scalar is printed and parsed, so any numeric type works if its text is a whole
            // number. For example, a scalar of 42 becomes "42" and then 42.
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                return int.Parse(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "Article_GetCount").ToString());
            }
        }

        /// <summary>
        /// 图片新闻总数
        /// </summary>
        /// <returns></returns>
        public int GetImgNewsCount()
        {
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                // Same string-and-parse conversion as GetCount, using the image article count
                // procedure.
                return int.Parse(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "Article_GetImgCount").ToString());
            }
        }

        /// <summary>
        /// 显示头条新闻数
        /// </summary>
        /// <returns></returns>
        public int GetHeadNewsCount()
        {
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                // Same conversion as GetCount, using the headline count procedure.
                return int.Parse(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "Article_GetHeadCount").ToString());
            }
        }

        /// <summary>
        /// Lists articles for one class id and copies only ArticleId, ClassId, Title and DateTime;
        /// all other fields keep their defaults.
        /// </summary>
        public List<ArticleData> GetNewList(int newClassID)
        {
            List<ArticleData> all = new List<ArticleData>();
            SqlParameter[] paras = new SqlParameter[1];
            paras[0] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
            paras[0].Value = newClassID;
            // Every row returned is kept; there is no count limit here.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Article_List", paras);
            while (reader.Read())
            {
                ArticleData article = new ArticleData();
                article.ArticleId = int.Parse(reader["ArticleId"].ToString());
                article.ClassId = int.Parse(reader["ClassId"].ToString());
                article.Title = reader["Title"].ToString();
                article.DateTime = DateTime.Parse(reader["DateTime"].ToString());
                all.Add(article);
            }
            reader.Dispose();
            return all;
        }
    }
}

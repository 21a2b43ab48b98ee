/*
 * Writes, lists and deletes comment rows through three stored procedures, each call going through
 * SqlHelper with SqlHelper.ConnectionStringLocalTransaction. The add and delete methods fill
 * positional parameter arrays and return true once the procedure call returns. The list method
 * maps each result row into a Comment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common;
using Common.Entities;

namespace DAL.Accessor
{
    public class CommentAccessor
    {
        public bool CommentAdd(Comment comment)
        {

            // Becomes true only after ExecuteNonQuery returns. If that call throws, the exception
            // leaves the method and nothing is returned, so callers never receive false.
            bool flag = false ;
            SqlParameter[] parameters ={
                                           new SqlParameter("@Article",SqlDbType.Int ,4),
                                           new SqlParameter("@name",SqlDbType.VarChar,20),
                                           new SqlParameter("@Content",SqlDbType.VarChar,200),
                                           new SqlParameter("@DateTime",SqlDbType.DateTime )
                                          };
            parameters[0].Value = comment.Article;
            parameters[1].Value = comment.Name;
            parameters[2].Value = comment.Content;
            // Only the short date text of the current local time is sent, formatted by the current
            // culture, so the time of day is not passed to the DateTime parameter.
            parameters[3].Value = DateTime.Now.ToShortDateString ();

            using (SqlConnection connection = new SqlConnection())
            {
                connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Comment_ADD", parameters);
                flag = true;
            }
            return flag;
        }



        public List<Comment> GetCommentList()
        {
            List<Comment> commentList = new List<Comment>();
            // The reader is disposed only after the loop finishes. Each row must carry CommentID,
            // name, Content and Title columns, and Article is not read back.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Comment_List", null);
            Comment comment = null;
            while (reader.Read())
            {
                comment = new Comment();
                // A NULL CommentID turns into an empty string, which int.Parse rejects with a
                // FormatException.
                comment.CommentID = int.Parse(reader["CommentID"].ToString());
                comment.Name = reader["name"].ToString();
                comment.Content = reader["Content"].ToString();
                comment.Title = reader["Title"].ToString();
               
                commentList.Add(comment);

            }
            reader.Dispose();
            return commentList;
        }

        public bool DeleteComment(int id)
        {
            bool flag = false;
            SqlParameter[] parameters ={
                                          new SqlParameter("@id",SqlDbType.Int ,4)
                                          };
            parameters[0].Value = id;
            using (SqlConnection connection = new SqlConnection())
            {
                connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Comment_Delete", parameters);
                flag = true;
            }
            return flag;
        }

    }
}

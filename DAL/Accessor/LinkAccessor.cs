/*
 * Adds, lists and deletes link rows through the Link_ADD, Link_GetList and Link_Delete stored
 * procedures via SqlHelper. The write methods return nothing, so a caller learns of a failure only
 * if SqlHelper throws. The list method maps each row into a LinkData object.
 */
using System.Collections.Generic;
using Common.Entities;
using Common;
using System.Data;
using System.Data.SqlClient  ;

namespace DAL.Accessor
{
   public  class LinkAccessor
    {
        public void Add(LinkData  linkData )
        {
            // No sizes are given for these NVarChar parameters, so each size is taken from the
            // value assigned below.
            SqlParameter[] parameters ={

                                           new SqlParameter("@LinkName",SqlDbType.NVarChar) ,
                                           new SqlParameter("@LinkUrl",SqlDbType.NVarChar) ,
                                           new SqlParameter("@MemberName",SqlDbType.NVarChar) 
                                           
                                          };
            parameters[0].Value = linkData.LinkName;
            parameters[1].Value =  linkData.LinkUrl;
            parameters[2].Value = linkData.MemeberName;

            using (SqlConnection connection = new SqlConnection())
            {
                connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                // The using block disposes the connection once the call returns or throws.
                SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Link_ADD", parameters);

            }


        }




        public List <LinkData> GetList()
        {
            List <LinkData> linkDataList = new List<LinkData >();
            // The member name is sent by Add but not read back here. Each row needs LinkId,
            // LinkName and LinkUrl, and a NULL LinkId makes int.Parse throw.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Link_GetList", null);
            while (reader.Read ())
            {
                LinkData linkData = new LinkData();
                linkData.LinkId = int.Parse (reader["LinkId"].ToString ());
                linkData.LinkName = reader["LinkName"].ToString ();
                linkData.LinkUrl = reader["LinkUrl"].ToString ();
               
                linkDataList.Add(linkData);
            }
            reader.Dispose();
            return linkDataList;

        }





        public void Delete(int id)
        {
            SqlParameter[] parameters ={
                                           new SqlParameter("@LinkId",SqlDbType.Int )
                                          };
            // The method reports nothing back, so a call with an id that matches no row looks the
            // same to the caller as one that removes a row.
            parameters[0].Value = id;

            using (SqlConnection connection = new SqlConnection())
            {
                connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Link_Delete", parameters);
            }




        }

    }
}

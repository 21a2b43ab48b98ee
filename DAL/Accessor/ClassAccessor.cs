/*
 * Reads and changes a tree of classes, each with an id, a name, a parent id, a child count, a
 * LastNode value and an Example string, through stored procedures. Listing methods copy every
 * column into ClassData objects. The write methods turn the helper's row count into an int or a
 * bool. GetParent reads its result from output parameters rather than from a reader.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;

using Common;
using Common.Entities;

namespace DAL.Accessor
{
	/// <summary>
	/// Has no fields; every method opens and disposes what it uses.
	/// </summary>
	public class ClassAccessor
	{
        /// <summary>
        /// 添加栏目
        /// </summary>
        /// <param name="classData"></param>
        /// <returns></returns>
		public int AddClass(ClassData classData)
		{
            // Holds the row count from ExecuteNonQuery, which is returned to the caller as is.
            int count = 0;
            SqlParameter[] paras = new SqlParameter[4];
            // With an explicit size of 20, SqlParameter cuts a longer string to 20 characters
            // before sending it; Example is cut at 50 the same way.
            paras[0] = new SqlParameter("@ClassName", SqlDbType.VarChar, 20);
            paras[1] = new SqlParameter("@parentID", SqlDbType.Int, 4);
            paras[2] = new SqlParameter("@LastNode", SqlDbType.Int, 4);
            paras[3] = new SqlParameter("@Example", SqlDbType.VarChar, 50);
            paras[0].Value = classData.ClassName;
            paras[1].Value = classData.ParentID;
            paras[2].Value = classData.LastNode;
            paras[3].Value = classData.Example;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                count = SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "ADD_Class", paras);
            }
            return count;
		}
        /// <summary>
        /// 获取栏目列表
        /// </summary>
        /// <returns></returns>
        public ArrayList GetClassList()
        {
            // The ArrayList holds ClassData items as object, so callers must cast each element
            // back.
            ArrayList list = new ArrayList();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Class_List");
            while (reader.Read())
            {
                ClassData classData = new ClassData();
                classData.ClassID = int.Parse(reader["ClassID"].ToString());
                classData.ClassName = reader["ClassName"].ToString();
                // ParentID, Child and LastNode are parsed from strings, so a NULL in any of them
                // throws a FormatException.
                classData.ParentID = int.Parse(reader["ParentID"].ToString());
                classData.Child = int.Parse(reader["Child"].ToString());
                classData.LastNode = int.Parse(reader["LastNode"].ToString());
                classData.Example = reader["Example"].ToString();
                list.Add(classData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 获取栏目列表
        /// </summary>
        /// <returns></returns>
        public ArrayList GetClassData(int parentID)
        {
            // Returns the classes the tree procedure gives for one parent id, with the same column
            // copying as GetClassList.
            ArrayList list = new ArrayList();
            SqlParameter[] paras = new SqlParameter[1];
            paras[0] = new SqlParameter("@parentID", SqlDbType.Int, 4);
            paras[0].Value = parentID;
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Class_Tree_ID", paras);
            while (reader.Read())
            {
                ClassData classData = new ClassData();
                classData.ClassID = int.Parse(reader["ClassID"].ToString());
                classData.ClassName = reader["ClassName"].ToString();
                classData.ParentID = int.Parse(reader["ParentID"].ToString());
                classData.Child = int.Parse(reader["Child"].ToString());
                classData.LastNode = int.Parse(reader["LastNode"].ToString());
                classData.Example = reader["Example"].ToString();
                list.Add(classData);
            }
            reader.Dispose();
            return list;
        }
        /// <summary>
        /// 获取栏目
        /// </summary>
        /// <param name="classID"></param>
        /// <returns></returns>
        public ClassData GetClassDataID(int classID)
        {

            // Returned even if no row matches, with every field at its default.
            ClassData classData = new ClassData();
            SqlParameter[] paras = new SqlParameter[1];
            paras[0] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
            paras[0].Value = classID;
            // The procedure name is spelled "Class_Fiind_ID"; calls must use exactly this
            // spelling.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Class_Fiind_ID", paras);
            if (reader.Read())
            {
                classData.ClassID = int.Parse(reader["ClassID"].ToString());
                classData.ClassName = reader["ClassName"].ToString();
                classData.ParentID = int.Parse(reader["ParentID"].ToString());
                classData.Child = int.Parse(reader["Child"].ToString());
                classData.LastNode = int.Parse(reader["LastNode"].ToString());
                classData.Example = reader["Example"].ToString();
            }
            reader.Dispose();
            return classData;
        }

        /// <summary>
        /// 获取栏目
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public ClassData GetParent(int parentID)
        {
            // @parentID and @ClassName are outputs filled by the procedure, and only @id carries
            // the input. An output string needs a size, so the name read back is at most 20
            // characters.
            SqlParameter[] paras = new SqlParameter[3];
            paras[0] = new SqlParameter("@parentID", SqlDbType.Int, 4);
            paras[1] = new SqlParameter("@ClassName", SqlDbType.VarChar, 20);
            paras[2] = new SqlParameter("@id", SqlDbType.Int, 4);
            paras[0].Direction = ParameterDirection.Output;
            paras[1].Direction = ParameterDirection.Output;
            paras[2].Value = parentID;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "Class_ParentID", paras);
            }
            ClassData classData = new ClassData();
            // Output values can only be read after the command has run. The value returned in
            // @parentID is stored as ClassID, and a NULL output gives an empty string, which makes
            // int.Parse throw.
            classData.ClassID = int.Parse(paras[0].Value.ToString());
            classData.ClassName = paras[1].Value.ToString();
            return classData;
        }

        /// <summary>
        /// 删除栏目
        /// </summary>
        /// <param name="classID">栏目ID</param>
        /// <returns>true成功，false失败</returns>
        public bool DeleteClass(int classID)
        {
            int count = 0;
            SqlParameter[] paras = new SqlParameter[1];
            paras[0] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
            paras[0].Value = classID;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                count = SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "DeleteClass", paras);
            }
            // Any count of 1 or more means success; 0 or a negative count gives false.
            if (count > 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 修改栏目信息
        /// </summary>
        /// <param name="classData"></param>
        /// <returns>true修改成功，false修改失败</returns>
        public bool ReWorkClass(ClassData classData)
        {
            // ParentID is not sent, so this call passes only the id, name, LastNode and Example to
            // the procedure.
            SqlParameter[] paras = new SqlParameter[4];
           
            paras[0] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
            paras[1] = new SqlParameter("@ClassName", SqlDbType.VarChar, 20);
            paras[2] = new SqlParameter("@LastNode", SqlDbType.Int, 4);
            paras[3] = new SqlParameter("@Example", SqlDbType.VarChar, 50);

            paras[0].Value = classData.ClassID;
            paras[1].Value = classData.ClassName;
            paras[2].Value = classData.LastNode;
            paras[3].Value = classData.Example;

            int count = 0;
            using (SqlConnection conn = new SqlConnection())
            {
                conn.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                count = SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "ReworkClass", paras);
            }
            // Same rule as DeleteClass: true only for a positive row count.
            if (count > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 获取一级栏目
        /// </summary>
        /// <returns></returns>
        public List<ClassData> GetClassOneTitle()
        {
            // Copies the same six columns as GetClassList, but into a typed list from the
            // procedure for top-level classes.
            List<ClassData> all = new List<ClassData>();
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Class_ONE");
            while (reader.Read())
            {
                ClassData classData = new ClassData();
                classData.ClassID = int.Parse(reader["ClassID"].ToString());
                classData.ClassName = reader["ClassName"].ToString();
                classData.ParentID = int.Parse(reader["ParentID"].ToString());
                classData.Child = int.Parse(reader["Child"].ToString());
                classData.LastNode = int.Parse(reader["LastNode"].ToString());
                classData.Example = reader["Example"].ToString();
                all.Add(classData);
            }
            // Close ends the reader here, where the other methods call Dispose.
            reader.Close();
            return all;
        }
     
    }
}

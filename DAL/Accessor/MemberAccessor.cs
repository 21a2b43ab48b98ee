/*
 * Handles member accounts against stored procedures through SqlHelper: checking a name and
 * password pair, loading one member's profile, inserting and updating a full profile, and counting
 * members. Add and UpdateMember send the same fourteen parameters in the same order, each filled
 * by array index, so the declaration list and the index assignments must stay matched. Readers are
 * disposed by hand once read, and write calls dispose their connection through using blocks.
 */
using System.Data.SqlClient;
using System.Data;
using Common;
using Common.Entities;
namespace DAL.Accessor
{
    public class MemberAccessor
    {

        /// <summary>
        /// Returns true when Member_Validate yields at least one row for the pair and false when it
        /// yields none. HasRows checks this without reading any column.
        /// </summary>
        public bool Validate(string userName, string password)
        {
            // The sizes 8 and 20 cap what is transmitted, so a longer name or password is cut to
            // that length. For example, a 10-character name would arrive at the procedure as its
            // first 8 characters.
            SqlParameter[] parameters ={
                new SqlParameter("@memberName",SqlDbType.NVarChar ,8),
                new SqlParameter("@memberPass",SqlDbType.NVarChar ,20)
                                          };
            parameters[0].Value = userName;
            parameters[1].Value = password;
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Member_Validate", parameters);
            // Both branches dispose the reader before returning, so it is released whichever way
            // the check goes.
            if (reader.HasRows)
            {
                reader.Dispose();
                return true;
            }
            else
            {
                reader.Dispose();
                return false;
            }

        }



        public MemberData  GetModel(string userName)
        {
            SqlParameter[] parameters ={
                                           new SqlParameter("@memberName",SqlDbType.NVarChar)
                                          };
            parameters[0].Value = userName;
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.StoredProcedure, "Member_GetModel", parameters);
            // The object is created before the read, so a name with no row still returns a
            // MemberData with default field values rather than null.
            MemberData memberData = new MemberData();
            if (reader.Read())
            {
                memberData.MemberName = reader["MemberName"].ToString();
                memberData.MemberPass = reader["MemberPass"].ToString();
                memberData.Question = reader["Question"].ToString();
                memberData.Answer = reader["Answer"].ToString();
                memberData.Email = reader["Email"].ToString();
                memberData.Birthday = reader["Birthday"].ToString();
                memberData.City = reader["City"].ToString();
                memberData.Introduction = reader["Introduction"].ToString();
                memberData.Phone = reader["Phone"].ToString();
                memberData.Postcode = reader["Postcode"].ToString();
                memberData.Province = reader["Province"].ToString();
                memberData.RealName = reader["RealName"].ToString();
                // A bit value reads as the text True or False, which bool.Parse accepts. A NULL
                // Sex or AddNum gives an empty string and makes the parse throw.
                memberData.Sex =  bool.Parse( reader["Sex"].ToString());
                memberData.Address = reader["Address"].ToString();
                memberData.AddNum = int.Parse(reader["AddNum"].ToString());
            }
            reader.Dispose();
            return memberData;

        }



        public void Add(MemberData memberData)
        {
            // Each entry's position is the index used in the assignments below. Sex is the only
            // non-text parameter, sent as a Bit with size 1, and the NVarChar sizes come from the
            // values.
            SqlParameter[] parameters ={
                    new SqlParameter ("@MemberName",SqlDbType.NVarChar),
                    new SqlParameter ("@MemberPass",SqlDbType.NVarChar),
                    new SqlParameter ("@Email",SqlDbType.NVarChar),
                    new SqlParameter ("@Question",SqlDbType.NVarChar),
                    new SqlParameter ("@Answer",SqlDbType.NVarChar),
                    new SqlParameter ("@RealName",SqlDbType.NVarChar),
                    new SqlParameter ("@Sex",SqlDbType.Bit,1),
                    new SqlParameter ("@Birthday",SqlDbType.NVarChar),
                    new SqlParameter ("@Province",SqlDbType.NVarChar),
                    new SqlParameter ("@City",SqlDbType.NVarChar),
                    new SqlParameter ("@Phone",SqlDbType.NVarChar),
                    new SqlParameter ("@Address",SqlDbType.NVarChar),
                    new SqlParameter ("@Postcode",SqlDbType.NVarChar),
                    new SqlParameter ("@Introduction",SqlDbType.NVarChar)

                                          };
            parameters[0].Value =  memberData.MemberName;
            parameters[1].Value =  memberData.MemberPass;
            parameters[2].Value =  memberData.Email; 
            parameters[3].Value =  memberData.Question;
            parameters[4].Value =  memberData.Answer; 
            parameters[5].Value =  memberData.RealName;
            // The Bit parameter converts the bool Sex to 1 or 0.
            parameters[6].Value =  memberData.Sex; 
            parameters[7].Value =  memberData.Birthday;
            parameters[8].Value =  memberData.Province; 
            parameters[9].Value =  memberData.City;
            parameters[10].Value =  memberData.Phone; 
            parameters[11].Value =  memberData.Address;
            parameters[12].Value = memberData.Postcode;
            parameters[13].Value = memberData.Introduction;
          
            // The connection only receives the connection string here and is then handed to
            // SqlHelper. The using block disposes it after the call.
            using (SqlConnection connection=new SqlConnection ())
            {
              connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
              SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Member_ADD", parameters);
            }

        }




        public void UpdateMember(MemberData memberData)
        {
            // These are the same fourteen parameters in the same order as Add, including
            // MemberName. Member_Update therefore receives the name together with every other
            // profile field, each taken from memberData as is.
            SqlParameter[] parameters ={
                     new SqlParameter ("@MemberName",SqlDbType.NVarChar),
                    new SqlParameter ("@MemberPass",SqlDbType.NVarChar),
                    new SqlParameter ("@Email",SqlDbType.NVarChar),
                    new SqlParameter ("@Question",SqlDbType.NVarChar),
                    new SqlParameter ("@Answer",SqlDbType.NVarChar),
                    new SqlParameter ("@RealName",SqlDbType.NVarChar),
                    new SqlParameter ("@Sex",SqlDbType.Bit,1),
                    new SqlParameter ("@Birthday",SqlDbType.NVarChar),
                    new SqlParameter ("@Province",SqlDbType.NVarChar),
                    new SqlParameter ("@City",SqlDbType.NVarChar),
                    new SqlParameter ("@Phone",SqlDbType.NVarChar),
                    new SqlParameter ("@Address",SqlDbType.NVarChar),
                    new SqlParameter ("@Postcode",SqlDbType.NVarChar),
                    new SqlParameter ("@Introduction",SqlDbType.NVarChar)
                                          };

            parameters[0].Value = memberData.MemberName;
            parameters[1].Value = memberData.MemberPass;
            parameters[2].Value = memberData.Email;
            parameters[3].Value = memberData.Question;
            parameters[4].Value = memberData.Answer;
            parameters[5].Value = memberData.RealName;
            parameters[6].Value = memberData.Sex;
            parameters[7].Value = memberData.Birthday;
            parameters[8].Value = memberData.Province;
            parameters[9].Value = memberData.City;
            parameters[10].Value = memberData.Phone;
            parameters[11].Value = memberData.Address;
            parameters[12].Value = memberData.Postcode;
            parameters[13].Value = memberData.Introduction;

            using (SqlConnection connection = new SqlConnection())
            {
                connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
                SqlHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "Member_Update", parameters);
            }
        }





        public int GetMemberNum()
        {
            using (SqlConnection connection = new SqlConnection())
            {
               connection.ConnectionString = SqlHelper.ConnectionStringLocalTransaction;
               // The scalar result is turned into text and parsed, so a count of 42 comes back as
               // the int 42. Returning inside the using block still disposes the connection.
               return int.Parse(  SqlHelper.ExecuteScalar(connection, CommandType.StoredProcedure, "Member_GetCount", null).ToString());
               
            }

        }








    }
}

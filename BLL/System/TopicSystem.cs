/*
 * Forwards topic count and list requests to TopicAccessor. GetList returns a SqlDataReader, which
 * BindDropDownList can consume and dispose.
 */
using System.Data.SqlClient;
using DAL.Accessor;


namespace BLL.System
{
    public class TopicSystem
    {
        public int GetTopicNum()
        {
            return new TopicAccessor().GetTopicNum();
        }

        public SqlDataReader GetList()
        {
            return new TopicAccessor().GetList();
        }
    }
}

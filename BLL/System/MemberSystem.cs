/*
 * Passes member login checks, lookups, writes and the member count through to a new MemberAccessor
 * for each call.
 */
using Common.Entities;

namespace BLL.System
{
    public class MemberSystem
    {
        /// <summary>
        /// The result of the credential check is returned as is.
        /// </summary>
        public bool Validate(string userName, string password)
        {
            return new DAL.Accessor.MemberAccessor().Validate(userName, password);
        }

        public MemberData GetModel(string userName)
        {
            return new DAL.Accessor.MemberAccessor().GetModel(userName);
        }

        public void Add(MemberData memberData)
        {            
            new DAL.Accessor.MemberAccessor().Add(memberData);
        }

        /// <summary>
        /// This forwards to the accessor's UpdateMember, not to a method named Update.
        /// </summary>
        public void Update(MemberData memberData)
        {
            new DAL.Accessor.MemberAccessor().UpdateMember(memberData); 
        }

        public int GetMemberNum()
        {
            return new DAL.Accessor.MemberAccessor().GetMemberNum();
        }
    }
}

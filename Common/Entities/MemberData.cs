/*
 * Carries one member's account and profile; in the tests Validate checks a name against
 * MemberPass, and the whole object is passed to both Add and Update.
 */
namespace Common.Entities
{
    public class MemberData
    {
        public string MemberName { get; set; }
        public string MemberPass { get; set; }
        public string Email { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public string RealName { get; set; }
        public bool Sex { get; set; }
        public string Birthday { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Introduction { get; set; }
        /// <summary>
        /// The member test expects 1 here after one article is added under this MemberName.
        /// </summary>
        public int AddNum { get; set; }
    }
}

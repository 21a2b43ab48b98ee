/*
 * Carries one bulletin; the tests expect AddDate to be set close to the current time when the
 * bulletin is added.
 */
using System;

namespace Common.Entities
{
    public class BulletinData
    {
        public int BulletinId { get; set; }
        public string BulletinTitle { get; set; }
        public string BulletinBody { get; set; }
        public string MemberName { get; set; }
        public DateTime AddDate { get; set; }
    }
}

/*
 * Carries one link; the tests expect an add without LinkName to fail.
 */
namespace Common.Entities
{
    public class LinkData
    {
        public int LinkId { get; set; }
        public string LinkName { get; set; }
        public string LinkUrl { get; set; }
        public string MemeberName { get; set; }
    }
}

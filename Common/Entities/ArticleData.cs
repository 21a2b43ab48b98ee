/*
 * Carries one article between the data layer and its callers; the tests expect GetModel to fill
 * ClassName from the article's class and to raise Hits by one on each read.
 */
using System;

namespace Common.Entities
{
    public class ArticleData
    {
        public int ArticleId { get; set; }
        public int ClassId { get; set; }
        public string ClassName { get; set; }
        public string Title { get; set; }
        public string TitleImg { get; set; }
        public bool ImgNews { get; set; }
        public bool HeadLine { get; set; }
        public string Content { get; set; }
        public int Topicid { get; set; }
        public string MemberName { get; set; }
        public int Hits { get; set; }
        public DateTime DateTime { get; set; }
    }
}

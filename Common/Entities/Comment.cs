/*
 * Carries one reader comment; Article holds the article's id, and listed comments come back with
 * that article's title in Title.
 */
namespace Common.Entities
{
    public class Comment
    {
        public int CommentID { get; set; }
        public int Article { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public string Title { get; set; }
    }
}

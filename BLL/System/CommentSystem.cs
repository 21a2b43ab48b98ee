/*
 * Forwards comment add, list and delete calls to a new CommentAccessor for each call.
 */
using System.Collections.Generic;
using DAL.Accessor;
using Common.Entities;

namespace BLL.System
{
    public class CommentSystem
    {
        /// <summary>
        /// The bool from the accessor is returned without change.
        /// </summary>
        public bool CommentAdd(Comment comment)
        {
            return new CommentAccessor().CommentAdd(comment);
        }

        public List<Comment> GetCommentList()
        {
            return new CommentAccessor().GetCommentList();
        }

        public bool DeleteComment(int id)
        {
            return new CommentAccessor().DeleteComment(id);
        }
    }
}

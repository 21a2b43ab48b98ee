/*
 * Adds a comment to a fresh article, checks that the comment list carries the article's title, and
 * checks that listing comments hands its pooled connection back.
 */
using System;
using System.Linq;
using BLL.System;
using Common.Entities;
using Xunit;

namespace BackEnd.Tests
{
    public class CommentTests
    {
        [Fact]
        public void Comment_IsAddedToArticleListedWithTitleAndDeleted()
        {
            ArticleSystem articles = new ArticleSystem();
            CommentSystem comments = new CommentSystem();
            string title = "评论的文章" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // ClassId 0 lets the test run without creating a class; GetNewList(0) then finds the
            // article as the newest entry.
            articles.Add(new ArticleData { ClassId = 0, Title = title, Content = "", TitleImg = "", Topicid = 1, MemberName = "admin" });
            int articleId = articles.GetNewList(0).First().ArticleId;

            Assert.True(comments.CommentAdd(new Comment { Article = articleId, Name = "读者", Content = "好文章" }));
            // First is taken as the comment just added, so the list is expected newest first.
            Comment listed = comments.GetCommentList().First();
            Assert.Equal(title, listed.Title);
            Assert.Equal("读者", listed.Name);
            Assert.Equal("好文章", listed.Content);
            // Only if GetCommentList closes its reader does its connection go back to the pool, so
            // that the next open gets this same connection id.
            Guid connection = Connections.Next();
            comments.GetCommentList();
            Assert.Equal(connection, Connections.Next());

            Assert.True(comments.DeleteComment(listed.CommentID));
            Assert.DoesNotContain(comments.GetCommentList(), c => c.CommentID == listed.CommentID);
            articles.Delete(articleId);
        }
    }
}

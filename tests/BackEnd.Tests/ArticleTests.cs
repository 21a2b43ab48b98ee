/*
 * Exercises ArticleSystem against the live database. Each test gets a fresh class with a random
 * name and adds articles only to it, and Dispose deletes those articles and then the class. Counts
 * are checked as differences from a value read before adding, since other rows may already exist;
 * parallel runs are turned off for the assembly so no other test adds rows in between. Add returns
 * ids newest first, and the paging checks compare against that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.System;
using Common.Entities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    public class ArticleTests : IDisposable
    {
        readonly ArticleSystem articles = new ArticleSystem();
        readonly ClassSystem classes = new ClassSystem();
        /// <summary>
        /// The six-character random suffix keeps the name unique, so the constructor can find its
        /// class with Single.
        /// </summary>
        readonly string className = "新闻" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly int classId;

        public ArticleTests()
        {
            classes.AddClass(new ClassData { ClassName = className, Example = "" });
            // AddClass returns 1 rather than the new id, as ClassTests checks, so the id is looked
            // up by the unique name.
            classId = classes.GetClassList().Cast<ClassData>().Single(c => c.ClassName == className).ClassID;
        }

        public void Dispose()
        {
            // Articles are removed before their class, and GetNewList gives only this class's
            // articles, so no row from this test remains.
            foreach (ArticleData a in articles.GetNewList(classId))
                articles.Delete(a.ArticleId);
            classes.DeleteClass(classId);
        }

        // Adds articles to this test's class and gives their ids, newest first
        int[] Add(int count, bool headLine, bool imgNews)
        {
            for (int i = 0; i < count; i++)
                articles.Add(new ArticleData { ClassId = classId, Title = "标题" + i, Content = "内容", TitleImg = imgNews ? "img.jpg" : "", HeadLine = headLine, ImgNews = imgNews, Topicid = 1, MemberName = "admin" });
            // Relies on GetNewList listing newest first: for count 3 the result is the third,
            // second and first article added, in that order.
            return articles.GetNewList(classId).Take(count).Select(a => a.ArticleId).ToArray();
        }

        [Fact]
        public void Article_IsAddedReadUpdatedListedAndDeleted()
        {
            // A 5000-character body and Chinese text check that long and non-ASCII values survive
            // the round trip.
            articles.Add(new ArticleData { ClassId = classId, Title = "中文标题", Content = new string('长', 5000), TitleImg = "a.jpg", ImgNews = true, HeadLine = false, Topicid = 2, MemberName = "编辑" });
            ArticleData listed = articles.GetNewList(classId).Single();
            Assert.Equal("中文标题", listed.Title);

            ArticleData read = articles.GetModel(listed.ArticleId);
            Assert.Equal(new string('长', 5000), read.Content);
            Assert.Equal(className, read.ClassName);
            Assert.Equal("编辑", read.MemberName);
            Assert.True(read.ImgNews);
            Assert.False(read.HeadLine);
            Assert.Equal(2, read.Topicid);
            // Hits is already 1 after the first GetModel, so each read is counted, including this
            // one; the next read sees 2.
            Assert.Equal(1, read.Hits);
            Assert.True(Math.Abs((DateTime.Now - read.DateTime).TotalMinutes) < 5);
            Assert.Equal(2, articles.GetModel(listed.ArticleId).Hits);

            // The id from the list is set on the read copy so that Update targets this article.
            read.ArticleId = listed.ArticleId;
            read.Title = "改过的标题";
            read.HeadLine = true;
            articles.Update(read);
            ArticleData updated = articles.GetModel(listed.ArticleId);
            Assert.Equal("改过的标题", updated.Title);
            Assert.True(updated.HeadLine);

            articles.Delete(listed.ArticleId);
            Assert.Empty(articles.GetNewList(classId));
            // GetModel of a deleted id gives an object with empty fields rather than null, which
            // is why Title can be checked.
            Assert.Null(articles.GetModel(listed.ArticleId).Title);
        }

        [Fact]
        public void HeadLines_StopAtNum_ArePagedNewestFirst_AndCounted()
        {
            // Headline counts are compared with this starting value because other headline rows
            // may exist.
            int before = articles.GetHeadNewsCount();
            int[] added = Add(3, true, false);
            // A non-headline article newer than the three must stay out of both the headline lists
            // and the count.
            Add(1, false, false);
            Assert.Equal(before + 3, articles.GetHeadNewsCount());
            // With one argument GetList gives the newest headlines up to that number, so 1 gives
            // only added[0] even though a newer non-headline exists.
            Assert.Equal(new[] { added[0] }, articles.GetList(1).Select(a => a.ArticleId));
            // With two arguments it is page and page size: page 1 of size 2 is added[0] and
            // added[1], and page 2 starts with added[2].
            Assert.Equal(added.Take(2), articles.GetList(1, 2).Select(a => a.ArticleId));
            Assert.Equal(added[2], articles.GetList(2, 2)[0].ArticleId);
            Assert.Equal(className, articles.GetList(1, 1)[0].ClassName);
        }

        [Fact]
        public void AllNews_ArePagedNewestFirst_AndCounted()
        {
            // GetCount counts every article whether or not it is a headline, so three plain
            // articles raise it by three.
            int before = articles.GetCount();
            int[] added = Add(3, false, false);
            Assert.Equal(before + 3, articles.GetCount());
            List<ArticleData> page = articles.GetAll(1, 2);
            Assert.Equal(added.Take(2), page.Select(a => a.ArticleId));
            Assert.Equal(added[2], articles.GetAll(2, 2)[0].ArticleId);
        }

        [Fact]
        public void ImgNews_StopAtNum_ArePagedNewestFirst_AndCounted()
        {
            // Only image articles count here; the headline added later without an image must not
            // change it.
            int before = articles.GetImgNewsCount();
            int[] added = Add(3, false, true);
            Add(1, true, false);
            Assert.Equal(before + 3, articles.GetImgNewsCount());
            // With one argument GetImgNews gives the newest image articles up to that number, and
            // TitleImg comes back with them.
            List<ArticleData> top = articles.GetImgNews(2);
            Assert.Equal(added.Take(2), top.Select(a => a.ArticleId));
            Assert.Equal("img.jpg", top[0].TitleImg);
            // With two arguments it is page and page size, as in the headline checks.
            Assert.Equal(added.Take(2), articles.GetImgNews(1, 2).Select(a => a.ArticleId));
            Assert.Equal(added[2], articles.GetImgNews(2, 2)[0].ArticleId);
        }
    }
}

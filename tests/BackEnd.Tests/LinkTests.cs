/*
 * Adds, lists and deletes links, checks that listing hands its pooled connection back, and checks
 * that a link without a name fails in the database and leaves the count unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using BLL.System;
using Common.Entities;
using Xunit;

namespace BackEnd.Tests
{
    public class LinkTests
    {
        [Fact]
        public void Links_AreAddedListedAndDeleted()
        {
            LinkSystem links = new LinkSystem();
            string name = "链接" + Guid.NewGuid().ToString("N").Substring(0, 8);
            links.Add(new LinkData { LinkName = name + "a", LinkUrl = "http://a.example/", MemeberName = "admin" });
            links.Add(new LinkData { LinkName = name + "b", LinkUrl = "http://b.example/", MemeberName = "admin" });
            LinkData[] added = links.GetList().Where(l => l.LinkName.StartsWith(name)).ToArray();
            // GetList is expected newest first, so the b link, added second, comes before a.
            Assert.Equal(new[] { name + "b", name + "a" }, added.Select(l => l.LinkName));
            Assert.Equal("http://a.example/", added[1].LinkUrl);
            // The same connection id before and after GetList shows that listing gave its
            // connection back to the pool.
            Guid connection = Connections.Next();
            links.GetList();
            Assert.Equal(connection, Connections.Next());

            links.Delete(added[0].LinkId);
            Assert.Equal(new[] { name + "a" }, links.GetList().Where(l => l.LinkName.StartsWith(name)).Select(l => l.LinkName));
            links.Delete(added[1].LinkId);
        }

        [Fact]
        public void Link_WithoutName_FailsWithSqlException()
        {
            LinkSystem links = new LinkSystem();
            int before = links.GetList().Count;
            // With LinkName left null the insert throws SqlException, and the next count shows
            // that no row was written.
            Assert.Throws<SqlException>(() => links.Add(new LinkData { LinkUrl = "http://c.example/" }));
            Assert.Equal(before, links.GetList().Count);
        }
    }
}

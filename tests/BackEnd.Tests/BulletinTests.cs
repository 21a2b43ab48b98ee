/*
 * Runs one bulletin through add, list, read, update and delete against the database, using a
 * random title so the new row can be told apart.
 */
using System;
using System.Linq;
using BLL.System;
using Common.Entities;
using Xunit;

namespace BackEnd.Tests
{
    public class BulletinTests
    {
        [Fact]
        public void Bulletin_IsAddedListedReadUpdatedAndDeleted()
        {
            BulletinSystem bulletins = new BulletinSystem();
            string title = "公告" + Guid.NewGuid().ToString("N").Substring(0, 8);
            bulletins.Add(new BulletinData { BulletinTitle = title, BulletinBody = "正文", MemberName = "admin" });
            // First is taken as the new bulletin, so GetList is expected to list newest first.
            BulletinData listed = bulletins.GetList().First();
            Assert.Equal(title, listed.BulletinTitle);
            Assert.True(Math.Abs((DateTime.Now - listed.AddDate).TotalMinutes) < 5);

            BulletinData read = bulletins.GetModel(listed.BulletinId);
            Assert.Equal("正文", read.BulletinBody);
            Assert.Equal("admin", read.MemberName);

            read.BulletinBody = "新正文";
            // Update gets the object from GetModel with no id set by hand, so GetModel is expected
            // to fill BulletinId.
            bulletins.Update(read);
            Assert.Equal("新正文", bulletins.GetModel(listed.BulletinId).BulletinBody);

            bulletins.Delete(listed.BulletinId);
            Assert.DoesNotContain(bulletins.GetList(), b => b.BulletinId == listed.BulletinId);
        }
    }
}

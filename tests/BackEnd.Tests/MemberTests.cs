/*
 * Registers a member under a random name, then checks the member count, password checks through
 * Validate, the profile with its article count in AddNum, the release of pooled connections, and a
 * profile update.
 */
using System;
using BLL.System;
using Common.Entities;
using Xunit;

namespace BackEnd.Tests
{
    public class MemberTests
    {
        [Fact]
        public void Member_RegistersLogsInAndUpdatesProfile()
        {
            MemberSystem members = new MemberSystem();
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 7);
            // Compared as a difference because other members may already exist.
            int before = members.GetMemberNum();
            MemberData member = new MemberData { MemberName = name, MemberPass = "secret", Email = "a@example.com", Question = "问题", Answer = "答案", RealName = "张三", Sex = true, Birthday = "1990-01-01", Province = "北京", City = "北京", Phone = "123", Address = "地址", Postcode = "100000", Introduction = "简介" };
            members.Add(member);
            Assert.Equal(before + 1, members.GetMemberNum());

            Assert.True(members.Validate(name, "secret"));
            Assert.False(members.Validate(name, "wrong"));

            ArticleSystem articles = new ArticleSystem();
            // One article under this member's name should make AddNum 1 when the profile is read.
            articles.Add(new ArticleData { ClassId = 0, Title = "会员文章", Content = "", TitleImg = "", Topicid = 1, MemberName = name });
            MemberData read = members.GetModel(name);
            Assert.Equal("张三", read.RealName);
            Assert.True(read.Sex);
            Assert.Equal(1, read.AddNum);
            // Validate and GetModel must each hand their pooled connection back, so the id after
            // them matches the one before.
            Guid connection = Connections.Next();
            members.Validate(name, "secret");
            members.GetModel(name);
            Assert.Equal(connection, Connections.Next());

            member.Email = "b@example.com";
            member.Sex = false;
            // Update receives the same object used for Add, so the member name still identifies
            // the row.
            members.Update(member);
            read = members.GetModel(name);
            Assert.Equal("b@example.com", read.Email);
            Assert.False(read.Sex);
            // The newest article in class 0 is taken to be the one added here.
            articles.Delete(articles.GetNewList(0)[0].ArticleId);
        }
    }
}

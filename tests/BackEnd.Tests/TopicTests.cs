/*
 * Binds every topic into a Web Forms DropDownList, with TopicId as value and TopicName as text,
 * then checks that the item count matches GetTopicNum and that a topic named 国内新闻 with a positive
 * id is present.
 */
using System.Linq;
using System.Web.UI.WebControls;
using BLL;
using BLL.System;
using Xunit;

namespace BackEnd.Tests
{
    public class TopicTests
    {
        [Fact]
        public void Topics_AreCountedAndBoundIntoDropDownList()
        {
            TopicSystem topics = new TopicSystem();
            DropDownList list = new DropDownList();
            OperateControl.BindDropDownList(list, topics.GetList(), "TopicId", "TopicName");
            Assert.True(topics.GetTopicNum() > 0);
            Assert.Equal(topics.GetTopicNum(), list.Items.Count);
            Assert.Contains(list.Items.Cast<ListItem>(), i => i.Text == "国内新闻" && int.Parse(i.Value) > 0);
        }
    }
}

<%@ Page Language="C#" %>
<%@ Import Namespace="BLL" %>
<%@ Import Namespace="BLL.System" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            OperateControl.BindDropDownList(Topics, new TopicSystem().GetList(), "TopicId", "TopicName");
        HeadLines.DataSource = new ArticleSystem().GetList(10);
        HeadLines.DataBind();
    }

    protected void UploadButton_Click(object sender, EventArgs e)
    {
        UploadName.Text = OperateControl.UpLoad(ImgFile, Server.MapPath("upload"));
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>新闻</title></head>
<body>
<form runat="server" enctype="multipart/form-data">
    <p>专题：<asp:DropDownList ID="Topics" runat="server" /></p>
    <h2>头条新闻</h2>
    <asp:Repeater ID="HeadLines" runat="server">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><%# Eval("Title") %>（<%# Eval("ClassName") %>，<%# Eval("DateTime") %>）</li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <h2>上传图片</h2>
    <input type="file" id="ImgFile" runat="server" />
    <asp:Button ID="UploadButton" runat="server" Text="上传" OnClick="UploadButton_Click" />
    <asp:Label ID="UploadName" runat="server" />
</form>
</body>
</html>

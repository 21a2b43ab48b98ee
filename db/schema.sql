-- MariaDB schema of the news site: the tables and every stored procedure that the accessors in
-- DAL call, under the names and parameter names they use. Loaded by start.sh into the database News.
-- A parameter named like a column hides that column in a procedure's body, so the columns are qualified.

CREATE TABLE Class (
    ClassID INT AUTO_INCREMENT PRIMARY KEY,
    ClassName VARCHAR(20) NOT NULL,
    ParentID INT NOT NULL DEFAULT 0,
    LastNode INT NOT NULL DEFAULT 0,
    Example VARCHAR(50)
);

CREATE TABLE Topic (
    TopicId INT AUTO_INCREMENT PRIMARY KEY,
    TopicName VARCHAR(50) NOT NULL
);

INSERT INTO Topic (TopicName) VALUES ('国内新闻'), ('国际新闻'), ('体育'), ('财经'), ('科技');

CREATE TABLE Article (
    ArticleId INT AUTO_INCREMENT PRIMARY KEY,
    ClassId INT NOT NULL,
    Title VARCHAR(200) NOT NULL,
    TitleImg VARCHAR(200),
    ImgNews BOOLEAN NOT NULL DEFAULT FALSE,
    HeadLine BOOLEAN NOT NULL DEFAULT FALSE,
    Content MEDIUMTEXT,
    TopicId INT,
    MemberName VARCHAR(20),
    Hits INT NOT NULL DEFAULT 0,
    DateTime DATETIME NOT NULL
);

-- An article with its class name, as the lists show it (no Content)
CREATE VIEW ArticleList AS
    SELECT a.ArticleId, a.ClassId, c.ClassName, a.Title, a.TitleImg, a.ImgNews, a.HeadLine, a.DateTime
    FROM Article a LEFT JOIN Class c ON c.ClassID = a.ClassId;

CREATE TABLE Bulletin (
    BulletinId INT AUTO_INCREMENT PRIMARY KEY,
    BulletinTitle VARCHAR(100) NOT NULL,
    BulletinBody TEXT,
    MemberName VARCHAR(20),
    AddDate DATETIME NOT NULL
);

CREATE TABLE Comment (
    CommentID INT AUTO_INCREMENT PRIMARY KEY,
    ArticleId INT NOT NULL,
    name VARCHAR(20),
    Content VARCHAR(200) NOT NULL,
    DateTime DATETIME NOT NULL
);

CREATE TABLE Member (
    MemberName VARCHAR(8) PRIMARY KEY,
    MemberPass VARCHAR(20) NOT NULL,
    Email VARCHAR(50),
    Question VARCHAR(50),
    Answer VARCHAR(50),
    RealName VARCHAR(20),
    Sex BOOLEAN NOT NULL DEFAULT TRUE,
    Birthday VARCHAR(20),
    Province VARCHAR(20),
    City VARCHAR(20),
    Phone VARCHAR(20),
    Address VARCHAR(100),
    Postcode VARCHAR(10),
    Introduction TEXT
);

CREATE TABLE Link (
    LinkId INT AUTO_INCREMENT PRIMARY KEY,
    LinkName VARCHAR(50) NOT NULL,
    LinkUrl VARCHAR(200) NOT NULL,
    MemberName VARCHAR(20)
);

DELIMITER $$

-- Articles; paging procedures take pageIndex from 1, lists are newest first

CREATE PROCEDURE Article_GetHeadLine()
    SELECT * FROM ArticleList WHERE HeadLine ORDER BY ArticleId DESC$$

CREATE PROCEDURE Article_GetHeadLinePage(pageIndex INT, pageSize INT)
BEGIN
    DECLARE startRow INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT * FROM ArticleList WHERE HeadLine ORDER BY ArticleId DESC LIMIT startRow, pageSize;
END$$

CREATE PROCEDURE Article_GetAll(pageIndex INT, pageSize INT)
BEGIN
    DECLARE startRow INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT * FROM ArticleList ORDER BY ArticleId DESC LIMIT startRow, pageSize;
END$$

CREATE PROCEDURE Article_GetImgNews()
    SELECT * FROM ArticleList WHERE ImgNews ORDER BY ArticleId DESC$$

CREATE PROCEDURE Article_GetImgNewsPage(pageIndex INT, pageSize INT)
BEGIN
    DECLARE startRow INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT * FROM ArticleList WHERE ImgNews ORDER BY ArticleId DESC LIMIT startRow, pageSize;
END$$

-- Reading an article counts one hit
CREATE PROCEDURE Article_GetModel(articleId INT)
BEGIN
    UPDATE Article SET Hits = Hits + 1 WHERE Article.ArticleId = articleId;
    SELECT a.*, c.ClassName FROM Article a LEFT JOIN Class c ON c.ClassID = a.ClassId WHERE a.ArticleId = articleId;
END$$

CREATE PROCEDURE Article_ADD(classId INT, title VARCHAR(200), titleImg VARCHAR(200), imgNews BOOLEAN,
    headLine BOOLEAN, content MEDIUMTEXT, topicid INT, MemberName VARCHAR(20))
    INSERT INTO Article (ClassId, Title, TitleImg, ImgNews, HeadLine, Content, TopicId, MemberName, Hits, DateTime)
    VALUES (classId, title, titleImg, imgNews, headLine, content, topicid, MemberName, 0, NOW())$$

CREATE PROCEDURE Article_Update(classId INT, title VARCHAR(200), titleImg VARCHAR(200), imgNews BOOLEAN,
    headLine BOOLEAN, content MEDIUMTEXT, topicid INT, MemberName VARCHAR(20), articleId INT)
    UPDATE Article SET Article.ClassId = classId, Article.Title = title, Article.TitleImg = titleImg,
        Article.ImgNews = imgNews, Article.HeadLine = headLine, Article.Content = content,
        Article.TopicId = topicid, Article.MemberName = MemberName
    WHERE Article.ArticleId = articleId$$

CREATE PROCEDURE Article_Delete(articleId INT)
    DELETE FROM Article WHERE Article.ArticleId = articleId$$

CREATE PROCEDURE Article_GetCount()
    SELECT COUNT(*) FROM Article$$

CREATE PROCEDURE Article_GetImgCount()
    SELECT COUNT(*) FROM Article WHERE ImgNews$$

CREATE PROCEDURE Article_GetHeadCount()
    SELECT COUNT(*) FROM Article WHERE HeadLine$$

CREATE PROCEDURE Article_List(ClassID INT)
    SELECT * FROM ArticleList WHERE ArticleList.ClassId = ClassID ORDER BY ArticleId DESC$$

-- Bulletins

CREATE PROCEDURE Bulletin_ADD(BulletinTitle VARCHAR(100), BulletinBody TEXT, MemberName VARCHAR(20))
    INSERT INTO Bulletin (BulletinTitle, BulletinBody, MemberName, AddDate)
    VALUES (BulletinTitle, BulletinBody, MemberName, NOW())$$

CREATE PROCEDURE Bulletin_Update(BulletinTitle VARCHAR(100), BulletinBody TEXT, MemberName VARCHAR(20), BulletinId INT)
    UPDATE Bulletin SET Bulletin.BulletinTitle = BulletinTitle, Bulletin.BulletinBody = BulletinBody,
        Bulletin.MemberName = MemberName
    WHERE Bulletin.BulletinId = BulletinId$$

CREATE PROCEDURE Bulletin_GetList()
    SELECT BulletinId, BulletinTitle, AddDate FROM Bulletin ORDER BY BulletinId DESC$$

CREATE PROCEDURE Bulletin_GetModel(BulletinId INT)
    SELECT * FROM Bulletin WHERE Bulletin.BulletinId = BulletinId$$

CREATE PROCEDURE Bulletin_Delete(BulletinId INT)
    DELETE FROM Bulletin WHERE Bulletin.BulletinId = BulletinId$$

-- Classes: a tree, the top level has ParentID 0; Child is the number of direct sub-classes

CREATE VIEW ClassTree AS
    SELECT c.*, (SELECT COUNT(*) FROM Class s WHERE s.ParentID = c.ClassID) AS Child FROM Class c$$

CREATE PROCEDURE ADD_Class(ClassName VARCHAR(20), parentID INT, LastNode INT, Example VARCHAR(50))
    INSERT INTO Class (ClassName, ParentID, LastNode, Example) VALUES (ClassName, parentID, LastNode, Example)$$

CREATE PROCEDURE Class_List()
    SELECT * FROM ClassTree ORDER BY ClassID$$

CREATE PROCEDURE Class_Tree_ID(parentID INT)
    SELECT * FROM ClassTree WHERE ClassTree.ParentID = parentID ORDER BY ClassID$$

CREATE PROCEDURE Class_Fiind_ID(ClassID INT)
    SELECT * FROM ClassTree WHERE ClassTree.ClassID = ClassID$$

CREATE PROCEDURE Class_ParentID(OUT parentID INT, OUT ClassName VARCHAR(20), id INT)
    SELECT c.ClassID, c.ClassName INTO parentID, ClassName FROM Class c WHERE c.ClassID = id$$

CREATE PROCEDURE DeleteClass(ClassID INT)
    DELETE FROM Class WHERE Class.ClassID = ClassID$$

CREATE PROCEDURE ReworkClass(ClassID INT, ClassName VARCHAR(20), LastNode INT, Example VARCHAR(50))
    UPDATE Class SET Class.ClassName = ClassName, Class.LastNode = LastNode, Class.Example = Example
    WHERE Class.ClassID = ClassID$$

CREATE PROCEDURE Class_ONE()
    SELECT * FROM ClassTree WHERE ParentID = 0 ORDER BY ClassID$$

-- Comments

CREATE PROCEDURE Comment_ADD(Article INT, name VARCHAR(20), Content VARCHAR(200), DateTime DATETIME)
    INSERT INTO Comment (ArticleId, name, Content, DateTime) VALUES (Article, name, Content, DateTime)$$

CREATE PROCEDURE Comment_List()
    SELECT m.CommentID, m.name, m.Content, a.Title FROM Comment m JOIN Article a ON a.ArticleId = m.ArticleId
    ORDER BY m.CommentID DESC$$

CREATE PROCEDURE Comment_Delete(id INT)
    DELETE FROM Comment WHERE CommentID = id$$

-- Links

CREATE PROCEDURE Link_ADD(LinkName VARCHAR(50), LinkUrl VARCHAR(200), MemberName VARCHAR(20))
    INSERT INTO Link (LinkName, LinkUrl, MemberName) VALUES (LinkName, LinkUrl, MemberName)$$

CREATE PROCEDURE Link_GetList()
    SELECT LinkId, LinkName, LinkUrl FROM Link ORDER BY LinkId DESC$$

CREATE PROCEDURE Link_Delete(LinkId INT)
    DELETE FROM Link WHERE Link.LinkId = LinkId$$

-- Members

CREATE PROCEDURE Member_ADD(MemberName VARCHAR(8), MemberPass VARCHAR(20), Email VARCHAR(50), Question VARCHAR(50),
    Answer VARCHAR(50), RealName VARCHAR(20), Sex BOOLEAN, Birthday VARCHAR(20), Province VARCHAR(20), City VARCHAR(20),
    Phone VARCHAR(20), Address VARCHAR(100), Postcode VARCHAR(10), Introduction TEXT)
    INSERT INTO Member VALUES (MemberName, MemberPass, Email, Question, Answer, RealName, Sex, Birthday,
        Province, City, Phone, Address, Postcode, Introduction)$$

CREATE PROCEDURE Member_Update(MemberName VARCHAR(8), MemberPass VARCHAR(20), Email VARCHAR(50), Question VARCHAR(50),
    Answer VARCHAR(50), RealName VARCHAR(20), Sex BOOLEAN, Birthday VARCHAR(20), Province VARCHAR(20), City VARCHAR(20),
    Phone VARCHAR(20), Address VARCHAR(100), Postcode VARCHAR(10), Introduction TEXT)
    UPDATE Member SET Member.MemberPass = MemberPass, Member.Email = Email, Member.Question = Question,
        Member.Answer = Answer, Member.RealName = RealName, Member.Sex = Sex, Member.Birthday = Birthday,
        Member.Province = Province, Member.City = City, Member.Phone = Phone, Member.Address = Address,
        Member.Postcode = Postcode, Member.Introduction = Introduction
    WHERE Member.MemberName = MemberName$$

-- A row only when name and password match
CREATE PROCEDURE Member_Validate(memberName VARCHAR(8), memberPass VARCHAR(20))
    SELECT Member.MemberName FROM Member WHERE Member.MemberName = memberName AND Member.MemberPass = memberPass$$

-- AddNum: how many articles the member added
CREATE PROCEDURE Member_GetModel(memberName VARCHAR(8))
    SELECT m.*, (SELECT COUNT(*) FROM Article a WHERE a.MemberName = m.MemberName) AS AddNum
    FROM Member m WHERE m.MemberName = memberName$$

CREATE PROCEDURE Member_GetCount()
    SELECT COUNT(*) FROM Member$$

-- Topics

CREATE PROCEDURE Topic_GetCount()
    SELECT COUNT(*) FROM Topic$$

CREATE PROCEDURE Topic_GetList()
    SELECT TopicId, TopicName FROM Topic ORDER BY TopicId$$

DELIMITER ;
